/*
 * Checks several shared helpers, each on its own input. These are custom rounding with a zero
 * factor, the JSON component tree, extra data stored as JSON text, a retention line's base and
 * credit, and the BOM minimum-quantity limit when a paper-type condition fails. The last test
 * loads AppSettings, so Dispose clears that cache after every test.
 */
using System.Runtime.CompilerServices;
using ERP.Constants;
using ERP.Core.DatosExtra;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Entities;
using ERP.Entities.DTO.Taxes;
using ERP.Entities.DTO.ThirdParty;

namespace ERP.Core.Tests;

/// <summary>
/// The rounding of amounts, the JSON tree of the masters' components, extra data kept as JSON, a
/// retention line's amount, and the minimum quantity rules of a BOM.
/// </summary>
[Collection(nameof(Databases))]
public class CoreHelpersTests : IDisposable
{
    /// <summary>
    /// Ids registered below as settings: 7 for the "=" relation, 200 for the paper-type condition.
    /// </summary>
    private const int Equal = 7, PaperTypeCondition = 200;

    /// <summary>
    /// Clears settings a test loaded so they do not carry over into later tests of the collection.
    /// </summary>
    public void Dispose() => AppSettings.ClearCache();

    [Theory]
    [InlineData("redondmult")]
    [InlineData("redondmult_mas")]
    [InlineData("redondmult_menos")]
    public void ANegativeAmountKeepsItsSignWhenTheRoundingFactorIsZero(string formula)
    {
        // With a factor of 0 each formula returns the amount unchanged, negative or positive.
        Assert.Equal(-1234.56m, MatheUtility.RoundCustom(-1234.56m, 0, formula));
        Assert.Equal(1234.56m, MatheUtility.RoundCustom(1234.56m, 0, formula));
    }

    [Fact]
    public void TheNumbersAndTextsOfAJsonArrayKeepTheirValues()
    {
        // An array holding a number, a text and an object.
        var tree = Components.TreeNode.CreateTree("{\"sizes\":[300,\"A4\",{\"w\":2}]}");

        // The nested object's node shows "{}" as its value; the number and the text keep theirs.
        Assert.Equal(new[] { "300", "A4", "{}" }, tree.Children[0].Children.Select(x => x.Value));
    }

    [Fact]
    public void AnExtraDataObjectIsAddedToARecordWithNoExtraDataYet()
    {
        // A null existing text starts a new collection holding just this object.
        var text = DatosExtraHelper.AddObjectToCollection(new TerceroFiscales { AgenteRetenedorIca = true }, null);

        Assert.True(DatosExtraHelper.FindObject<TerceroFiscales>(text).AgenteRetenedorIca);
    }

    [Fact]
    public void ARetentionBaseReadsTheThirdPartysRetainOnEverythingFlag()
    {
        // The builder is made without running its constructor; only the line, rate and third party
        // drive the result.
        var line = new ittran();
        var rate = new TaReteSearchDTO { porcentaje = 10m, baseminima = 1000m };

        // 500 is under the minimum base, which a third party that retains on everything ignores.
        ((DocumentBuilderBase)RuntimeHelpers.GetUninitializedObject(typeof(DocumentBuilderBase)))
            .ittran_setVrBase(500m, line, rate, new TerceroSearchDTO { retetodo = true }, false);

        // 500 at 10% credits 50, although 500 is under the minimum base of 1000.
        Assert.Equal(50m, line.vrcredito);
    }

    [Fact]
    public void APaperTypeConditionThatNoPaperMatchesKeepsTheParentLimits()
    {
        // Every condition of the calculation has its own id, so only the paper type one matches the node.
        var conditions = typeof(BomMinimumQuantityCalculationParams).GetProperties().Select((x, i) =>
            ("BomMinimumQuantityConditions:" + x.Name, x.Name == "PaperType" ? PaperTypeCondition : 100 + i));
        // Each property of the calculation becomes condition 100 plus its index, except PaperType,
        // which becomes 200. The relations =, <= and >= get ids 7, 8 and 9.
        AppSettings.Load(conditions.Append(("MachineAdjustmentsRelations:=", Equal))
            .Append(("MachineAdjustmentsRelations:<=", 8)).Append(("MachineAdjustmentsRelations:>=", 9))
            .Select(x => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds." + x.Item1, Key = x.Item1, Value = x.Item2.ToString() }));
        // A minimum node that applies 900 (and 90 per m2) only when the paper type equals K150.
        var node = new BomMinimumQuantity
        {
            Type = BomMinimumQuantityTypes.Minimum, MinimumQuantityConditionId = PaperTypeCondition,
            MinimumQuantityRelationId = Equal, RelationValue = "K150", Value = 900m, ValueM2 = 90m
        };
        // Neither paper is K150, so the node's condition is not met.
        var calculation = new BomMinimumQuantityCalculationParams { PaperType = new List<string> { "T120", "F100" } };

        // The parent limits 500 and 50 go in as the starting quantity and m2 limits.
        var limits = ProductionOrderRowHelper.GetBomOrderQuantityLimit(null!, new List<BomMinimumQuantity> { node }, calculation, 500m, 50m, BomMinimumQuantityTypes.Minimum);

        // The unmatched node leaves them unchanged rather than giving 900 and 90.
        Assert.Equal((500m, 50m), limits);
    }
}
