/*
 * Checks how report code turns transaction rows, catalogue rows, rebates, deliveries and tools
 * into quantities, filters, groups and Excel sheets. The constructor loads the combo-box id
 * settings these computations read, and Dispose clears them. Because xUnit makes a new instance
 * for each test, every test sees the same ids and none leak to later tests in the process. The
 * workbooks are written to a memory stream and read back with ClosedXML so that cells can be
 * checked. Only the pallet invoice test uses a database; the other tests work on entities built in
 * memory or on queryables.
 */
using System.Runtime.CompilerServices;
using ClosedXML.Excel;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.MachineReadings;
using ERP.Core.ViewModels.UtilityDynaReport.RebatesReport;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Tests;

/// <summary>
/// The stock movement reports' rows: what a row loads into and unloads from the deposit the
/// report is run for, in the main and in the alternative unit. Run with the database tests, as the
/// settings these rows read are the process's.
/// </summary>
[Collection(nameof(Databases))]
public class ReportListsTests : IDisposable
{
    /// <summary>
    /// These ids appear both in the settings and in the entities below, so treatments and subject
    /// types match.
    /// </summary>
    private const int Inbound = 1, Outbound = 2, CustomerSubject = 21, DepositSubject = 25;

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
            ["SubjectTypes:Customer"] = CustomerSubject, ["SubjectTypes:Destination"] = 22, ["SubjectTypes:Supplier"] = 23, ["SubjectTypes:Plant"] = 24,
            ["SubjectTypes:Deposit"] = DepositSubject, ["SubjectTypes:Carrier"] = 26,
        };
        // Each key becomes a setting at "Root.Advanced.ComboBoxItemsIds." followed by the key, and
        // its id is stored as text.
        AppSettings.Load(ids.Select(x => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x.Key, Key = x.Key, Value = x.Value.ToString() }));
    }

    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void AWarehouseTransferUnloadsTheSendingDepositAndLoadsTheReceivingOneInBothUnits()
    {
        // A transfer from deposit 1 to holder deposit 2 with an Outbound treatment. Main -40
        // against alternative -8 gives a ratio of 5 between the units.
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

        // The same row is asked about each deposit in turn. It unloads 40 (8 alternative) from
        // deposit 1 and loads the same amount into deposit 2.
        foreach (var (depositId, loaded, unloaded) in new[] { (1, 0m, 40m), (2, 40m, 0m) })
        {
            // Only the deposit id differs between the two passes.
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

        // Signs are flipped: a sale of -40 counts as +40 turnover.
        Assert.Equal((40m, 8m), (sale.TurnoverMainQuantity, sale.TurnoverInvoiceQuantity));
        // The return has no invoice quantity, and its invoice turnover is expected to be -5 like
        // its main quantity.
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

        // The model is built once. The later changes to the row must still show, so the references
        // are read from the row each time they are requested.
        var model = new ProductTransactionRowModel(row);
        Assert.Equal(("S1", new DateTime(2026, 3, 1)), (model.OrderNumberReference, model.OrderDateReference));

        // A purchase order wins over the sales order.
        row.PurchaseOrderRow = new PurchaseOrderRow { PurchaseOrder = new PurchaseOrder { DocumentNumber = "A1", DocumentDate = new DateTime(2026, 2, 1) } };
        Assert.Equal(("A1", new DateTime(2026, 2, 1)), (model.OrderNumberReference, model.OrderDateReference));

        row.PurchaseOrderRow = null;
        row.SalesOrderRow = null;
        // With neither purchase nor sales order, the production order is used.
        Assert.Equal(("P1", new DateTime(2026, 3, 2)), (model.OrderNumberReference, model.OrderDateReference));
    }

    /// <summary>
    /// Each tuple becomes one SalesCatalogRowLot. "REF-" plus the code, the "Box" description and
    /// "PZ" are the values the file test looks for in columns 2, 3 and 4.
    /// </summary>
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
        // Groups are ordered by expiration, the earlier one first, and their effective date is
        // left null.
        Assert.Equal(new DateTime?[] { june, december }, byExpiration.Select(x => x.ExpirationDate));
        Assert.All(byExpiration, x => Assert.Null(x.EffectiveDate));
        // The sort is numeric: as text, "10" would come before "7".
        Assert.Equal(new[] { "7", "10" }, byExpiration[1].SalesCatalogRowExporterItems.Select(x => x.Product.Code));

        var ungrouped = Assert.Single(GroupedSalesCatalogRowModel.Group(items, SalesCatalogRowExporterGroupType.None));
        Assert.Equal(new[] { "7", "9", "10" }, ungrouped.SalesCatalogRowExporterItems.Select(x => x.Product.Code));
    }

    [Fact]
    public void TheSalesCatalogueFileHasALinePerLotAndTheDatesOnlyWhenAskedFor()
    {
        DateTime january = new DateTime(2026, 1, 1), december = new DateTime(2026, 12, 31);
        // Product "2" is given first and has no lots; product "1" has two lots.
        var groups = GroupedSalesCatalogRowModel.Group(new[] { CatalogItem("2", january, december), CatalogItem("1", january, december, (100m, 1.5m), (500m, 1.2m)) },
            SalesCatalogRowExporterGroupType.None);

        foreach (bool printDates in new[] { false, true })
        {
            // Each pass writes to a new stream and rewinds it before ClosedXML reads it.
            using var stream = new MemoryStream();
            GroupedSalesCatalogRowModel.Write(stream, groups, printDates);
            stream.Position = 0;
            using var book = new XLWorkbook(stream);
            IXLWorksheet sheet = book.Worksheet(1);

            // Six columns without dates; the two date columns bring it to eight.
            Assert.Equal(printDates ? 8 : 6, sheet.LastColumnUsed().ColumnNumber());
            // A header row, two lot lines for product 1 and one line for product 2 gives a last
            // row of 4.
            Assert.Equal(4, sheet.LastRowUsed().RowNumber());
            Assert.Equal(new[] { "1", "1", "2" }, Enumerable.Range(2, 3).Select(x => sheet.Cell(x, 1).GetString()));
            Assert.Equal((100m, 1.5m), (sheet.Cell(2, 5).GetValue<decimal>(), sheet.Cell(2, 6).GetValue<decimal>()));
            Assert.Equal((500m, 1.2m), (sheet.Cell(3, 5).GetValue<decimal>(), sheet.Cell(3, 6).GetValue<decimal>()));
            // A row with no lots still gets a line, with quantity and price left empty.
            Assert.True(sheet.Cell(4, 5).IsEmpty() && sheet.Cell(4, 6).IsEmpty());
            Assert.Equal(("REF-1", "Box 1", "PZ"), (sheet.Cell(2, 2).GetString(), sheet.Cell(2, 3).GetString(), sheet.Cell(2, 4).GetString()));
        }
    }

    [Fact]
    public void TheMachineReadingsExportHeadsTheReadingsDateAndValueAsSuch()
    {
        var export = (MachineReadingsReportExportViewModel)RuntimeHelpers.GetUninitializedObject(typeof(MachineReadingsReportExportViewModel));
        // Called on an object whose constructor never ran.
        export.LoadExportableFields();
        // Only the fields after the first four are checked.
        Assert.Equal(new[] { "Date", "Valor" }, export.ExportableFields.Skip(4).Select(x => x.Translated));
    }

    /// <summary>
    /// The turnover is 7000 and the quantity 300 for every case; the type number chooses the
    /// method.
    /// </summary>
    private static RebateGroupItem Rebate(int type, params (decimal Amount, decimal Percentage)[] lots) => new RebateGroupItem
    {
        Type = type,
        TotalAmount = 7000m,
        TotalQuantity = 300m,
        Rebates = lots.Select(x => new RebateItem { Amount = x.Amount, Percentage = x.Percentage }).ToList()
    };

    [Fact]
    public void ARebateGivesTheHighestLotReachedOrTheBestOneOnTheWholeTurnover()
    {
        var lots = Rebate(0, (1000m, 2m), (5000m, 3m), (10000m, 5m));
        lots.CalculateRebates();
        // Turnover 7000 reaches the 1000 and 5000 lots but not 10000, and only the highest lot
        // reached is active.
        Assert.Equal(new[] { false, true, false }, lots.RebateExcelItems.Select(x => x.IsActive));
        var applied = Assert.Single(lots.RebateCrystalItems);
        // The whole 7000 at 3% gives 210.
        Assert.Equal((7000m, 3m, 210m), (applied.Amount, applied.Percentage, applied.RebateAmount));

        var best = Rebate(2, (1000m, 4m), (5000m, 3m));
        best.CalculateRebates();
        // Type 2 takes the best percentage among the lots reached: 4% on the whole 7000, even
        // though the 5000 lot is higher.
        Assert.Equal((7000m, 4m), (Assert.Single(best.RebateCrystalItems).Amount, best.RebateCrystalItems[0].Percentage));

        var byQuantity = Rebate(0);
        byQuantity.Rebates = new List<RebateItem> { new() { Quantity = 500m, Percentage = 2m } };
        byQuantity.CalculateRebates();
        // A lot of 500 units is above the 300 sold, so nothing applies.
        Assert.Empty(byQuantity.RebateCrystalItems);
    }

    [Fact]
    public void AProgressiveRebateGivesEachLotsPercentageOnTheTurnoverUpToTheNextLot()
    {
        var progressive = Rebate(1, (1000m, 2m), (5000m, 3m), (10000m, 5m));
        progressive.CalculateRebates();

        // 2% on 1000 to 5000 is 4000 × 2% = 80. 3% on 5000 to the 7000 turnover is 2000 × 3% = 60.
        // The 10000 lot is not reached.
        Assert.Equal(new[] { (4000m, 80m), (2000m, 60m), (0m, 0m) }, progressive.RebateExcelItems.Select(x => (x.Amount, x.RebateAmount)));
        // The lot's quantity is its share of the amount: 300 × 4000 / 7000 ≈ 171.4286.
        Assert.Equal(171.4286m, Math.Round(progressive.RebateExcelItems[0].Quantity, 4));
    }

    [Fact]
    public void TheDeliveryAvailabilityTakesEachWeeksDeliveriesFromTheStockAndTheFirstWeekTheLateOnes()
    {
        DateTime monday = new DateTime(2026, 3, 2);
        var products = new[] { (new Product { Id = 1, Code = "B1", Description1 = "Box" }, 100m), (new Product { Id = 2, Code = "B2" }, 10m) };
        // Product 1 has 30 overdue, 20 on day 6 (week 1) and 60 on day 7 (week 2); product 2 has 5
        // on day 15 (week 3).
        var toDeliver = new[] { (1, monday.AddDays(-3), 30m), (1, monday.AddDays(6), 20m), (1, monday.AddDays(7), 60m), (2, monday.AddDays(15), 5m) };

        using var stream = new MemoryStream();
        ProductionOrderRowModel.WriteDeliveryAvailability(stream, products, toDeliver, monday, 3);
        stream.Position = 0;
        using var book = new XLWorkbook(stream);
        IXLWorksheet sheet = book.Worksheet(1);

        // Two leading columns, the stock, then a delivered and remaining pair for each of the 3
        // weeks.
        Assert.Equal(3 + 2 * 3, sheet.LastColumnUsed().ColumnNumber());
        // Stock 100. Week 1 delivers the overdue 30 plus 20 and leaves 50. Week 2 delivers 60 and
        // leaves -10. Week 3 delivers 0 and leaves -10.
        Assert.Equal(new[] { 100m, 50m, 50m, 60m, -10m, 0m, -10m }, Enumerable.Range(3, 7).Select(x => sheet.Cell(2, x).GetValue<decimal>()));
        Assert.Equal(new[] { 10m, 0m, 10m, 0m, 10m, 5m, 5m }, Enumerable.Range(3, 7).Select(x => sheet.Cell(3, x).GetValue<decimal>()));
    }

    [Fact]
    public void APalletInvoiceIsNumberedByItsTypesCounterAndBillsEachLinesQuantityAtMostItsBalanceAndMovesItFromTheSubject()
    {
        using var erp = Databases.NewErp();
        erp.Tables.Add(new Table { Name = "Deposits", EntityName = "Deposit" });
        var pallet = erp.Products.Add(new Product { Code = "EPAL", Description1 = "Euro pallet", ProductGroup = new ProductGroup { Code = "PAL" }, MainMeasureUnitId = 1, AlternativeMeasureUnitId = 1 });
        var invoiceType = erp.TransactionTypes.Add(new TransactionType { Code = "FTP" });
        var productTransactions = erp.Tables.Add(new Table { Name = "ProductTransactions", EntityName = "ProductTransaction" });
        // The table must have its Id before the field can point at it, and the field before the
        // counter.
        erp.SaveChanges();
        var typeField = erp.TableFields.Add(new TableField { Name = "TransactionTypeId", TableId = productTransactions.Id });
        erp.SaveChanges();
        // The counter applies when TransactionTypeId equals the invoice type's id. Prefix "PF-",
        // next number 5 and padding 3 give "PF-005".
        var counter = erp.Counters.Add(new Counter { Code = "FTP", Prefix = "PF-", NextAvailableNumber = 5, Padding = 3, TableId = typeField.TableId, ConditionTableFieldId = typeField.Id, TableFieldValueConditions = invoiceType.Id.ToString() });
        // Billing moves pallets from the customer subject to the deposit subject.
        erp.TransactionTypePalletRules.Add(new TransactionTypePalletRule { TransactionTypeId = invoiceType.Id, FromSubjectTypeId = CustomerSubject, ToSubjectTypeId = DepositSubject });
        // The invoice is expected to take deposit 3 and customer 4 from this delivery, whose
        // pallet movement names subject 7 and the pallet.
        var delivery = erp.ProductTransactions.Add(new ProductTransaction { DocumentNumber = "DDT-1", DepositId = 3, CustomerId = 4, DocumentDate = new DateTime(2026, 2, 1) });
        delivery.PalletMovements.Add(new PalletMovement { SubjectId = 7, ProductId = pallet.Id, Quantity = 12 });
        erp.SaveChanges();

        // The first line has a balance of 12 and asks for 20. The second line has nothing to
        // invoice.
        var lines = new List<GetPalletMovementsReportResult>
        {
            new() { SubjectId = 7, TypeId = CustomerSubject, ProductId = pallet.Id, Balance = 12, ToInvoiceQuantity = 20 },
            new() { SubjectId = 7, TypeId = CustomerSubject, ProductId = pallet.Id + 1, Balance = 5, ToInvoiceQuantity = 0 },
        };
        var invoice = PalletMovementModel.CreateInvoiceProductTransaction(lines, invoiceType, 9, new DateTime(2026, 3, 31), erp);

        Assert.Equal((new DateTime(2026, 3, 31), 3, 4, 9), (invoice.DocumentDate, invoice.DepositId, invoice.CustomerId, invoice.StateId));
        Assert.Equal(("PF-005", (int?)counter.Id), (invoice.DocumentNumber, invoice.DocumentNumberCounterId));
        var row = Assert.Single(invoice.ProductTransactionRows);
        // The line is billed at its balance of 12, not the 20 asked for, and it is negative as a
        // row leaving stock. The zero line adds no row.
        Assert.Equal((pallet.Id, -12m), (row.ProductId, row.MainQuantity));
        // The deposit subject is looked up in Local, so it only needs to be added to the context,
        // not saved.
        int depositSubjectId = erp.Subjects.Local.Single(x => x.TypeId == DepositSubject && x.TableRecordId == 3).Id;
        Assert.Equal(new[] { (7, -12m), (depositSubjectId, 12m) }, invoice.PalletMovements.Select(x => (x.SubjectId, x.Quantity)));
        // A list with only zero lines makes no invoice, and null is returned.
        Assert.Null(PalletMovementModel.CreateInvoiceProductTransaction(lines.Skip(1).ToList(), invoiceType, 9, DateTime.Today, erp));
    }

    [Fact]
    public void TheCleanerReportTakesTheLiveRowsOfTheNumberProductCustomerAndPeriodGiven()
    {
        ProductTransactionRow Row(int id, string number, DateTime date, int customerId, int productId, int groupId, bool rowDeleted = false, bool documentDeleted = false) => new()
        {
            Id = id, IsDeleted = rowDeleted, ProductId = productId, Product = new Product { Id = productId, ProductGroupId = groupId },
            ProductTransaction = new ProductTransaction { DocumentNumber = number, DocumentDate = date, CustomerId = customerId, IsDeleted = documentDeleted }
        };
        DateTime march = new DateTime(2026, 3, 1);
        var rows = new[]
        {
            Row(1, "DDT-100", march, 1, 10, 5), Row(2, "DDT-101", march.AddDays(9).AddHours(18), 1, 11, 5), Row(3, "DDT-200", march.AddDays(10), 2, 10, 5),
            Row(4, "DDT-102", march, 1, 12, 6), Row(5, "DDT-103", march, 1, 10, 5, rowDeleted: true), Row(6, "DDT-104", march, 1, 10, 5, documentDeleted: true),
        }.AsQueryable();
        int[] Ids(string number, int? groupId, int? productId, int? customerId, DateTime? from, DateTime? to) =>
            ProductTransactionRowModel.WhereCleanerReport(rows, number, groupId, productId, customerId, from, to).Select(x => x.Id).ToArray();

        // With no filter, rows 5 (deleted row) and 6 (deleted document) are still left out.
        Assert.Equal(new[] { 1, 2, 3, 4 }, Ids(null, null, null, null, null, null));
        // The number is matched after trimming, so DDT-200 is left out.
        Assert.Equal(new[] { 1, 2, 4 }, Ids(" DDT-1 ", null, null, null, null, null));
        Assert.Equal(new[] { 1, 2 }, Ids(null, 5, null, 1, null, null));
        // When a product is given, the group is not applied: group 6 alone would give row 4.
        Assert.Equal(new[] { 1, 3 }, Ids(null, 6, 10, null, null, null));
        // Row 2 at 18:00 on the end day is included, so the end date covers the whole day.
        Assert.Equal(new[] { 2 }, Ids(null, null, null, null, march.AddDays(1), march.AddDays(9)));
    }

    [Fact]
    public void TheTransactionTypeChangeMovesTheLiveDocumentsOfTheTypeInThePeriod()
    {
        DateTime march = new DateTime(2026, 3, 1);
        var documents = new[]
        {
            new ProductTransaction { Id = 1, TransactionTypeId = 1, DocumentDate = march },
            new ProductTransaction { Id = 2, TransactionTypeId = 1, DocumentDate = march.AddDays(5).AddHours(12) },
            new ProductTransaction { Id = 3, TransactionTypeId = 1, DocumentDate = march.AddDays(6) },
            new ProductTransaction { Id = 4, TransactionTypeId = 2, DocumentDate = march },
            new ProductTransaction { Id = 5, TransactionTypeId = 1, DocumentDate = march, IsDeleted = true },
        };

        var found = ProductTransactionModel.WhereTransactionTypeChangeReport(documents.AsQueryable(), 1, march, march.AddDays(5)).ToList();
        // Document 2 at noon on the end day is included. Document 3 is after the period, 4 is of
        // another type and 5 is deleted.
        Assert.Equal(new[] { 1, 2 }, found.Select(x => x.Id));

        // The count is 2. The document already of type 2 is not counted, and the deleted one is
        // neither counted nor changed.
        Assert.Equal(2, ProductTransactionModel.ChangeTransactionType(found.Append(documents[3]).Append(documents[4]), 2));
        Assert.Equal(new[] { 2, 2, 1, 2, 1 }, documents.Select(x => x.TransactionTypeId));
    }
}

