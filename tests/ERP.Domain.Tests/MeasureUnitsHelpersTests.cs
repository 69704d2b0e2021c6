using ERP.Database;
using ERP.Domain.Helpers;

namespace ERP.Domain.Tests;

/// <summary>
/// Converting quantities between pieces, weight, area and length from a product's
/// dimensions (millimetres) and grammage (g/m2), or from its bill of materials.
/// </summary>
public class MeasureUnitsHelpersTests
{
    [Fact]
    public void PiecesToKilogramsFromDimensionsAndBackToWholePieces()
    {
        // 700 x 1000 mm at 300 g/m2 weighs 0.21 kg a piece.
        Assert.True(MeasureUnitsHelpers.TryConvertUnitToKilogram(1000m, 700m, 1000m, 300m, null, out decimal kilograms));
        Assert.Equal(210m, kilograms);

        // 100 kg is 476.19 pieces: rounded to whole pieces.
        Assert.True(MeasureUnitsHelpers.TryConvertKilogramToUnit(100m, 700m, 1000m, 300m, null, out decimal pieces));
        Assert.Equal(476m, pieces);
    }

    [Fact]
    public void BillOfMaterialsWeightWinsOverTheDimensions()
    {
        var bom = new Bom { BomDetail = new BomDetail { ConaiWeight = 250m } };

        // The CONAI weight is in grams a piece.
        Assert.True(MeasureUnitsHelpers.TryConvertUnitToKilogram(1000m, 700m, 1000m, 300m, bom, out decimal kilograms));
        Assert.Equal(250m, kilograms);
    }

    [Fact]
    public void SquareMetresToPiecesRoundUp()
    {
        // 10 m2 of 0.7 m2 pieces is 14.29 pieces: a started piece counts.
        Assert.True(MeasureUnitsHelpers.TryConvertSquareMetersToUnit(10m, 700m, 1000m, null, out decimal pieces));
        Assert.Equal(15m, pieces);
    }

    [Fact]
    public void RollWeightAndLengthConvertBothWays()
    {
        // 21 kg of a 700 mm roll at 300 g/m2 is 100 m, 0.1 km, and back.
        Assert.True(MeasureUnitsHelpers.TryConvertKilogramsToMeters(21m, 700m, 300m, out decimal meters));
        Assert.Equal(100m, meters);
        Assert.True(MeasureUnitsHelpers.TryConvertKilogramsToKilometers(21m, 700m, 300m, out decimal kilometers));
        Assert.Equal(0.1m, kilometers);
        Assert.True(MeasureUnitsHelpers.TryConvertMetersToTons(100m, 700m, 300m, out decimal tons));
        Assert.Equal(0.021m, tons);
    }

    [Fact]
    public void MissingGrammageOrDimensionsGiveNoConversion()
    {
        Assert.False(MeasureUnitsHelpers.TryConvertKilogramsToMeters(21m, 700m, 0m, out decimal meters));
        Assert.Equal(0m, meters);
        Assert.False(MeasureUnitsHelpers.TryConvertUnitToKilogram(10m, 0m, 1000m, 300m, null, out decimal kilograms));
        Assert.Equal(0m, kilograms);
    }
}
