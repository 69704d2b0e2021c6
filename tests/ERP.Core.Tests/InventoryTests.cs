using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperRollDowngrade;
using ERP.Core.ViewModels.ProductionOrderRowsStockCleaner;
using ERP.Core.ViewModels.UtilityDynaReport.NoUdcInventory;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A18/A19: a pallet type's palletization rules for a sheet, a consigned product's quantity to
/// invoice and its document's external number, a consignment pallet's days in stock, a paper roll
/// downgrade's group of rolls, a corrugated sheet transfer's rows, the stock sheet the production
/// order rows stock cleaner moves a sheet to, a no-UDC inventory's counts taken from a file and the
/// return of pallets back in stock.
/// </summary>
[Collection(nameof(Databases))]
public class InventoryTests : IDisposable
{
    private const int Inbound = 1, Outbound = 2, Internal = 5;
    private const int Equal = 7, LessOrEqual = 8, GreaterOrEqual = 9, ByCustomer = 10, ByWidth = 11, Stock = 16;

    public InventoryTests()
    {
        var ids = new Dictionary<string, int>
        {
            ["MachineAdjustmentsRelations:="] = Equal, ["MachineAdjustmentsRelations:<="] = LessOrEqual,
            ["MachineAdjustmentsRelations:>="] = GreaterOrEqual, ["PalletTypePalletizationRulesConditions:Customer"] = ByCustomer,
            ["PalletTypePalletizationRulesConditions:Width"] = ByWidth, ["PalletTypePalletizationRulesConditions:Flute"] = 12,
            ["PalletTypePalletizationRulesConditions:Length"] = 13, ["PalletTypePalletizationRulesConditions:IsSheetsOrder"] = 14,
            ["PalletTypePalletizationRulesConditions:IsBoxesOrder"] = 15, ["ProductGroupTreatments:Stock"] = Stock,
        };
        AppSettings.Load(ids.Select(x => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x.Key, Key = x.Key, Value = x.Value.ToString() }));
    }

    public void Dispose() => AppSettings.ClearCache();

    private static ErpDatabaseContainer NewErp()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        var erp = Erp();
        // Only the rows a rule reads are written, so the links are not enforced on this connection.
        erp.Configuration.ValidateOnSaveEnabled = false;
        erp.Database.Connection.Open();
        erp.Database.ExecuteSqlCommand(System.Data.Entity.TransactionalBehavior.DoNotEnsureTransaction, "PRAGMA foreign_keys = OFF");
        return erp;
    }

    private static ProductTransaction Document(int treatmentId, Deposit deposit, DateTime date) => new()
    {
        TransactionType = new TransactionType { TreatmentId = treatmentId },
        Deposit = deposit,
        DocumentDate = date
    };

    [Fact]
    public void ASheetTakesTheDeepestMatchingPalletizationRuleElseNone()
    {
        using var erp = NewErp();
        var customer = erp.Customers.Add(new Customer { Code = "C1" });
        var other = erp.Customers.Add(new Customer { Code = "C2" });
        var narrow = erp.PalletTypePalletizationRules.Add(new PalletTypePalletizationRule
        {
            PalletTypeId = 1, RuleConditionId = ByWidth, RuleRelationId = LessOrEqual, RuleRelationValue = "1200", PalletNumBundleWidth = 2, PalletNumBundleLength = 3
        });
        erp.SaveChanges();
        erp.PalletTypePalletizationRules.Add(new PalletTypePalletizationRule
        {
            PalletTypeId = 1, FatherPalletizationRuleId = narrow.Id, RuleConditionId = ByCustomer, RuleRelationId = Equal, RuleRelationValue = "C1", PalletNumBundleWidth = 4, PalletNumBundleLength = 5
        });
        erp.PalletTypePalletizationRules.Add(new PalletTypePalletizationRule
        {
            PalletTypeId = 1, RuleConditionId = ByWidth, RuleRelationId = GreaterOrEqual, RuleRelationValue = "1500", PalletNumBundleWidth = 6, PalletNumBundleLength = 7, IsDeleted = true
        });
        erp.SaveChanges();

        Assert.True(PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(1, 1200, 800, customer.Id, 0, true, out int width, out int length));
        Assert.Equal((4, 5), (width, length));
        Assert.True(PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(1, 1000, 800, other.Id, 0, true, out width, out length));
        Assert.Equal((2, 3), (width, length));
        Assert.False(PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(1, 1600, 800, customer.Id, 0, true, out width, out length));
        Assert.Equal((0, 0), (width, length));
    }

    [Fact]
    public void AConsignedProductsQuantityToInvoiceFillsItsRowsInOrderUpToWhatIsStillOpen()
    {
        var product = new CustomerConsignmentStockModel(new Product { ProductGroup = new ProductGroup { DecimalsNumber = 2 } });
        product.ProductTransactionRows.Add(new CustomerConsignmentStockProductTransactionRowModel(new ProductTransactionRow { MainQuantity = 5 }));
        product.ProductTransactionRows.Add(new CustomerConsignmentStockProductTransactionRowModel(new ProductTransactionRow { MainQuantity = 6 }) { InvoicedQuantity = 2 });
        product.ProductTransactionRows.ForEach(x => x.CallBack = product.RecalcToInvoiceQuantity);

        product.ToInvoiceQuantity = 7;
        Assert.Equal(new[] { 5m, 2m }, product.ProductTransactionRows.Select(x => x.ToInvoiceQuantity));
        Assert.True(product.IsQuantityPartiallyEvaded);

        product.ToInvoiceQuantity = 20;
        Assert.Equal((9m, true), (product.ToInvoiceQuantity, product.IsQuantityFullyEvaded));
        Assert.Equal(new[] { 5m, 4m }, product.ProductTransactionRows.Select(x => x.ToInvoiceQuantity));

        product.ProductTransactionRows[1].ToInvoiceQuantity = 1;
        Assert.Equal((6m, true), (product.ToInvoiceQuantity, product.IsChecked));
    }

    [Fact]
    public void AConsignmentDocumentTakesItsExternalNumberFromTheCounterOnThatFieldElseKeepsIt()
    {
        using var erp = NewErp();
        var table = erp.Tables.Add(new Table { Name = "ProductTransactions", EntityName = nameof(ProductTransaction), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        var transactionType = erp.TransactionTypes.Add(new TransactionType { Code = "CS" });
        erp.SaveChanges();
        var document = new DynaOutboundProductTransactionModel(new ProductTransaction { ExternalDocumentNumber = "X1", TransactionTypeId = transactionType.Id });

        document.SetExternalDocumentNumber(erp);
        Assert.Equal("X1", document.Entity.ExternalDocumentNumber);

        var field = erp.TableFields.Add(new TableField { Name = "ExternalDocumentNumber", TableId = table.Id });
        erp.SaveChanges();
        erp.Counters.Add(new Counter { Code = "EXT", Prefix = "C-", NextAvailableNumber = 12, Padding = 3, TableId = table.Id, ConditionTableFieldId = field.Id });
        erp.SaveChanges();

        document.SetExternalDocumentNumber(erp);
        Assert.Equal("C-012", document.Entity.ExternalDocumentNumber);
    }

    [Fact]
    public void AConsignmentPalletCountsItsDaysFromItsIssueUntilTodayOrUntilItsOutboundDocument()
    {
        using var erp = NewErp();
        var deposit = erp.Deposits.Add(new Deposit { DepositTypeId = Internal });
        var inbound = Document(Inbound, deposit, DateTime.Today.AddDays(-30));
        inbound.IssueDate = DateTime.Today.AddDays(-20);
        var inboundRow = new ProductTransactionRow { Product = new Product() };
        inbound.ProductTransactionRows.Add(inboundRow);
        var outbound = Document(Outbound, deposit, DateTime.Today.AddDays(-5));
        var outboundRow = new ProductTransactionRow { Product = inboundRow.Product };
        outbound.ProductTransactionRows.Add(outboundRow);
        erp.ProductTransactions.Add(inbound);
        erp.ProductTransactions.Add(outbound);
        erp.SaveChanges();

        var inStock = new ConsignmentStockModel(new Pallet { InboundProductTransactionRowId = inboundRow.Id });
        var shipped = new ConsignmentStockModel(new Pallet { InboundProductTransactionRowId = inboundRow.Id, OutboundProductTransactionRowId = outboundRow.Id, OutboundProductTransactionRow = outboundRow });

        Assert.Equal(20, inStock.DaysInStock);
        Assert.Equal(15, shipped.DaysInStock);
    }

    [Fact]
    public void ADowngradedGroupOfRollsSumsTheirQuantitiesAndTakesTheDiscountOffItsValuePerUnit()
    {
        var group = new PaperRollDowngradeProductTransactionItemViewModel(new List<GetPaperRollDowngradeResult>
        {
            new() { ProductId = 3, Quantity = 1200m, InvoiceValuePerUnit = 0.7333m },
            new() { ProductId = 3, Quantity = 800m, InvoiceValuePerUnit = 0.7333m },
        });

        group.Discount = 15m;

        Assert.Equal((3, 2000m, 2), (group.ProductId, group.MainQuantity, group.UdcNumber));
        Assert.Equal(0.6233m, group.DiscountedInvoiceValuePerUnit);
    }
    [Fact]
    public void ASheetTransferUnloadsEachChosenRowAndLoadsTheTargetRowAtTheSourcesValue()
    {
        using var erp = NewErp();
        var sheet = erp.Products.Add(new Product { Code = "S1" });
        var box = erp.Products.Add(new Product { Code = "B1" });
        var source = erp.ProductionOrderRows.Add(new ProductionOrderRow { Product = box });
        var target = erp.ProductionOrderRows.Add(new ProductionOrderRow { Product = box });
        erp.SaveChanges();
        var transfer = new ProductTransaction();

        CorrugatedSheetOrderTransfersViewModel.AddTransferRows(transfer, target.Id, new[] { (source.Id, sheet.Id, 40m, 0.5m) });

        Assert.Equal(new[] { (1, source.Id, sheet.Id, -40m, (decimal?)null), (2, target.Id, sheet.Id, 40m, (decimal?)0.5m) },
            transfer.ProductTransactionRows.Select(x => (x.RowNumber, x.ProductionOrderRowId.Value, x.ProductId, x.MainQuantity, x.ValuePerUnit)));
    }

    [Fact]
    public void AStockCleanersTransferLoadsAStockGroupsSheetItselfElseTheLiveSheetOfItsSizeQualityAndScores()
    {
        using var erp = NewErp();
        var stockGroup = new ProductGroup { TreatmentId = Stock };
        var stockSheet = erp.Products.Add(new Product { Code = "ST", ProductGroup = stockGroup });
        var orderSheet = erp.Products.Add(new Product { Code = "OS", ProductGroup = new ProductGroup(), Dimension1 = 1200, Dimension2 = 800 });
        var boxBom = erp.Boms.Add(new Bom { Product = new Product { Code = "BOX", ProductGroup = new ProductGroup() } });
        erp.SaveChanges();
        boxBom.BomDetail = erp.BomDetails.Add(new BomDetail { BomId = boxBom.Id, ProductionQualityId = 4 });
        erp.BomComponents.Add(new BomComponent { Product = orderSheet, BomId = boxBom.Id });
        ProductSheetDetail Sheet(string code, int qualityId, bool isDeleted = false, ProductSheetDetailScoreType score = null)
        {
            var detail = erp.ProductSheetDetails.Add(new ProductSheetDetail { Product = new Product { Code = code, ProductGroup = stockGroup }, SheetWidth = 1200, SheetLength = 800, QualityId = qualityId, IsDeleted = isDeleted });
            if (score != null) detail.ProductSheetDetailScoreTypes.Add(score);
            return detail;
        }
        Sheet("SCORED", 4, score: new ProductSheetDetailScoreType { ScoreTypeId = 1, Value = 100 });
        Sheet("DELETED", 4, isDeleted: true);
        Sheet("OTHER QUALITY", 5);
        var plain = Sheet("PLAIN", 4, score: new ProductSheetDetailScoreType { ScoreTypeId = 1, Value = 100, IsDeleted = true });
        erp.SaveChanges();

        Assert.Equal(stockSheet.Id, ProductionOrderRowsStockCleanerViewModel.GetStockProduct(stockSheet.Id, erp));
        Assert.Equal(plain.ProductId, ProductionOrderRowsStockCleanerViewModel.GetStockProduct(orderSheet.Id, erp));
    }

    private static NoUdcInventoryItem Counted(int productId, decimal stock) => new(new GetStockPerDepositResult { ProductId = productId, Stock = stock });

    private static string Sheet(params object[][] lines)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
        MiniExcelLibs.MiniExcel.SaveAs(path, lines.Select(x => new Dictionary<string, object> { ["Code"] = x[0], ["Quantity"] = x[1] }));
        return path;
    }

    [Fact]
    public void AnInventoryFileSetsTheCountedStockOfEachRowItNamesAndMarksTheOthers()
    {
        var lines = ExcelToNoUdcInventoryViewModel.ReadLines(Sheet(new object[] { "P1", 120 }, new object[] { "P2", 5 }, new object[] { "P2", 3 }, new object[] { "PX", 1 }));
        var items = new[] { Counted(1, 100m), Counted(2, 10m), Counted(3, 7m) };

        var notImported = ExcelToNoUdcInventoryViewModel.Apply(lines, new Dictionary<string, int> { ["P1"] = 1, ["P2"] = 2, ["P3"] = 3 }, items);

        Assert.Equal(new[] { "PX" }, notImported);
        Assert.Equal(new[] { 120m, 8m, 7m }, items.Select(x => x.CurrentStock));
        Assert.Equal(new[] { 20m, -2m, 0m }, items.Select(x => x.StockDifference));
        Assert.Equal(new bool?[] { true, false, null }, items.Select(x => x.CurrentStockSign));
        Assert.Equal(new ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults?[] { ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults.Imported,
            ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults.Imported, ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults.NotInFile }, items.Select(x => x.ImportResult));
    }

    [Fact]
    public void AnInventoryFileLeavesBlankOrUnreadableLinesAndProductsOnSeveralRowsAlone()
    {
        var lines = ExcelToNoUdcInventoryViewModel.ReadLines(Sheet(new object[] { "", 4 }, new object[] { "P1", "n/a" }, new object[] { "P2", 6 }));
        string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
        File.WriteAllLines(csv, new[] { "Code;Quantity", "P1;9" });
        var items = new[] { Counted(1, 5m), Counted(2, 1m), Counted(2, 2m) };

        Assert.Equal(new[] { ("P2", 6m) }, lines);
        Assert.Equal(new[] { ("P1", 9m) }, ExcelToNoUdcInventoryViewModel.ReadLines(csv));
        Assert.Equal(new[] { "P2" }, ExcelToNoUdcInventoryViewModel.Apply(lines, new Dictionary<string, int> { ["P1"] = 1, ["P2"] = 2 }, items));
        Assert.Equal(new[] { 5m, 1m, 2m }, items.Select(x => x.CurrentStock));
    }

    [Fact]
    public async Task PalletsBackInStockComeInOnOneReturnPerOutboundDocumentIntoTheDepositsFirstLocation()
    {
        using var erp = NewErp();
        var unit = erp.MeasureUnits.Add(new MeasureUnit());
        var product = erp.Products.Add(new Product { MainMeasureUnit = unit, AlternativeMeasureUnit = unit });
        var customer = erp.Customers.Add(new Customer { Code = "C1" });
        var deposit = erp.Deposits.Add(new Deposit { DepositTypeId = Internal });
        erp.DepositLocations.Add(new DepositLocation { Deposit = deposit, Code = "B" });
        var first = erp.DepositLocations.Add(new DepositLocation { Deposit = deposit, Code = "A" });
        var returnType = erp.TransactionTypes.Add(new TransactionType { TreatmentId = Inbound });
        var outbound = Document(Outbound, deposit, DateTime.Today.AddDays(-3));
        outbound.Customer = customer;
        var outboundRow = new ProductTransactionRow { Product = product, MainMeasureUnit = unit, AlternativeMeasureUnit = unit };
        outbound.ProductTransactionRows.Add(outboundRow);
        erp.ProductTransactions.Add(outbound);
        var backInStock = new[] { 100m, 50m, 70m }.Select(quantity => erp.BackInStockPallets.Add(new BackInStockPallet
        {
            Pallet = new Pallet { Product = product, Quantity = quantity, OutboundProductTransactionRow = outboundRow },
            OutboundProductTransactionRow = outboundRow
        })).ToList();
        backInStock[2].Managed = true;
        erp.SaveChanges();
        backInStock.ForEach(x => (x.DepositId, x.TransactionTypeId) = (deposit.Id, returnType.Id));
        erp.SaveChanges();

        await ERP.Domain.Extensions.ProductTransactionExtensions.BuildReturnsFrom(backInStock.Select(x => x.Id).ToList());

        using var saved = Erp();
        var returned = Assert.Single(saved.ProductTransactions.Include(x => x.ProductTransactionRows).Where(x => x.TransactionTypeId == returnType.Id).ToList());
        Assert.Equal((deposit.Id, (int?)customer.Id), (returned.DepositId, returned.CustomerId));
        var row = Assert.Single(returned.ProductTransactionRows);
        Assert.Equal((150m, 2), (row.MainQuantity, row.UdcNumber));
        var palletIds = backInStock.Take(2).Select(x => x.PalletId).ToList();
        Assert.All(saved.Pallets.Where(x => palletIds.Contains(x.Id)).ToList(), x => Assert.Equal((row.Id, (int?)first.Id), (x.InboundProductTransactionRowId.GetValueOrDefault(), x.DepositLocationId)));
        Assert.All(saved.BackInStockPallets.ToList(), x => Assert.True(x.Managed));
    }
}