/// <summary>
/// A finished good's place in the finished good alarm stocks report, against its alarm and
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

        // The levels are inclusive: a stock of 10 is at the alarm level and under the minimum of
        // 20.
        Assert.Equal((true, true, false), Flags(new FinishedGoodAlarmStockModel(product, "C1", 10m)));
        Assert.Equal((false, true, false), Flags(new FinishedGoodAlarmStockModel(product, "C1", 20m)));
        // Only a stock above both levels is not short.
        Assert.Equal((false, false, false), Flags(new FinishedGoodAlarmStockModel(product, "C1", 21m)));
    }

    [Fact]
    public void WithoutLevelsAFinishedGoodIsNeverShortButIsUnavailableWithoutStock()
    {
        // An alarm of 0 and a null minimum mean there are no levels. The customer code may be
        // null.
        var product = new Product { AlarmStock = 0m, MinimumStock = null };

        Assert.Equal((false, false, true), Flags(new FinishedGoodAlarmStockModel(product, null, 0m)));
        // A negative stock is unavailable, as is zero.
        Assert.Equal((false, false, true), Flags(new FinishedGoodAlarmStockModel(product, null, -5m)));
        Assert.Equal((false, false, false), Flags(new FinishedGoodAlarmStockModel(product, null, 3m)));
    }
}

