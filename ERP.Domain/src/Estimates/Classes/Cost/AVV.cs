using ERP.Database;
using System.Linq;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Estimates.Classes.Cost
{
    /// <summary>
    /// The setup (start-up) cost of a machine step: its setup hours at the step's setup rate of the
    /// cost type. Like PROD, each call takes the next entry of the machine not yet costed.
    /// </summary>
    public static class AVV
    {
        public static decimal? GetAmount(int machineId, CatalogHelpers.CostType costType, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem)
        {
            var machineParams = estimateResultItem.Params.MachineParams;
            if (!machineParams.Any(x => x.MachineId == machineId && !x.IsAVVProcessed))
                machineParams.Where(x => x.MachineId == machineId).ToList().ForEach(x => x.IsAVVProcessed = false);

            var machineParam = machineParams.FirstOrDefault(x => x.MachineId == machineId && !x.IsAVVProcessed);
            if (machineParam is null)
                return null;
            machineParam.IsAVVProcessed = true;

            decimal rate = costType switch
            {
                CatalogHelpers.CostType.Variable => machineParam.SetupVariableCost,
                CatalogHelpers.CostType.Fix => machineParam.SetupFixCost,
                CatalogHelpers.CostType.Amortization => machineParam.SetupAmortizationCost,
                _ => 0
            };
            var amount = machineParam.SetupHours * rate;
            // The setup of a step shared with other products is borne in the same share as its
            // running cost.
            if (estimateResultItem.Params.AssignedPercentage < 1 && machineParam.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                amount *= estimateResultItem.Params.AssignedPercentage;
            return amount;
        }
    }
}
