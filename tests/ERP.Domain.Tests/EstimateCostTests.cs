/*
 * Works out estimate cost components through the static cost classes PROD, AVV, TRSP and VAT, and
 * builds structure lines with EstimateStructureHelper. Result wraps the machine parameters in an
 * EstimateResultItem whose BOM sheet is 0.5 m2, the area that per-m2 prices use. PROD and AVV keep
 * a turn per machine between calls, so the order of the assertions within a test is part of what
 * they check.
 */
using ERP.Database;
using ERP.Domain.Estimates;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Estimates.Classes.Cost;
using ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Tests;

/// <summary>
/// The estimate's cost components worked out from its parameters: machine production
/// and setup, transport, VAT, the total of the cost lines, and the lines the structure generates
/// per machine.
/// </summary>
public class EstimateCostTests
{
    private static EstimateResultItem Result(decimal assignedPercentage = 1, int firstSequenceWithNumberOut = 0, params EstimateMachineParam[] machines) =>
        new EstimateResultItem
        {
            Params = new EstimateParams
            {
                AssignedPercentage = assignedPercentage,
                FirstSequenceWithNumberOut = firstSequenceWithNumberOut,
                MachineParams = machines.ToList(),
                Bom = new Bom { BomDetail = new BomDetail { M2Sheet = 0.5m } }
            }
        };

    [Fact]
    public void ProductionAndSetupCostPerMachineStepAndCostType()
    {
        var first = new EstimateMachineParam { MachineId = 7, Sequence = 1, RunningHours = 3, ProductionVariableCost = 50, ProductionFixCost = 20, SetupHours = 0.5m, SetupVariableCost = 40 };
        var second = new EstimateMachineParam { MachineId = 7, Sequence = 2, RunningHours = 1, ProductionVariableCost = 30 };
        var result = Result(1, 0, first, second);

        // Repeated machines give their entries in turn, then start over.
        Assert.Equal(150m, PROD.GetAmount(7, CostType.Variable, result, null));
        // The first call took machine 7's first entry, 3 h × 50 = 150. This second call moves to
        // its second entry: 1 h × 30 = 30.
        Assert.Equal(30m, PROD.GetAmount(7, CostType.Variable, result, null));
        // The turn has started over at the first entry: 3 running hours × fixed cost 20 = 60.
        Assert.Equal(60m, PROD.GetAmount(7, CostType.@Fixed, result, null));
        Assert.Null(PROD.GetAmount(8, CostType.Variable, result, null));
        // Setup is setup hours times setup variable cost: 0.5 × 40 = 20.
        Assert.Equal(20m, AVV.GetAmount(7, CostType.Variable, result, null));

        // Costs priced on the m2 catalogue go by units times sheet m2.
        var perM2 = Result(1, 0, new EstimateMachineParam { MachineId = 1, SetupUseM2Catalog = true, UnitQuantity = 1000, ProductionVariableCost = 0.02m });
        // 1000 units × 0.5 m2 × 0.02 = 10, with no running hours set.
        Assert.Equal(10m, PROD.GetAmount(1, CostType.Variable, perM2, null));
    }

    [Fact]
    public void AMachineStartingOverLeavesTheOtherMachinesTurn()
    {
        var once = new EstimateMachineParam { MachineId = 1, Sequence = 1, RunningHours = 3, ProductionVariableCost = 10, SetupHours = 3, SetupVariableCost = 10 };
        var first = new EstimateMachineParam { MachineId = 2, Sequence = 2, RunningHours = 1, ProductionVariableCost = 10, SetupHours = 1, SetupVariableCost = 10 };
        var second = new EstimateMachineParam { MachineId = 2, Sequence = 3, RunningHours = 2, ProductionVariableCost = 10, SetupHours = 2, SetupVariableCost = 10 };
        var result = Result(1, 0, once, first, second);

        // Machine 2, then machine 1 twice (it starts over), then machine 2 takes its second entry.
        Assert.Equal(new decimal?[] { 10, 30, 30, 20 }, new[] { 2, 1, 1, 2 }.Select(id => PROD.GetAmount(id, CostType.Variable, result, null)));
        // AVV gives the same sequence from the setup hours, 1, 3, 3 and 2, each at a cost of 10.
        Assert.Equal(new decimal?[] { 10, 30, 30, 20 }, new[] { 2, 1, 1, 2 }.Select(id => AVV.GetAmount(id, CostType.Variable, result, null)));
    }

