/*
 * QualityHelper is run on the double-wall quality from DoubleWall, whose papers go outer liner,
 * flute, inner liner, flute, inner liner. It is also run on bare qualities to see the fallback to
 * stored figures. The BCT test passes a BOM whose detail carries content weight and stacks,
 * sometimes with a prototype, and reads both the returned value and BomDetail.Bct. The
 * supplier-price test reaches a non-public catalog method by reflection.
 */
using ERP.Database;
using ERP.Domain.Helpers;

namespace ERP.Domain.Tests;

/// <summary>
/// A corrugated board's figures worked out from its papers (grammage and edge crush, the
/// fluting papers counted with the flute's take-up factor) and the box compression a BOM needs
/// from its content weight, stack and BCT parameters, and the supplier price of a quality in a
/// quality catalog.
/// </summary>
public class QualityTests
{
    private static Quality DoubleWall()
    {
        // A TakeUpFactor of 1.4 scales each fluting paper, so 100 g becomes 140 g and an SCT of
        // 1.5 becomes 2.1.
        var fluteDefinition = new FluteDefinition { Flute = "BC", TakeUpFactor = 1.4m };
        // The stored Grammage of 999 and Ect of 9.9 differ from the paper sums, so a result equal
        // to the sums shows the papers take precedence.
        return new Quality
        {
            FluteDefinition = fluteDefinition,
            Outerliner = new PaperType { Code = "K150", Grammage = 150, Sct = 3.0m },
            OuterlinerId = 1,
            Flute1 = new PaperType { Code = "F100", Grammage = 100, Sct = 1.5m },
            Flute1Id = 2,
            Innerliner1 = new PaperType { Code = "T120", Grammage = 120, Sct = 2.0m },
            Innerliner1Id = 3,
            Flute2 = new PaperType { Code = "F100", Grammage = 100, Sct = 1.5m },
            Flute2Id = 2,
            Innerliner2 = new PaperType { Code = "T120", Grammage = 120, Sct = 2.0m },
            Innerliner2Id = 3,
            Grammage = 999,
            Ect = 9.9m
        };
    }

    [Fact]
    public void PapersAreVisitedFromTheOuterLinerWithFlutingTakenUp()
    {
        var visited = new List<(string code, bool fluting, decimal grammage)>();
        bool ended = false;
        // The visitor gets each paper with its flute, the grammage used and the SCT. The flute is
        // non-null only for fluting papers, and the end callback runs after the last paper.
        QualityHelper.IterateQualityPapers(DoubleWall(), (paper, flute, grammage, sct) => visited.Add((paper.Code, flute != null, grammage)), () => ended = true);

        Assert.Equal(new[] { "K150", "F100", "T120", "F100", "T120" }, visited.Select(x => x.code));
        Assert.Equal(new[] { false, true, false, true, false }, visited.Select(x => x.fluting));
        // This is the first fluting paper: 100 g times 1.4 is 140.
        Assert.Equal(140m, visited[1].grammage);
        Assert.True(ended);

        var raw = new List<decimal>();
        // The trailing true makes the visit pass raw grammages, so the fluting papers stay at 100.
        // The end callback may be null.
        QualityHelper.IterateQualityPapers(DoubleWall(), (paper, flute, grammage, sct) => raw.Add(grammage), null, true);
        Assert.Equal(new[] { 150m, 100m, 120m, 100m, 120m }, raw);
    }

    [Fact]
    public void GrammageAndEdgeCrushComeFromThePapersElseFromTheStoredValues()
    {
        var quality = DoubleWall();
        // 150 + 140 + 120 + 140 + 120 = 670 g/m2.
        Assert.Equal(150 + 140 + 120 + 140 + 120, QualityHelper.GetGrammage(quality));
        // The fluting SCT is 1.5 × 1.4 = 2.1, so the ECT is the plain sum, 11.2.
        Assert.Equal(3.0m + 2.1m + 2.0m + 2.1m + 2.0m, QualityHelper.GetEct(quality));
        Assert.Equal(5, QualityHelper.GetPapersCount(quality));

        var withoutPapers = new Quality { Grammage = 440, Ect = 7.5m };
        Assert.Equal(440m, QualityHelper.GetGrammage(withoutPapers));
        Assert.Equal(7.5m, QualityHelper.GetEct(withoutPapers));
        // With neither papers nor a stored Ect there is no value, and a quality without papers
        // counts 0 papers.
        Assert.Null(QualityHelper.GetEct(new Quality()));
        Assert.Equal(0, QualityHelper.GetPapersCount(new Quality()));
    }

