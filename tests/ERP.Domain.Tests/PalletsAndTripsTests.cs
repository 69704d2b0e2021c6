/*
 * Exercises static helpers that work on in-memory objects. Utility builds SSCC codes,
 * TripPickingHelper checks tolerances, pallets and rows and groups transaction items,
 * ToleranceHelper reports a sales row's tolerance breach, and SalesAgentHelper checks an agent's
 * validity. The async TripPickingHelper checks are awaited with null as their first argument and a
 * collection of rows. They return text listing the offending pallets or rows.
 */
using System.Collections.ObjectModel;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Helpers;

namespace ERP.Domain.Tests;

/// <summary>
/// Pallet labels (SSCC with its GS1 check digit) and the trip picking rules that need no
/// database: tolerances, partial pallets, empty rows and the grouping of rows into documents.
/// </summary>
public class PalletsAndTripsTests
{
    [Fact]
    public void SsccCarriesExtensionPrefixPaddedIdAndCheckDigit()
    {
        // The GS1 example: 106141411234567897.
        Assert.Equal(7, Utility.GetCheckDigit("10614141123456789"));
        // The 18 digits are the extension digit, the company prefix, the serial left-padded with
        // zeros into the remaining digits, and the check digit over the first 17.
        Assert.Equal("106141411234567897", Utility.BuildSscc(123456789, "1", "0614141", false));
        // Passing true puts 00 in front of the 18 digits.
        Assert.Equal("00106141411234567897", Utility.BuildSscc(123456789, "1", "0614141", true));

        // A null extension gives a leading 0, and the nine-digit prefix leaves seven digits for
        // the serial.
        string sscc = Utility.BuildSscc(42, null, "805772959", false);
        Assert.Equal(18, sscc.Length);
        Assert.StartsWith("0805772959", sscc);
        Assert.Equal(Utility.GetCheckDigit(sscc[..17]), sscc[17] - '0');
        // The extension, an 11-digit prefix and the nine-digit serial need 21 digits where 17 are
        // available, and BuildSscc throws.
        Assert.Throws<ArgumentException>(() => Utility.BuildSscc(123456789, "1", "80577295912", false));
    }

    [Fact]
    public void PickedQuantitiesAreCheckedAgainstTheDeliveryTolerance()
    {
        // An order of 100 with 5% under and 10% over tolerance accepts 95 to 110, both ends
        // included.
        Assert.True(TripPickingHelper.IsWithinTolerance(95, 100, 5, 10));
        Assert.True(TripPickingHelper.IsWithinTolerance(110, 100, 5, 10));
        Assert.False(TripPickingHelper.IsWithinTolerance(94, 100, 5, 10));
        Assert.False(TripPickingHelper.IsWithinTolerance(111, 100, 5, 10));
    }

    [Fact]
    public void ASalesRowQuantityOutsideItsToleranceWarnsWithTheSideItFallsOn()
    {
        var row = new SalesOrderRow { Quantity = 1000, UnderTolerancePercent = 5, OverTolerancePercent = 10 };

        // 1080 is 8% over, within the 10% over tolerance.
        Assert.False(ToleranceHelper.HasSalesOrderRowToleranceWarning(row, 1080, null));
        Assert.True(ToleranceHelper.HasSalesOrderRowToleranceWarning(row, 1120, null));
        var over = ToleranceHelper.GetSalesOrderRowToleranceWarning(row, 1120, null);
        Assert.Equal((12m, 10m), (over.CurrentPercentage, over.TolerancePercentage));
        var under = ToleranceHelper.GetSalesOrderRowToleranceWarning(row, 940, null);
        // Under-delivery reports a negative percentage: 940 against 1000 gives -6, paired with the
        // under tolerance of 5.
        Assert.Equal((-6m, 5m), (under.CurrentPercentage, under.TolerancePercentage));
        // A row without tolerances is not checked.
        Assert.False(ToleranceHelper.HasSalesOrderRowToleranceWarning(new SalesOrderRow { Quantity = 1000 }, 1500, null));
    }

