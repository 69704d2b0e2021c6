/*
 * Loads ten ComboBoxItemsIds settings in the constructor and clears them in Dispose. The tests
 * cover FuncionesComunes.Getdias360, the open-ended checks of ValidatingDates.HasOverlap, and two
 * values of ABSProductTransactionRowModel for locked orders whose row numbers do not match.
 */
using ERP.Core.Utils;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The 30/360 day count and the overlap of date ranges with no end, and the price and lot label
/// of a billed stock row whose locked order lacks the row of the same number.
/// </summary>
[Collection(nameof(Databases))]
public class DayCountsAndBilledStockTests : IDisposable
{
    /// <summary>
    /// Ids follow list position starting at 1. For example, SubcontractorLoad is 1, Inbound is 4
    /// and Internal is 7.
    /// </summary>
    public DayCountsAndBilledStockTests() => AppSettings.Load(new[]
    {
        "TransactionTypeSubcontractorTreatments:SubcontractorLoad", "TransactionTypeSubcontractorTreatments:SubcontractorUnLoad",
        "TransactionTypeSubcontractorTreatments:SubContractorProduction", "TransactionTypeTreatments:Inbound", "TransactionTypeTreatments:Outbound",
        "TransactionTypeTreatments:Transformation", "DepositTypes:Internal", "DepositTypes:Extern", "DepositTypes:Quality", "DepositTypes:SubcontractorWork",
    }.Select((x, i) => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x, Key = x, Value = (i + 1).ToString() }));

    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void AStartOnTheThirtyFirstCountsAsTheThirtiethInThe360DayCount()
    {
        // 31 January counts as day 30, so (February − January) × 30 + (15 − 30) = 30 − 15 = 15.
        Assert.Equal(15m, FuncionesComunes.Getdias360(new DateTime(2024, 1, 31), new DateTime(2024, 2, 15)));
    }

    [Fact]
    public void ARangeWithNoEndOverlapsTheRangeItStartsIn()
    {
        DateTime january = new DateTime(2024, 1, 1), middle = new DateTime(2024, 1, 15), february = new DateTime(2024, 2, 1);

        // A null end leaves the range open. A range starting on the 15th, inside January–February,
        // overlaps in either argument order.
        Assert.Equal(ValidatingDates.DateOverlapType.Overlap, ValidatingDates.HasOverlap(middle, null, january, february));
        Assert.Equal(ValidatingDates.DateOverlapType.Overlap, ValidatingDates.HasOverlap(january, february, middle, null));
        // A start of 2 February comes after the other range's end of 1 February, so an open end
        // alone does not cause an overlap.
        Assert.Equal(ValidatingDates.DateOverlapType.NotOverlap, ValidatingDates.HasOverlap(february.AddDays(1), null, january, february));
    }

    [Fact]
    public void ARowOfALockedOrderWithNoSalesRowOfItsNumberIsPricedAtItsInvoiceValue()
    {
        using var erp = NewErp();
        var order = erp.Orders.Add(new Order { DocumentNumber = "P1", Date = new DateTime(2026, 3, 2), IsLocked = true });
        order.SalesOrderRows.Add(new SalesOrderRow { RowNumber = 1, Price = 9m });
        // The production row has number 0 while the only sales row has number 1, so no sales price
        // of 9 applies and the row's own InvoiceValuePerUnit of 3 is used.
        var productionRow = erp.ProductionOrderRows.Add(new ProductionOrderRow { Order = order, RowNumber = 0 });
        var row = erp.ProductTransactionRows.Add(new ProductTransactionRow { ProductId = 1, ProductionOrderRow = productionRow, InvoiceValuePerUnit = 3m });
        erp.SaveChanges();

        Assert.Equal(3m, ABSProductTransactionRowModel.GetSalePrice(row.Id, erp));
    }

    [Fact]
    public void ADeliveryOnALockedOrderWithNoProductionRowOfItsNumberHasNoLotLabel()
    {
        // Built only in memory; nothing is saved.
        var order = new Order { DocumentNumber = "S1", IsLocked = true };
        // The only production row with number 0 is deleted, which leaves no label to show.
        order.ProductionOrderRows.Add(new ProductionOrderRow { Order = order, RowNumber = 0, IsDeleted = true });
        var row = new ProductTransactionRow { DeliveryId = 1, Delivery = new Delivery { SalesOrderRow = new SalesOrderRow { Order = order, RowNumber = 0 } } };

        // The missing label reads as an empty string, not null.
        Assert.Equal(string.Empty, new ABSProductTransactionRowModel(row).ProductionOrderRowString);
    }
}