    [Fact]
    public void RequiredBoxCompressionIsTheWeightAboveTimesTheSafetyMultipliers()
    {
        var bom = new Bom { BomDetail = new BomDetail { ContentWeightKg = 8m, BctStacksPerPallet = 5 } };
        bom.BomDetailBctValues.Add(new BomDetailBctValue { BctCalculationParamValueId = 1, BctCalculationParamValue = new BctCalculationParamValue { Id = 1, Multiplier = 1.5m } });
        bom.BomDetailBctValues.Add(new BomDetailBctValue { BctCalculationParamValueId = 2, BctCalculationParamValue = new BctCalculationParamValue { Id = 2, Multiplier = 2m } });

        // Four boxes of 8 kg stand on the bottom one: 32 kg, times 1.5 and 2.
        Assert.Equal(96m, QualityHelper.GetCalculatedBCTFromParams(null, bom, null));
        // The computed value is also written to the BOM detail.
        Assert.Equal(96m, bom.BomDetail.Bct);

        // Without a stack of at least two the detail is left alone; the prototype's layers stand
        // in for a missing stack.
        var single = new Bom { BomDetail = new BomDetail { ContentWeightKg = 8m, BctStacksPerPallet = 1, Bct = 12m } };
        single.BomDetailBctValues.Add(new BomDetailBctValue { BctCalculationParamValueId = 1, BctCalculationParamValue = new BctCalculationParamValue { Multiplier = 1m } });
        // With a stack of 1 the result is null, and Bct keeps its 12.
        Assert.Null(QualityHelper.GetCalculatedBCTFromParams(null, single, null));
        Assert.Equal(12m, single.BomDetail.Bct);
        single.BomDetail.BctStacksPerPallet = null;
        // Three layers leave two boxes above the bottom one: 2 × 8 kg × 1 = 16.
        Assert.Equal(16m, QualityHelper.GetCalculatedBCTFromParams(null, single, new Prototype { LayersPerPallet = 3 }));
    }

    [Fact]
    public void ASupplierRowWithNoTierAboveTheQuantityOffersItsOwnPrice()
    {
        var sheets = new MeasureUnit { Type = (int)MeasureUnitTypeEnum.Unit };
        var tiered = new QualityCatalogQualityRow { QualityId = 7, Price = 0.60m, MeasureUnit = sheets, QualitySupplier = new QualitySupplier { Id = 1 } };
        // Each tier refers back to its own row.
        tiered.QualityCatalogQualityRowQuantities.Add(new QualityCatalogQualityRowQuantity { QuantityM2 = 5000m, Price = 0.40m, QualityCatalogQualityRow = tiered });
        var flat = new QualityCatalogQualityRow { QualityId = 7, Price = 0.30m, MeasureUnit = sheets, QualitySupplier = new QualitySupplier { Id = 2 } };
        // The second supplier's only tier is 1000, which lies below the 2000 asked for, so no tier
        // is above the quantity.
        flat.QualityCatalogQualityRowQuantities.Add(new QualityCatalogQualityRowQuantity { QuantityM2 = 1000m, Price = 0.50m, QualityCatalogQualityRow = flat });
        var catalog = new QualityCatalog();
        catalog.QualityCatalogQualityRows.Add(tiered);
        catalog.QualityCatalogQualityRows.Add(flat);

        // The method is private and static and is reached by name. If it is renamed, GetMethod
        // returns null and the call throws. The arguments are the catalog, quality 7, 2000 twice,
        // true and null.
        var price = (List<(decimal, QualitySupplier, decimal)>)typeof(CorrugatedSheetQualityCatalogHelper)
            .GetMethod("_getQualityRowsPriceM2", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!
            .Invoke(null, new object?[] { catalog, 7, 2000m, 2000m, true, null })!;

        // 2000 sheets: the first supplier's 5000 tier, the second supplier's own price, which is cheaper.
        Assert.Equal((0.30m, flat.QualitySupplier, 0m), Assert.Single(price));
    }
}