    [Fact]
    public async Task PartialPalletsAndEmptyRowsAreListed()
    {
        var full = new Pallet { Sscc = "A", Quantity = 100 };
        var partial = new Pallet { Sscc = "B", Quantity = 100 };
        var withPallets = new TripRow { Sequence = 0 };
        withPallets.TripRowPallets.Add(new TripRowPallet { Pallet = full, Quantity = 100 });
        withPallets.TripRowPallets.Add(new TripRowPallet { Pallet = partial, Quantity = 40 });
        var empty = new TripRow { Sequence = 1 };
        // This link is deleted, so the row with Sequence 1 has no pallet left and is reported as
        // empty.
        empty.TripRowPallets.Add(new TripRowPallet { Pallet = full, Quantity = 10, IsDeleted = true });
        var rows = new ObservableCollection<TripRow> { withPallets, empty, new TripRow { Sequence = 2, IsDeleted = true } };

        var partials = await TripPickingHelper.CheckForWholePallets(null, rows);
        // A partial pallet is listed as its Sscc, then the quantity on the trip over the pallet's
        // quantity.
        Assert.Contains("B: 40 / 100", partials);
        Assert.DoesNotContain("A:", partials);

        var emptyRows = await TripPickingHelper.CheckForEmptyRows(null, rows);
        // Rows are numbered with two digits from Sequence plus one, so the row with Sequence 1 is
        // #02. The deleted row with Sequence 2 (#03) is skipped.
        Assert.Contains("#02", emptyRows);
        Assert.DoesNotContain("#01", emptyRows);
        Assert.DoesNotContain("#03", emptyRows);
    }

    [Fact]
    public async Task RowsGoOnOneDocumentPerTypeDepositReceiverAndTerms()
    {
        var items = new List<TripPickingHelper.TripPickingCreateProductTransactionsItem>
        {
            new() { TripRowId = 1, TransactionTypeId = 3, DepositId = 1, HolderId = 10, IsHolderIsCustomer = true, DestinationId = 100, PaymentMethodId = 2 },
            new() { TripRowId = 2, TransactionTypeId = 3, DepositId = 1, HolderId = 10, IsHolderIsCustomer = true, DestinationId = 100, PaymentMethodId = 2 },
            new() { TripRowId = 3, TransactionTypeId = 3, DepositId = 1, HolderId = 10, IsHolderIsCustomer = true, DestinationId = 101, PaymentMethodId = 2 },
            new() { TripRowId = 4, TransactionTypeId = 4, DepositId = 1, HolderId = 10, IsHolderIsCustomer = true, DestinationId = 100, PaymentMethodId = 2 },
        };

        var groups = (await TripPickingHelper.GetGroupedItems(items)).ToList();

        // Rows 1 and 2 share every key. Row 3 differs only in destination and row 4 only in
        // transaction type, so each of them forms its own group.
        Assert.Equal(3, groups.Count);
        Assert.Equal(new[] { 1, 2 }, groups.Single(g => g.Count() == 2).Select(x => x.TripRowId));
    }

    [Fact]
    public void ASalesAgentIsValidOnlyInItsPeriodAndNotDeleted()
    {
        var today = new DateTime(2025, 6, 15);
        Assert.True(SalesAgentHelper.IsValidSalesAgent(new SalesAgent(), today));
        // Effective and expiration dates are inclusive: an agent bounded by the same day on both
        // sides is valid on that day.
        Assert.True(SalesAgentHelper.IsValidSalesAgent(new SalesAgent { EffectiveDate = today, ExpirationDate = today }, today));
        Assert.False(SalesAgentHelper.IsValidSalesAgent(new SalesAgent { ExpirationDate = today.AddDays(-1) }, today));
        Assert.False(SalesAgentHelper.IsValidSalesAgent(new SalesAgent { EffectiveDate = today.AddDays(1) }, today));
        Assert.False(SalesAgentHelper.IsValidSalesAgent(new SalesAgent { IsDeleted = true }, today));
        // A null agent is reported invalid, not treated as an error.
        Assert.False(SalesAgentHelper.IsValidSalesAgent((SalesAgent)null, today));
    }
}