    [Fact]
    public void SharedStepsAreChargedInTheProductsShareUpToTheNumberedOutStep()
    {
        var shared = new EstimateMachineParam { MachineId = 1, Sequence = 1, RunningHours = 3, ProductionVariableCost = 50 };
        var own = new EstimateMachineParam { MachineId = 2, Sequence = 2, RunningHours = 3, ProductionVariableCost = 50 };
        var result = Result(0.4m, 1, shared, own);

        // Sequence 1 is not past FirstSequenceWithNumberOut 1, so its 3 × 50 = 150 is charged at
        // the 40% share: 60. Sequence 2 comes after it and is charged in full.
        Assert.Equal(60m, PROD.GetAmount(1, CostType.Variable, result, null));
        Assert.Equal(150m, PROD.GetAmount(2, CostType.Variable, result, null));
    }

    [Fact]
    public void TransportAndVatFollowTheirParameters()
    {
        var result = Result();
        result.Params.TransportCost = 80;
        result.Params.TransportCostPerM2 = 0.1m;
        result.Params.TotalM2 = 500;
        // A set TransportCost is used as it stands, ahead of the per-m2 price.
        Assert.Equal(80m, TRSP.GetAmount(result, null));
        result.Params.TransportCost = null;
        // Without it the per-m2 price applies: 0.1 × 500 m2 = 50.
        Assert.Equal(50m, TRSP.GetAmount(result, null));
        result.Params.ManageAssembled = true;
        // With ManageAssembled set, no transport is charged at all.
        Assert.Null(TRSP.GetAmount(result, null));

        // VAT is the rate's share of the gross: 80 of cost at 20% gives 20.
        var vat = new EstimateResultItem { Params = new EstimateParams { CustomerVatPercentage = 20 } };
        vat.EstimateDetails.Add(new EstimateDetailResultItem { EstimateStructureItem = new EstimateStructureItem { CostId = 1 }, Amount = 80 });
        vat.EstimateDetails.Add(new EstimateDetailResultItem { EstimateStructureItem = new EstimateStructureItem { CostId = 2, Ignore = true }, Amount = 500 });
        vat.EstimateDetails.Add(new EstimateDetailResultItem { EstimateStructureItem = new EstimateStructureItem(), Amount = 1000 });
        // Only the line with a CostId and no Ignore flag counts. The ignored 500 and the line
        // without a CostId are left out.
        Assert.Equal(80m, vat.GetTotalCosts());
        Assert.Equal(20m, VAT.GetAmount(vat, null));
        // Given an amount of 200, VAT is 20% of that amount: 40.
        Assert.Equal(40m, VAT.GetAmount(vat, null, 200));
    }

    [Fact]
    public void GeneratedLinesSitUnderTheirSourceInOrder()
    {
        var source = new EstimateStructureItem { Id = 5, Description = "Production", SequencePath = new EstimateStructureSequencePath(2, 1) };
        var lines = new List<EstimateStructureItem> { source };

        var first = EstimateStructureHelper.AddDynamicStructureItem(0, lines, source, 31, "Corrugator");
        var second = EstimateStructureHelper.AddDynamicStructureItem(1, lines, source, 32, "Die cutter");
        var copy = EstimateStructureHelper.AddStructureItem(0, lines, source, "Production (2)");

        // A dynamic line extends the source's path with its index plus one.
        Assert.Equal("2.1.1", first.Sequence);
        Assert.Equal("2.1.2", second.Sequence);
        Assert.Equal(new[] { first, second }, source.DynamicItems);
        Assert.Equal(5, first.FatherEstimateStructureDetailId);
        Assert.Equal(-10, second.Id);
        // Generated dynamic lines are marked Ignore, which keeps them out of GetTotalCosts as the
        // VAT test shows.
        Assert.True(first.Ignore);
        // AddStructureItem makes a sibling after the source, not a child. It keeps the source's Id
        // as OriginalId and takes none of the source's dynamic lines.
        Assert.Equal("2.2", copy.Sequence);
        Assert.Equal(1000000, copy.Id);
        Assert.Equal(5, copy.OriginalId);
        Assert.Empty(copy.DynamicItems);
        // Paths compare part by part, so a child such as 2.1.2 sorts before the next sibling 2.2.
        Assert.True(EstimateStructureSequencePath.Parse("2.1.2").CompareTo(EstimateStructureSequencePath.Parse("2.2")) < 0);
    }
}
