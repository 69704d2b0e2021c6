/*
 * Checks what an estimate line derives from its price, quantity and the estimate's totals, and how
 * a sheet's size is checked against a machine's limits. UseGrossM2Unit sets the process-wide
 * setting that picks the net or gross area for the price per m2. The sheet checks call
 * GetMachineMeasuresErrorValidator once for the blocking limits and once for the warning limits.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Tests;

/// <summary>
/// An estimate line's shares of the estimate's totals and its prices per unit, m2 and kg.
/// </summary>
public class SalesTests
{
    private static void UseGrossM2Unit(bool isGross) => AppSettings.Load(new[]
    {
        new GetSettingsResult { Path = "Root.ManufacturingInformations.ShouldUseGrossM2Unit", Key = "ShouldUseGrossM2Unit", Value = isGross.ToString() }
    });

    /// <summary>
    /// The net area per piece varies by test, while the gross one stays at 0.8.
    /// </summary>
    private static Bom Bom(decimal m2Unit, decimal conaiWeight) => new() { BomDetail = new BomDetail { M2Unit = m2Unit, GrossM2Unit = 0.8m, ConaiWeight = conaiWeight } };

    [Fact]
    public void AnEstimateLineIsItsShareOfTheTotalAndOfTheLastTotalAndItsPricePerUnitM2AndKg()
    {
        UseGrossM2Unit(false);
        // Price 500, quantity 40, total 2000 and last total 1250. Shares are 500 / 2000 = 25% and
        // 500 / 1250 = 40%, per unit is 500 / 40 = 12.5, and per m2 is 500 / (40 × 0.5) = 25. The
        // asserted 50 per kg equals 500 / (40 × 250 / 1000).
        var line = new EstimateDetailModel(new EstimateDetail { Price = 500m }, Bom(0.5m, 250m), 40m, 2000m, 1250m);

        Assert.Equal(25m, line.Percentage);
        Assert.Equal(40m, line.LastTotalPercentage);
        Assert.Equal(12.5m, line.PricePerUnit);
        Assert.Equal(25m, line.PricePerM2Unit);
        Assert.Equal(50m, line.PricePerKg);
    }

    [Fact]
    public void AnEstimateLineOfNoTotalOrQuantityHasNoShareNorUnitPrice()
    {
        UseGrossM2Unit(false);
        // Zero totals and quantity give zero shares and prices instead of a division by zero.
        var line = new EstimateDetailModel(new EstimateDetail { Price = 500m }, Bom(0.5m, 250m), 0m, 0m, 0m);

        Assert.Equal(0m, line.Percentage);
        Assert.Equal(0m, line.LastTotalPercentage);
        Assert.Equal(0m, line.PricePerUnit);
        Assert.Equal(0m, line.PricePerM2Unit);
    }

    [Fact]
    public void WithGrossAreasTheLinePricePerM2IsOverTheSheetAreaPerPiece()
    {
        UseGrossM2Unit(true);
        var line = new EstimateDetailModel(new EstimateDetail { Price = 500m }, Bom(0.5m, 250m), 40m, 2000m, 1250m);

        // With the gross setting the area per piece is the 0.8 gross one, so 500 / 32 = 15.625.
        Assert.Equal(500m / (40m * 0.8m), line.PricePerM2Unit);
    }
}

/// <summary>
/// A sheets order row's sheet against the cutting machine's size limits.
/// </summary>
public class SheetsOrderRowMeasuresTests
{
    private static readonly Machine Machine = new() { Description = "Cutter" };

    /// <summary>
    /// Only the warning minimum width and maximum length are set, so the other warning limits are
    /// absent.
    /// </summary>
    private static MachineMeasure Measures() => new()
    {
        BlockingMinSheetWidth = 300m, BlockingMinSheetLength = 400m, BlockingMaxSheetWidth = 2000m, BlockingMaxSheetLength = 2500m,
        WarningMinSheetWidth = 350m, WarningMaxSheetLength = 2400m,
    };

    [Fact]
    public void ASheetWithinTheBlockingLimitsPassesAndTheWarningLimitsAreCheckedApart()
    {
        // A 320 by 2450 sheet is within every blocking limit and gives an empty string.
        Assert.Equal(string.Empty, DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(Machine, Measures(), 320m, 2450m, isBlocking: true));

        // Against the warning limits the 320 width is under 350. The message starts with the
        // machine's description and ends with the broken limit in brackets, and the 2450 length,
        // also over its 2400 warning, is not reported.
        var warning = DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(Machine, Measures(), 320m, 2450m, isBlocking: false);
        Assert.StartsWith("Cutter: ", warning);
        Assert.EndsWith("(350)", warning);
    }

    [Fact]
    public void OnlyTheFirstBrokenLimitIsReportedAndAnUnsetLimitIsNotChecked()
    {
        // Too narrow and too long: the width, checked first, is the one reported.
        Assert.EndsWith("(300)", DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(Machine, Measures(), 200m, 3000m, isBlocking: true));
        // No warning minimum length is set, so a short sheet gives no warning.
        Assert.Equal(string.Empty, DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(Machine, Measures(), 400m, 100m, isBlocking: false));
        // With no machine nothing is reported, even for a sheet outside every limit.
        Assert.Equal(string.Empty, DynaSheetsOrderRowModel.GetMachineMeasuresErrorValidator(null, Measures(), 200m, 3000m, isBlocking: true));
    }
}
