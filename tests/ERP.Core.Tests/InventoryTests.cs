/*
 * Tests inventory, consignment, paper roll, sheet transfer and pallet movement logic, mostly
 * against fresh test databases from the Databases collection. The constructor loads a fixed map of
 * combo box item ids into AppSettings under Root.Advanced.ComboBoxItemsIds, and Dispose clears the
 * settings cache, so every test starts from the same ids; one test reloads them with overrides.
 * The int constants repeat those ids, so seeded rows and the code under test agree on them. Most
 * tests seed entities through NewErp, call one static model method or helper, and then assert on
 * the tracked entities or on a second context opened with Erp.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperRollDowngrade;
using ERP.Core.ViewModels.ProductionOrderRowsStockCleaner;
using ERP.Core.ViewModels.UtilityDynaReport.NoUdcInventory;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A pallet type's palletization rules for a sheet, a consigned product's quantity to
/// invoice and its document's external number, a consignment pallet's days in stock, a paper roll
/// downgrade's group of rolls, a corrugated sheet transfer's rows, the stock sheet the production
/// order rows stock cleaner moves a sheet to, a no-UDC inventory's counts taken from a file, the
/// return of pallets back in stock, and the pallet movements a transaction type's pallet rules give
/// a document, a pallet return and its write-off, and a delivery's pallet lines with the balance of
/// their last subject.
/// </summary>
[Collection(nameof(Databases))]
public class InventoryTests : IDisposable
{
    /// <summary>
    /// Inbound and Outbound are used as transaction type treatment ids, and Internal as a deposit
    /// type id.
    /// </summary>
    private const int Inbound = 1, Outbound = 2, Internal = 5;
    /// <summary>
    /// These values equal the ids loaded under the matching keys in Ids, so a seeded rule or
    /// product group refers to the same relation, condition or treatment that the settings name.
    /// </summary>
    private const int Equal = 7, LessOrEqual = 8, GreaterOrEqual = 9, ByCustomer = 10, ByWidth = 11, Stock = 16;
    /// <summary>
    /// Subject type, pallet product type and pallet rule type ids, used on seeded subjects,
    /// materials and transaction type pallet rules.
    /// </summary>
    private const int CustomerSubject = 21, DepositSubject = 25, PalletProductType = 30, ByProduct = 31, ByBom = 32, ByQuantity = 33, ByUdc = 34;

    /// <summary>
    /// Keys have the form "Group:Item". Load prefixes each one with the settings path. Entries
    /// without a constant, such as Flute or the pallet services, are still loaded so that every
    /// lookup of those keys finds an id.
    /// </summary>
    private static readonly Dictionary<string, int> Ids = new()
    {
        ["MachineAdjustmentsRelations:="] = Equal, ["MachineAdjustmentsRelations:<="] = LessOrEqual,
        ["MachineAdjustmentsRelations:>="] = GreaterOrEqual, ["PalletTypePalletizationRulesConditions:Customer"] = ByCustomer,
        ["PalletTypePalletizationRulesConditions:Width"] = ByWidth, ["PalletTypePalletizationRulesConditions:Flute"] = 12,
        ["PalletTypePalletizationRulesConditions:Length"] = 13, ["PalletTypePalletizationRulesConditions:IsSheetsOrder"] = 14,
        ["PalletTypePalletizationRulesConditions:IsBoxesOrder"] = 15, ["ProductGroupTreatments:Stock"] = Stock,
        ["SubjectTypes:Customer"] = CustomerSubject, ["SubjectTypes:Destination"] = 22, ["SubjectTypes:Supplier"] = 23, ["SubjectTypes:Plant"] = 24,
        ["SubjectTypes:Deposit"] = DepositSubject, ["SubjectTypes:Carrier"] = 26, ["ProductGroupProductTypes:Pallet"] = PalletProductType,
        ["PalletRuleProductTypes:Bom"] = ByBom, ["PalletRuleQuantityTypes:Udc"] = ByUdc, ["PalletServices:Invoice"] = 40, ["PalletServices:Loss"] = 41,
        ["PalletServices:InvoiceEndMonth"] = 42,
    };

    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test.
    /// </summary>
    public InventoryTests() => Load(Ids);

    /// <summary>
    /// Each pair becomes a settings row whose Path is the full path, whose Key is the short key and
    /// whose Value is the id as text. For example, "SubjectTypes:Customer" becomes Path
    /// "Root.Advanced.ComboBoxItemsIds.SubjectTypes:Customer" with Value "21".
    /// </summary>
    private static void Load(Dictionary<string, int> ids) =>
        AppSettings.Load(ids.Select(x => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x.Key, Key = x.Key, Value = x.Value.ToString() }));

    /// <summary>
    /// Runs after every test. Clearing the cache keeps one test's ids, including any overrides, out
    /// of the next test.
    /// </summary>
    public void Dispose() => AppSettings.ClearCache();

    /// <summary>
    /// Builds an unsaved document whose transaction type carries only a treatment id. Callers add
    /// the rows and the customer.
    /// </summary>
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
        // Root rule: a width of at most 1200 gives 2 by 3 bundles. It is saved first so that its
        // Id exists for the child's FatherPalletizationRuleId.
        var narrow = erp.PalletTypePalletizationRules.Add(new PalletTypePalletizationRule
        {
            PalletTypeId = 1, RuleConditionId = ByWidth, RuleRelationId = LessOrEqual, RuleRelationValue = "1200", PalletNumBundleWidth = 2, PalletNumBundleLength = 3
        });
        erp.SaveChanges();
        // Child of the root: a customer code equal to C1 gives 4 by 5 bundles.
        erp.PalletTypePalletizationRules.Add(new PalletTypePalletizationRule
        {
            PalletTypeId = 1, FatherPalletizationRuleId = narrow.Id, RuleConditionId = ByCustomer, RuleRelationId = Equal, RuleRelationValue = "C1", PalletNumBundleWidth = 4, PalletNumBundleLength = 5
        });
        // A width of at least 1500 would give 6 by 7 bundles, but the rule is marked deleted.
        erp.PalletTypePalletizationRules.Add(new PalletTypePalletizationRule
        {
            PalletTypeId = 1, RuleConditionId = ByWidth, RuleRelationId = GreaterOrEqual, RuleRelationValue = "1500", PalletNumBundleWidth = 6, PalletNumBundleLength = 7, IsDeleted = true
        });
        erp.SaveChanges();

        // Width 1200 with customer C1 matches both the root and its child. The deeper rule wins,
        // giving 4 by 5.
        Assert.True(PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(1, 1200, 800, customer.Id, 0, true, out int width, out int length));
        Assert.Equal((4, 5), (width, length));
        // Width 1000 with customer C2 matches the root only, giving 2 by 3.
        Assert.True(PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(1, 1000, 800, other.Id, 0, true, out width, out length));
        Assert.Equal((2, 3), (width, length));
        // Width 1600 matches only the deleted rule, so the call returns false and both out values
        // are 0.
        Assert.False(PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(1, 1600, 800, customer.Id, 0, true, out width, out length));
        Assert.Equal((0, 0), (width, length));
    }

    [Fact]
    public void AConsignedProductsQuantityToInvoiceFillsItsRowsInOrderUpToWhatIsStillOpen()
    {
        var product = new CustomerConsignmentStockModel(new Product { ProductGroup = new ProductGroup { DecimalsNumber = 2 } });
        product.ProductTransactionRows.Add(new CustomerConsignmentStockProductTransactionRowModel(new ProductTransactionRow { MainQuantity = 5 }));
        product.ProductTransactionRows.Add(new CustomerConsignmentStockProductTransactionRowModel(new ProductTransactionRow { MainQuantity = 6 }) { InvoicedQuantity = 2 });
        // Each row calls back into the product's recalculation, so a change to one row's quantity
        // updates the product's total.
        product.ProductTransactionRows.ForEach(x => x.CallBack = product.RecalcToInvoiceQuantity);

        // The open quantities are 5 on the first row and 6 − 2 = 4 on the second. Asking for 7
        // fills the first row with 5 and puts the remaining 2 on the second, so the product is
        // only partly covered.
        product.ToInvoiceQuantity = 7;
        Assert.Equal(new[] { 5m, 2m }, product.ProductTransactionRows.Select(x => x.ToInvoiceQuantity));
        Assert.True(product.IsQuantityPartiallyEvaded);

        // 20 is more than the 9 still open, so the total is cut to 9 and both rows are filled.
        product.ToInvoiceQuantity = 20;
        Assert.Equal((9m, true), (product.ToInvoiceQuantity, product.IsQuantityFullyEvaded));
        Assert.Equal(new[] { 5m, 4m }, product.ProductTransactionRows.Select(x => x.ToInvoiceQuantity));

        // Setting the second row to 1 makes the total 5 + 1 = 6 through the callback, and the
        // product stays checked.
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

        // No counter is tied to the table's ExternalDocumentNumber field yet, so the existing X1
        // is kept.
        document.SetExternalDocumentNumber(erp);
        Assert.Equal("X1", document.Entity.ExternalDocumentNumber);

        var field = erp.TableFields.Add(new TableField { Name = "ExternalDocumentNumber", TableId = table.Id });
        erp.SaveChanges();
        // The counter is tied to the same table and field. Its next number, 12, padded to 3 digits
        // after the prefix "C-", gives "C-012".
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
        // The document date is 30 days ago and the issue date 20 days ago. The expected counts
        // start from the issue date.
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
        // The second pallet has an outbound row on a document dated 5 days ago, so it counts 20 −
        // 5 = 15 days. The first pallet has no outbound row and counts to today, giving 20.
        var shipped = new ConsignmentStockModel(new Pallet { InboundProductTransactionRowId = inboundRow.Id, OutboundProductTransactionRowId = outboundRow.Id, OutboundProductTransactionRow = outboundRow });

        Assert.Equal(20, inStock.DaysInStock);
        Assert.Equal(15, shipped.DaysInStock);
    }

    [Fact]
    public void ADowngradedGroupOfRollsSumsTheirQuantitiesAndTakesTheDiscountOffItsValuePerUnit()
    {
        // Both results are for product 3, so they form one group. The quantity is 1200 + 800 =
        // 2000, and each result counts as one unit load, giving 2.
        var group = new PaperRollDowngradeProductTransactionItemViewModel(new List<GetPaperRollDowngradeResult>
        {
            new() { ProductId = 3, Quantity = 1200m, InvoiceValuePerUnit = 0.7333m },
            new() { ProductId = 3, Quantity = 800m, InvoiceValuePerUnit = 0.7333m },
        });

        // 15% off 0.7333 is 0.623305. The expected 0.6233 keeps four decimals.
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

        // Each tuple is (source row id, sheet product id, quantity, value per unit).
        CorrugatedSheetOrderTransfersViewModel.AddTransferRows(transfer, target.Id, new[] { (source.Id, sheet.Id, 40m, 0.5m) });

        // Row 1 takes 40 out of the source row with no value. Row 2 puts 40 into the target row at
        // the source's value of 0.5.
        Assert.Equal(new[] { (1, source.Id, sheet.Id, -40m, (decimal?)null), (2, target.Id, sheet.Id, 40m, (decimal?)0.5m) },
            transfer.ProductTransactionRows.Select(x => (x.RowNumber, x.ProductionOrderRowId.Value, x.ProductId, x.MainQuantity, x.ValuePerUnit)));
    }

    [Fact]
    public void AStockCleanersTransferLoadsAStockGroupsSheetItselfElseTheLiveSheetOfItsSizeQualityAndScores()
    {
        using var erp = NewErp();
        // A product group with the Stock treatment marks its products as stock sheets. The first
        // lookup below passes one of these in directly.
        var stockGroup = new ProductGroup { TreatmentId = Stock };
        var stockSheet = erp.Products.Add(new Product { Code = "ST", ProductGroup = stockGroup });
        var orderSheet = erp.Products.Add(new Product { Code = "OS", ProductGroup = new ProductGroup(), Dimension1 = 1200, Dimension2 = 800 });
        var boxBom = erp.Boms.Add(new Bom { Product = new Product { Code = "BOX", ProductGroup = new ProductGroup() } });
        erp.SaveChanges();
        // The order sheet is a component of a BOM whose detail has quality 4. Together with the
        // sheet's 1200 by 800 size, these are the values the candidate sheets below are set
        // against.
        boxBom.BomDetail = erp.BomDetails.Add(new BomDetail { BomId = boxBom.Id, ProductionQualityId = 4 });
        erp.BomComponents.Add(new BomComponent { Product = orderSheet, BomId = boxBom.Id });
        // Adds a stock group sheet of 1200 by 800 with the given quality and deletion flag and an
        // optional score type.
        ProductSheetDetail Sheet(string code, int qualityId, bool isDeleted = false, ProductSheetDetailScoreType score = null)
        {
            var detail = erp.ProductSheetDetails.Add(new ProductSheetDetail { Product = new Product { Code = code, ProductGroup = stockGroup }, SheetWidth = 1200, SheetLength = 800, QualityId = qualityId, IsDeleted = isDeleted });
            if (score != null) detail.ProductSheetDetailScoreTypes.Add(score);
            return detail;
        }
        // Of the four candidates, SCORED has a live score, DELETED is deleted and OTHER QUALITY
        // has quality 5. Only PLAIN, whose one score is deleted, is expected.
        Sheet("SCORED", 4, score: new ProductSheetDetailScoreType { ScoreTypeId = 1, Value = 100 });
        Sheet("DELETED", 4, isDeleted: true);
        Sheet("OTHER QUALITY", 5);
        var plain = Sheet("PLAIN", 4, score: new ProductSheetDetailScoreType { ScoreTypeId = 1, Value = 100, IsDeleted = true });
        erp.SaveChanges();

        Assert.Equal(stockSheet.Id, ProductionOrderRowsStockCleanerViewModel.GetStockProduct(stockSheet.Id, erp));
        Assert.Equal(plain.ProductId, ProductionOrderRowsStockCleanerViewModel.GetStockProduct(orderSheet.Id, erp));
    }

    /// <summary>
    /// Wraps a stock per deposit result as an inventory item with the given product id and book
    /// stock.
    /// </summary>
    private static NoUdcInventoryItem Counted(int productId, decimal stock) => new(new GetStockPerDepositResult { ProductId = productId, Stock = stock });

    /// <summary>
    /// Writes an xlsx file with Code and Quantity columns, one row per array of code and quantity.
    /// A new Guid as the name keeps files from different tests apart.
    /// </summary>
    private static string Sheet(params object[][] lines)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xlsx");
        MiniExcelLibs.MiniExcel.SaveAs(path, lines.Select(x => new Dictionary<string, object> { ["Code"] = x[0], ["Quantity"] = x[1] }));
        return path;
    }

    [Fact]
    public void AnInventoryFileSetsTheCountedStockOfEachRowItNamesAndMarksTheOthers()
    {
        // P2 appears on two lines (5 and 3), and PX maps to no product id.
        var lines = ExcelToNoUdcInventoryViewModel.ReadLines(Sheet(new object[] { "P1", 120 }, new object[] { "P2", 5 }, new object[] { "P2", 3 }, new object[] { "PX", 1 }));
        var items = new[] { Counted(1, 100m), Counted(2, 10m), Counted(3, 7m) };

        // Apply returns the codes it could not apply, and updates the matching items in place.
        var notImported = ExcelToNoUdcInventoryViewModel.Apply(lines, new Dictionary<string, int> { ["P1"] = 1, ["P2"] = 2, ["P3"] = 3 }, items);

        Assert.Equal(new[] { "PX" }, notImported);
        // P1: counted 120 against a book stock of 100, so the difference is 20 and the sign is
        // true. P2: 5 + 3 = 8 against 10, so the difference is −2 and the sign is false. P3 is not
        // in the file: it keeps 7, its difference is 0, its sign is null and its result is
        // NotInFile.
        Assert.Equal(new[] { 120m, 8m, 7m }, items.Select(x => x.CurrentStock));
        Assert.Equal(new[] { 20m, -2m, 0m }, items.Select(x => x.StockDifference));
        Assert.Equal(new bool?[] { true, false, null }, items.Select(x => x.CurrentStockSign));
        Assert.Equal(new ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults?[] { ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults.Imported,
            ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults.Imported, ExcelToNoUdcInventoryViewModel.NoUdcInventoryImportResults.NotInFile }, items.Select(x => x.ImportResult));
    }

    [Fact]
    public void AnInventoryFileLeavesBlankOrUnreadableLinesAndProductsOnSeveralRowsAlone()
    {
        // The line with a blank code and the line whose quantity is "n/a" are dropped, leaving
        // only P2 with 6.
        var lines = ExcelToNoUdcInventoryViewModel.ReadLines(Sheet(new object[] { "", 4 }, new object[] { "P1", "n/a" }, new object[] { "P2", 6 }));
        string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
        // A semicolon-separated csv file with a header row is read the same way.
        File.WriteAllLines(csv, new[] { "Code;Quantity", "P1;9" });
        // Product 2 appears in two items.
        var items = new[] { Counted(1, 5m), Counted(2, 1m), Counted(2, 2m) };

        Assert.Equal(new[] { ("P2", 6m) }, lines);
        Assert.Equal(new[] { ("P1", 9m) }, ExcelToNoUdcInventoryViewModel.ReadLines(csv));
        // P2 matches two items, so it is returned as not imported and neither of its items
        // changes. P1 is not among these lines, so its item keeps 5.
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
        // B is added before A, yet the pallets are expected in the location held in first.
        erp.DepositLocations.Add(new DepositLocation { Deposit = deposit, Code = "B" });
        var first = erp.DepositLocations.Add(new DepositLocation { Deposit = deposit, Code = "A" });
        var returnType = erp.TransactionTypes.Add(new TransactionType { TreatmentId = Inbound });
        var outbound = Document(Outbound, deposit, DateTime.Today.AddDays(-3));
        outbound.Customer = customer;
        var outboundRow = new ProductTransactionRow { Product = product, MainMeasureUnit = unit, AlternativeMeasureUnit = unit };
        outbound.ProductTransactionRows.Add(outboundRow);
        erp.ProductTransactions.Add(outbound);
        // Three back-in-stock pallets of 100, 50 and 70 sit on the one outbound row. The third is
        // already managed, so the return should hold 100 + 50 = 150 on 2 unit loads.
        var backInStock = new[] { 100m, 50m, 70m }.Select(quantity => erp.BackInStockPallets.Add(new BackInStockPallet
        {
            Pallet = new Pallet { Product = product, Quantity = quantity, OutboundProductTransactionRow = outboundRow },
            OutboundProductTransactionRow = outboundRow
        })).ToList();
        backInStock[2].Managed = true;
        erp.SaveChanges();
        // The deposit and the return transaction type are set after the first save and then saved
        // again.
        backInStock.ForEach(x => (x.DepositId, x.TransactionTypeId) = (deposit.Id, returnType.Id));
        erp.SaveChanges();

        await ERP.Domain.Extensions.ProductTransactionExtensions.BuildReturnsFrom(backInStock.Select(x => x.Id).ToList());

        // A second context reads what was saved to the database instead of the entities erp is
        // tracking.
        using var saved = Erp();
        var returned = Assert.Single(saved.ProductTransactions.Include(x => x.ProductTransactionRows).Where(x => x.TransactionTypeId == returnType.Id).ToList());
        Assert.Equal((deposit.Id, (int?)customer.Id), (returned.DepositId, returned.CustomerId));
        var row = Assert.Single(returned.ProductTransactionRows);
        Assert.Equal((150m, 2), (row.MainQuantity, row.UdcNumber));
        var palletIds = backInStock.Take(2).Select(x => x.PalletId).ToList();
        // Both returned pallets now point at the return's single row and at location A.
        Assert.All(saved.Pallets.Where(x => palletIds.Contains(x.Id)).ToList(), x => Assert.Equal((row.Id, (int?)first.Id), (x.InboundProductTransactionRowId.GetValueOrDefault(), x.DepositLocationId)));
        // In the end every back-in-stock pallet is managed, including the one that already was.
        Assert.All(saved.BackInStockPallets.ToList(), x => Assert.True(x.Managed));
    }

    /// <summary>
    /// Finds the id of the one subject of the given type for a record. Single throws if there is no
    /// such subject or more than one.
    /// </summary>
    private static int SubjectOf(ErpDatabaseContainer erp, int typeId, int recordId) => erp.Subjects.Single(x => x.TypeId == typeId && x.TableRecordId == recordId).Id;

    [Fact]
    public void ADocumentsPalletRulesMoveItsPalletRowsFromOneSubjectToTheNextAndTheDepositsShareBecomesItsPalletStockRow()
    {
        using var erp = NewErp();
        erp.Tables.Add(new Table { Name = "Deposits", EntityName = nameof(Deposit) });
        erp.Tables.Add(new Table { Name = "Customers", EntityName = nameof(Customer) });
        // Only the EPAL product's material has the pallet product type. B1's material has none.
        var pallet = erp.Products.Add(new Product { Code = "EPAL", ProductGroup = new ProductGroup { Material = new Material { ProductTypeId = PalletProductType } } });
        var box = erp.Products.Add(new Product { Code = "B1", ProductGroup = new ProductGroup { Material = new Material() } });
        var type = erp.TransactionTypes.Add(new TransactionType { TreatmentId = Outbound });
        erp.SaveChanges();
        // The type's single pallet rule moves pallets from the deposit subject to the customer
        // subject, ByProduct and ByQuantity.
        erp.TransactionTypePalletRules.Add(new TransactionTypePalletRule { TransactionTypeId = type.Id, Sequence = 1, FromSubjectTypeId = DepositSubject, ToSubjectTypeId = CustomerSubject, ProductTypeId = ByProduct, QuantityTypeId = ByQuantity });
        // A delivery from deposit 3 to customer 4 sends out 10 pallets on row 1 and 500 boxes on
        // row 2.
        var delivery = erp.ProductTransactions.Add(new ProductTransaction { TransactionTypeId = type.Id, DepositId = 3, CustomerId = 4 });
        delivery.ProductTransactionRows.Add(new ProductTransactionRow { RowNumber = 1, ProductId = pallet.Id, MainQuantity = -10m, UdcNumber = 1 });
        delivery.ProductTransactionRows.Add(new ProductTransactionRow { RowNumber = 2, ProductId = box.Id, MainQuantity = -500m, UdcNumber = 1 });
        // A movement already on the document, for subject 99, which the rebuild is expected to
        // mark deleted.
        var earlier = new PalletMovement { ProductId = pallet.Id, SubjectId = 99, Quantity = 6m };
        delivery.PalletMovements.Add(earlier);
        erp.SaveChanges();

        PalletMovementHelper.Build(delivery.Id, erp);
        // The movements from Build are saved before BuildStockMovement runs.
        erp.SaveChanges();
        PalletMovementHelper.BuildStockMovement(erp, delivery.Id);

        Assert.True(earlier.IsDeleted);
        // The live movements are −10 on deposit 3's subject and +10 on customer 4's subject. The
        // box row gives no movement.
        Assert.Equal(new[] { (SubjectOf(erp, DepositSubject, 3), -10m), (SubjectOf(erp, CustomerSubject, 4), 10m) },
            delivery.PalletMovements.Where(x => !x.IsDeleted).Select(x => (x.SubjectId, x.Quantity)));
        // The deposit's share becomes a pallet movement row numbered −1 with −10 of the pallet
        // product.
        var stockRow = Assert.Single(delivery.ProductTransactionRows, x => x.IsPalletMovement);
        Assert.Equal((-1, pallet.Id, -10m), (stockRow.RowNumber, stockRow.ProductId, stockRow.MainQuantity));
    }

    [Fact]
    public void ABomPalletRuleMovesThePalletTypesProductsPerUnitLoadUnlessTheCustomersServiceLosesOrBillsThem()
    {
        using var erp = NewErp();
        erp.Tables.Add(new Table { Name = "Customers", EntityName = nameof(Customer) });
        var lost = erp.ComboBoxItems.Add(new ComboBoxItem { Name = "Loss" });
        var billed = erp.ComboBoxItems.Add(new ComboBoxItem { Name = "Invoice" });
        erp.SaveChanges();
        // Reloads the ids so that Loss and Invoice point at the combo box items just saved.
        // Dispose clears them after the test.
        Load(new Dictionary<string, int>(Ids) { ["PalletServices:Loss"] = lost.Id, ["PalletServices:Invoice"] = billed.Id });
        var pallet = erp.Products.Add(new Product { Code = "EPAL" });
        var cover = erp.Products.Add(new Product { Code = "COVER" });
        var customer = erp.Customers.Add(new Customer { Code = "C1" });
        var type = erp.TransactionTypes.Add(new TransactionType { TreatmentId = Outbound });
        var palletType = erp.PalletTypes.Add(new PalletType());
        var orderRow = erp.ProductionOrderRows.Add(new ProductionOrderRow { Product = new Product { Code = "B1" } });
        erp.SaveChanges();
        // The order row's routing names the pallet type. Its details are 1 pallet and 2 covers per
        // unit load.
        erp.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting { ProductionOrderRowId = orderRow.Id, Sequence = 1, PalletTypeId = palletType.Id });
        erp.PalletTypeDetails.Add(new PalletTypeDetail { PalletTypeId = palletType.Id, ProductId = pallet.Id, Quantity = 1m });
        erp.PalletTypeDetails.Add(new PalletTypeDetail { PalletTypeId = palletType.Id, ProductId = cover.Id, Quantity = 2m });
        // For this customer, covers fall under the Loss service.
        erp.PalletMovementCustomRules.Add(new PalletMovementCustomRule { CustomerId = customer.Id, ProductId = cover.Id, PalletServiceId = lost.Id });
        // The BOM rule goes by unit load into the customer subject and has no from-subject.
        erp.TransactionTypePalletRules.Add(new TransactionTypePalletRule { TransactionTypeId = type.Id, Sequence = 1, ToSubjectTypeId = CustomerSubject, ProductTypeId = ByBom, QuantityTypeId = ByUdc });
        var delivery = erp.ProductTransactions.Add(new ProductTransaction { TransactionTypeId = type.Id, CustomerId = customer.Id });
        delivery.ProductTransactionRows.Add(new ProductTransactionRow { RowNumber = 1, ProductionOrderRowId = orderRow.Id, MainQuantity = -400m, UdcNumber = 4 });
        erp.SaveChanges();

        PalletMovementHelper.Build(delivery.Id, erp);

        // 4 unit loads × 1 pallet = 4 pallets go to the customer. The 4 × 2 = 8 covers give no
        // movement because their service is Loss.
        Assert.Equal(new[] { (pallet.Id, SubjectOf(erp, CustomerSubject, customer.Id), 4m) },
            delivery.PalletMovements.Where(x => !x.IsDeleted).Select(x => (x.ProductId, x.SubjectId, x.Quantity)));

        // With the customer's own service set to Invoice, the rebuild is expected to leave every
        // movement deleted.
        customer.PalletServiceId = billed.Id;
        erp.SaveChanges();
        PalletMovementHelper.Build(delivery.Id, erp);

        Assert.All(delivery.PalletMovements, x => Assert.True(x.IsDeleted));
    }

    [Fact]
    public void ADestinationTakingItsCustomersPalletServiceWithoutALinkedCustomerIsNotBilledAtMonthEndAndHasNoHolder()
    {
        using var erp = NewErp();
        var table = erp.Tables.Add(new Table { Name = "Destinations", EntityName = nameof(Destination) });
        // The destination falls back to its customer's pallet service but has no customer, so it
        // is expected to be neither billed at month end nor given a holder.
        var destination = erp.Destinations.Add(new Destination { Code = "D1", PalletServiceFallBacksToDefault = true });
        erp.SaveChanges();
        var subject = new SubjectModel(new Subject { TableId = table.Id, TableRecordId = destination.Id });

        Assert.False(subject.IsInvoiceEndMonth);
        Assert.Null(subject.HolderName);
    }

    [Fact]
    public void APlantWithoutALinkedSupplierHasNoHolder()
    {
        using var erp = NewErp();
        var table = erp.Tables.Add(new Table { Name = "Plants", EntityName = nameof(Plant) });
        var plant = erp.Plants.Add(new Plant { Code = "P1" });
        erp.SaveChanges();

        Assert.Null(new SubjectModel(new Subject { TableId = table.Id, TableRecordId = plant.Id }).HolderName);
    }

    [Fact]
    public void APalletReturnMovesEachLineFromTheCustomerIntoTheDepositAndItsWriteOffUnloadsTheBrokenPallets()
    {
        using var erp = NewErp();
        erp.Tables.Add(new Table { Name = "Deposits", EntityName = nameof(Deposit) });
        erp.Tables.Add(new Table { Name = "Customers", EntityName = nameof(Customer) });
        var pallet = erp.Products.Add(new Product { Code = "EPAL", ProductGroup = new ProductGroup() });
        var palletReturn = erp.ProductTransactions.Add(new ProductTransaction { DepositId = 3, CustomerId = 4 });
        erp.SaveChanges();
        // The rules are passed in directly: one step from the customer subject to the deposit
        // subject.
        var rules = new List<TransactionTypePalletRule> { new() { Sequence = 1, FromSubjectTypeId = CustomerSubject, ToSubjectTypeId = DepositSubject } };

        // One movement of 7 pallets becomes −7 on customer 4's subject and +7 on deposit 3's
        // subject.
        PalletMovementHelper.ForceBuildPalletMovements(palletReturn, rules, new PalletMovement { ProductId = pallet.Id, Quantity = 7m }, erp);
        var writeOff = new ProductTransaction();
        // Writing off 2 broken pallets gives one pallet movement row numbered −1 with −2.
        PalletMovementHelper.ForceBuildPalletMovementRows(writeOff, new List<(int, decimal)> { (pallet.Id, 2m) }, erp);

        Assert.Equal(new[] { (SubjectOf(erp, CustomerSubject, 4), -7m), (SubjectOf(erp, DepositSubject, 3), 7m) },
            palletReturn.PalletMovements.Select(x => (x.SubjectId, x.Quantity)));
        var row = Assert.Single(writeOff.ProductTransactionRows);
        Assert.Equal((-1, pallet.Id, -2m, true), (row.RowNumber, row.ProductId, row.MainQuantity, row.IsPalletMovement));
    }

    [Fact]
    public void ADeliveryListsEachPalletItMovesOnceWithItsLastSubjectsBalanceOfLiveMovementsInThatPallet()
    {
        using var erp = NewErp();
        var deposit = erp.Subjects.Add(new Subject { TypeId = DepositSubject, TableRecordId = 3 });
        var customer = erp.Subjects.Add(new Subject { TypeId = CustomerSubject, TableRecordId = 4 });
        var earlier = erp.ProductTransactions.Add(new ProductTransaction());
        var delivery = erp.ProductTransactions.Add(new ProductTransaction());
        erp.SaveChanges();
        // An earlier document already gave the customer 3 of product 1 and 9 of product 2.
        earlier.PalletMovements.Add(new PalletMovement { Subject = customer, ProductId = 1, Quantity = 3m });
        earlier.PalletMovements.Add(new PalletMovement { Subject = customer, ProductId = 2, Quantity = 9m });
        erp.SaveChanges();
        delivery.PalletMovements.Add(new PalletMovement { Subject = deposit, ProductId = 1, Quantity = -10m });
        delivery.PalletMovements.Add(new PalletMovement { Subject = customer, ProductId = 1, Quantity = 10m });
        // This deleted +5 is not counted, either in the line or in the balance.
        delivery.PalletMovements.Add(new PalletMovement { Subject = customer, ProductId = 1, Quantity = 5m, IsDeleted = true });
        erp.SaveChanges();

        // The delivery has two live movements of product 1 but yields one line: 10 as an absolute
        // quantity, and a balance of 3 + 10 = 13 for the customer, the last subject. Product 2's 9
        // is not part of this balance.
        var line = Assert.Single(new DynaOutboundProductTransactionModel(delivery).ParsedModelsList);

        Assert.Equal((1, 10m, 13), (line.Entity.ProductId, line.AbsoluteQuantity, line.Balance));
    }
}
