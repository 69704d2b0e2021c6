/*
 * The test saves a production order row with four movements that point at it: a live one and a
 * deleted one of a return type, and the same for a shipment type. It then reads each recap panel's
 * ProductTransactionRowModels for that row. Panel builds the panels without running any
 * constructor and sets only the Model property and the _userProductGroups field, so the rest of
 * their state keeps default values. AppSettings gets the setting ids the recap looks up before
 * each test, and they are cleared afterwards.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using ERP.Core.Models;
using ERP.Core.ViewModels.OrderRecap.OrderRecapItems;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The order recap's movement panels leave out the rows of a deleted movement. The panels are made
/// without their base constructor, which starts a WPF timer, with the fields their constructors set.
/// </summary>
[Collection(nameof(Databases))]
public class OrderRecapTests : IDisposable
{
    /// <summary>
    /// Each entry becomes a setting whose id is its position plus one, so the order of this list
    /// fixes every id.
    /// </summary>
    private static readonly string[] Settings =
    {
        "TransactionTypeTreatments:Inbound", "TransactionTypeTreatments:Outbound", "TransactionTypeTreatments:Transformation",
        "TransactionTypeSubcontractorTreatments:SubContractorProduction", "TransactionTypeSubcontractorTreatments:SubcontractorLoad",
        "TransactionTypeSubcontractorTreatments:SubcontractorUnLoad", "TransformationTypes:Load", "TransformationTypes:Unload",
        "ProductionOrderRowsStocksValueTypes:SalesOrderRowPrice", "ProductionOrderRowsStocksValueTypes:AveragePurchasePriceOrLastPurchasePrice",
        "DepositTypes:Internal", "DepositTypes:Extern", "DepositTypes:Quality", "DepositTypes:SubcontractorWork",
        "TransactionTypeAccountTypes:Customer", "TransactionTypeAccountTypes:Deposit", "TransactionTypeAccountTypes:Machine",
        "TransactionTypeAccountTypes:Supplier", "TransactionTypeIsFiscal:NotFiscal", "TransactionTypeIsManagement:NotManaged",
    };
    /// <summary>
    /// These match the first two entries of Settings, Inbound at 1 and Outbound at 2, so the
    /// transaction types below use the treatment ids that were loaded.
    /// </summary>
    private const int Inbound = 1, Outbound = 2;

    public OrderRecapTests() =>
        AppSettings.Load(Settings.Select((x, i) => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x, Key = x, Value = (i + 1).ToString() }));

    public void Dispose() => AppSettings.ClearCache();

    private static T Panel<T>(object model)
    {
        // GetUninitializedObject creates the instance without running constructors or field
        // initializers.
        var panel = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        typeof(T).GetProperty("Model")!.SetValue(panel, model);
        // The field gets an empty list because nothing else sets it, and it would otherwise stay
        // null.
        typeof(T).GetField("_userProductGroups", BindingFlags.Instance | BindingFlags.NonPublic)!.SetValue(panel, new List<int>());
        return panel;
    }

    private static (Product Product, MeasureUnit Unit, Deposit Deposit) Stock(ErpDatabaseContainer erp)
    {
        // The product and its new product group are inserted in the same save, which also assigns
        // the ids that Row reads.
        var product = erp.Products.Add(new Product { Code = "P1", ProductGroup = new ProductGroup { Code = "G1" } });
        var unit = erp.MeasureUnits.Add(new MeasureUnit { Code = "PZ" });
        var deposit = erp.Deposits.Add(new Deposit { Code = "D1" });
        erp.SaveChanges();
        return (product, unit, deposit);
    }

    /// <summary>
    /// One unit serves as both the main and the alternative measure unit.
    /// </summary>
    private static ProductTransactionRow Row(Product product, MeasureUnit unit) =>
        new() { ProductId = product.Id, MainMeasureUnitId = unit.Id, AlternativeMeasureUnitId = unit.Id };

    [Fact]
    public void TheRowsOfADeletedMovementAreLeftOutOfTheRecap()
    {
        using var erp = NewErp();
        var (product, unit, deposit) = Stock(erp);
        var productionRow = erp.ProductionOrderRows.Add(new ProductionOrderRow { ProductId = product.Id });
        var returns = erp.TransactionTypes.Add(new TransactionType { Code = "RES", TreatmentId = Inbound, IsReturn = true });
        var shipments = erp.TransactionTypes.Add(new TransactionType { Code = "DDT", TreatmentId = Outbound });
        erp.SaveChanges();
        // Each movement carries a single row linked to productionRow, so all four reach the recap
        // through the same production order row.
        ProductTransaction Movement(TransactionType type, bool isDeleted)
        {
            var row = Row(product, unit);
            row.ProductionOrderRowId = productionRow.Id;
            return erp.ProductTransactions.Add(new ProductTransaction
            {
                TransactionTypeId = type.Id, DepositId = deposit.Id, SupplierId = 1, DocumentDate = DateTime.Today, IsDeleted = isDeleted,
                ProductTransactionRows = { row }
            });
        }
        var liveReturn = Movement(returns, false);
        Movement(returns, true);
        var liveShipment = Movement(shipments, false);
        Movement(shipments, true);
        erp.SaveChanges();
        var model = new ProductionOrderRowModel(productionRow);

        var returned = Panel<ReturnsOrderItemViewModel>(model).ProductTransactionRowModels;
        var shipped = Panel<ProductTransactionRowsOrderItemViewModel>(model).ProductTransactionRowModels;

        // Only the live return and the live shipment appear. Their deleted twins, with the same
        // type and row, are left out.
        Assert.Equal(new[] { liveReturn.Id }, returned.Keys.Select(x => x.Id));
        Assert.Equal(new[] { liveShipment.Id }, shipped.Keys.Select(x => x.Id));
    }
}