/// <summary>
/// The tools the tool finder's filter finds.
/// </summary>
public class ToolFinderTests
{
    [Fact]
    public void TheToolFinderFindsTheLiveToolsWithinEverySizeRangeAndChoiceGiven()
    {
        Tool Tool(int id, string code, int width, int length, decimal bottleHeight, int clampPositionId, bool deleted = false) => new()
        {
            Id = id, Code = code, Description1 = "Die " + code, Description2 = "", Description3 = "", IsDeleted = deleted, SheetGrossSize1 = width, SheetGrossSize2 = length,
            ToolDetail = new ToolDetail { BottleHeight = bottleHeight, ClampPositionId = clampPositionId }
        };
        var tools = new[] { Tool(1, "F-100", 800, 1200, 250m, 7), Tool(2, "F-101", 900, 1200, 310m, 8), Tool(3, "F-200", 800, 1500, 250m, 7), Tool(4, "F-102", 800, 1200, 250m, 7, deleted: true) }.AsQueryable();
        int[] Ids(ToolFinderFilter filter) => filter.Apply(tools).Select(x => x.Id).ToArray();

        // An empty filter still leaves out the deleted tool 4.
        Assert.Equal(new[] { 1, 2, 3 }, Ids(new ToolFinderFilter()));
        // The code is trimmed, and the deleted F-102 is left out.
        Assert.Equal(new[] { 1, 2 }, Ids(new ToolFinderFilter { Code = " F-1 " }));
        // The width bound is inclusive: 800 passes and 900 does not.
        Assert.Equal(new[] { 1, 3 }, Ids(new ToolFinderFilter { MaxSheetGrossWidth = 800 }));
        Assert.Equal(new[] { 3 }, Ids(new ToolFinderFilter { MinSheetGrossWidth = 800, MinSheetGrossLength = 1300 }));
        // Only tool 2 has a bottle height of at least 300 and clamp position 8.
        Assert.Equal(new[] { 2 }, Ids(new ToolFinderFilter { BottleHeightMin = 300m, ClampPositionId = 8 }));
    }
}
