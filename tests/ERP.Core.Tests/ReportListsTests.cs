using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.Tests;

/// <summary>
/// A23: the stock movement reports' rows: what a row loads into and unloads from the deposit the
/// report is run for, in the main and in the alternative unit. Run with the database tests, as the
/// settings these rows read are the process's.
/// </summary>
[Collection(nameof(Databases))]
public class ReportListsTests : IDisposable
{
    private const int Inbound = 1, Outbound = 2;

    public ReportListsTests()
    {
        var ids = new Dictionary<string, int>
        {
            ["TransactionTypeTreatments:Inbound"] = Inbound, ["TransactionTypeTreatments:Outbound"] = Outbound,
            ["TransactionTypeTreatments:Transformation"] = 3, ["TransformationTypes:Load"] = 4, ["TransformationTypes:Unload"] = 5,
            ["TransactionTypeSubcontractorTreatments:SubcontractorLoad"] = 6, ["TransactionTypeSubcontractorTreatments:SubcontractorUnLoad"] = 7,
            ["TransactionTypeSubcontractorTreatments:SubContractorProduction"] = 8, ["TransactionTypeAccountTypes:Customer"] = 9,
            ["TransactionTypeAccountTypes:Supplier"] = 10, ["TransactionTypeAccountTypes:Machine"] = 11, ["TransactionTypeAccountTypes:Deposit"] = 12,
            ["DepositTypes:Internal"] = 13, ["DepositTypes:Extern"] = 14, ["DepositTypes:Quality"] = 15, ["DepositTypes:SubcontractorWork"] = 16,
        };
        AppSettings.Load(ids.Select(x => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x.Key, Key = x.Key, Value = x.Value.ToString() }));
    }

    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void AWarehouseTransferUnloadsTheSendingDepositAndLoadsTheReceivingOneInBothUnits()
    {
        var row = new ProductTransactionRowModel(new ProductTransactionRow
        {
            MainQuantity = -40m,
            AlternativeQuantity = -8m,
            ProductTransaction = new ProductTransaction
            {
                DepositId = 1,
                Deposit = new Deposit { Id = 1 },
                HolderDepositId = 2,
                HolderDeposit = new Deposit { Id = 2 },
                TransactionType = new TransactionType { TreatmentId = Outbound }
            }
        });

        foreach (var (depositId, loaded, unloaded) in new[] { (1, 0m, 40m), (2, 40m, 0m) })
        {
            row.LoadLoadedQuantity(true, true, null, depositId);
            row.LoadUnloadedQuantity(true, true, null, depositId);

            Assert.Equal((loaded, loaded / 5), (row.LoadedQuantity, row.LoadedAlternativeQuantity));
            Assert.Equal((unloaded, unloaded / 5), (row.UnloadedQuantity, row.UnloadedAlternativeQuantity));
        }
    }
}
