using ClosedXML.Excel;
using ERP.Core.Models;
using ERP.Core.ViewModels;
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

    [Fact]
    public void ASaleCountsAsTurnoverAndAReturnTakesItBack()
    {
        var sale = new ProductTransactionRowModel(new ProductTransactionRow { MainQuantity = -40m, InvoiceQuantity = -8m });
        var returned = new ProductTransactionRowModel(new ProductTransactionRow { MainQuantity = 5m });

        Assert.Equal((40m, 8m), (sale.TurnoverMainQuantity, sale.TurnoverInvoiceQuantity));
        Assert.Equal((-5m, -5m), (returned.TurnoverMainQuantity, returned.TurnoverInvoiceQuantity));
    }

    [Fact]
    public void ARowsOrderReferenceIsItsPurchaseOrderThenItsSalesOrderThenItsProductionOrder()
    {
        var salesOrder = new Order { DocumentNumber = "S1", Date = new DateTime(2026, 3, 1) };
        var productionOrder = new Order { DocumentNumber = "P1", Date = new DateTime(2026, 3, 2) };
        var row = new ProductTransactionRow
        {
            SalesOrderRow = new SalesOrderRow { Order = salesOrder },
            ProductionOrderRow = new ProductionOrderRow { Order = productionOrder }
        };

        var model = new ProductTransactionRowModel(row);
        Assert.Equal(("S1", new DateTime(2026, 3, 1)), (model.OrderNumberReference, model.OrderDateReference));

        row.PurchaseOrderRow = new PurchaseOrderRow { PurchaseOrder = new PurchaseOrder { DocumentNumber = "A1", DocumentDate = new DateTime(2026, 2, 1) } };
        Assert.Equal(("A1", new DateTime(2026, 2, 1)), (model.OrderNumberReference, model.OrderDateReference));

        row.PurchaseOrderRow = null;
        row.SalesOrderRow = null;
        Assert.Equal(("P1", new DateTime(2026, 3, 2)), (model.OrderNumberReference, model.OrderDateReference));
    }

    private static SalesCatalogRowExporterItem CatalogItem(string productCode, DateTime effective, DateTime expiration, params (decimal Quantity, decimal Price)[] lots) =>
        new SalesCatalogRowExporterItem(new Customer(), new SalesCatalogRow { EffectiveDate = effective, ExpirationDate = expiration, Description1 = "Box " + productCode },
            null, null, null, null, null, null, null, null, null, null, null, null, new Product { Code = productCode }, 2, "PZ", "REF-" + productCode,
            lots.Select(x => new SalesCatalogRowLot { Quantity = x.Quantity, Price = x.Price }).ToList());

    [Fact]
    public void TheSalesCatalogueExportGroupsACustomersRowsByTheirDatesAndSortsThemByNumericCode()
    {
        DateTime january = new DateTime(2026, 1, 1), june = new DateTime(2026, 6, 30), december = new DateTime(2026, 12, 31);
        var items = new[] { CatalogItem("10", january, december), CatalogItem("9", january, june), CatalogItem("7", january, december) };

        var byExpiration = GroupedSalesCatalogRowModel.Group(items, SalesCatalogRowExporterGroupType.ExpirationDate);
        Assert.Equal(new DateTime?[] { june, december }, byExpiration.Select(x => x.ExpirationDate));
        Assert.All(byExpiration, x => Assert.Null(x.EffectiveDate));
        Assert.Equal(new[] { "7", "10" }, byExpiration[1].SalesCatalogRowExporterItems.Select(x => x.Product.Code));

        var ungrouped = Assert.Single(GroupedSalesCatalogRowModel.Group(items, SalesCatalogRowExporterGroupType.None));
        Assert.Equal(new[] { "7", "9", "10" }, ungrouped.SalesCatalogRowExporterItems.Select(x => x.Product.Code));
    }

    [Fact]
    public void TheSalesCatalogueFileHasALinePerLotAndTheDatesOnlyWhenAskedFor()
    {
        DateTime january = new DateTime(2026, 1, 1), december = new DateTime(2026, 12, 31);
        var groups = GroupedSalesCatalogRowModel.Group(new[] { CatalogItem("2", january, december), CatalogItem("1", january, december, (100m, 1.5m), (500m, 1.2m)) },
            SalesCatalogRowExporterGroupType.None);

        foreach (bool printDates in new[] { false, true })
        {
            using var stream = new MemoryStream();
            GroupedSalesCatalogRowModel.Write(stream, groups, printDates);
            stream.Position = 0;
            using var book = new XLWorkbook(stream);
            IXLWorksheet sheet = book.Worksheet(1);

            Assert.Equal(printDates ? 8 : 6, sheet.LastColumnUsed().ColumnNumber());
            Assert.Equal(4, sheet.LastRowUsed().RowNumber());
            Assert.Equal(new[] { "1", "1", "2" }, Enumerable.Range(2, 3).Select(x => sheet.Cell(x, 1).GetString()));
            Assert.Equal((100m, 1.5m), (sheet.Cell(2, 5).GetValue<decimal>(), sheet.Cell(2, 6).GetValue<decimal>()));
            Assert.Equal((500m, 1.2m), (sheet.Cell(3, 5).GetValue<decimal>(), sheet.Cell(3, 6).GetValue<decimal>()));
            Assert.True(sheet.Cell(4, 5).IsEmpty() && sheet.Cell(4, 6).IsEmpty());
            Assert.Equal(("REF-1", "Box 1", "PZ"), (sheet.Cell(2, 2).GetString(), sheet.Cell(2, 3).GetString(), sheet.Cell(2, 4).GetString()));
        }
    }
}

/// <summary>
/// A23: a finished good's place in the finished good alarm stocks report, against its alarm and
/// minimum stock levels.
/// </summary>
public class FinishedGoodAlarmStocksTests
{
    private static (bool UnderAlarm, bool UnderMinimum, bool Unavailable) Flags(FinishedGoodAlarmStockModel model) =>
        (model.IsUnderAlarmStock, model.IsUnderMinimumStock, model.IsUnavailable);

    [Fact]
    public void AFinishedGoodIsShortOnceItsStockFallsToItsAlarmOrItsMinimumLevel()
    {
        var product = new Product { AlarmStock = 10m, MinimumStock = 20m };

        Assert.Equal((true, true, false), Flags(new FinishedGoodAlarmStockModel(product, "C1", 10m)));
        Assert.Equal((false, true, false), Flags(new FinishedGoodAlarmStockModel(product, "C1", 20m)));
        Assert.Equal((false, false, false), Flags(new FinishedGoodAlarmStockModel(product, "C1", 21m)));
    }

    [Fact]
    public void WithoutLevelsAFinishedGoodIsNeverShortButIsUnavailableWithoutStock()
    {
        var product = new Product { AlarmStock = 0m, MinimumStock = null };

        Assert.Equal((false, false, true), Flags(new FinishedGoodAlarmStockModel(product, null, 0m)));
        Assert.Equal((false, false, true), Flags(new FinishedGoodAlarmStockModel(product, null, -5m)));
        Assert.Equal((false, false, false), Flags(new FinishedGoodAlarmStockModel(product, null, 3m)));
    }
}
