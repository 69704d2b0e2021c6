/*
 * Computes production cost per machine from the estimate's machine parameters, picking the fixed,
 * variable or amortization rate by the requested cost type. Each call consumes one parameter entry
 * of the machine by setting IsPRODProcessed, so repeated calls for one machine walk its entries in
 * list order and wrap around. These flags live on the shared parameters and persist between calls.
 */
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Estimates.Classes.Cost
{
    public static class PROD
    {
        public static List<decimal?> GetAmounts(CatalogHelpers.CostType costType, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem)
        {
            var itemsList = new List<decimal?>();
            foreach (var dynamicEstimateStructureItem in estimateStructureItem.DynamicItems)
            {
                // A null DynamicItemId becomes machine 0. Each item gets one entry, which is null
                // when its machine has no parameters.
                itemsList.Add(GetAmount(dynamicEstimateStructureItem.DynamicItemId ?? 0, costType, estimateResultItem, estimateStructureItem));
            }

            return itemsList;
        }

        public static decimal? GetAmount(int machineId, CatalogHelpers.CostType costType, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem)
        {
            if (!estimateResultItem.Params.MachineParams.Where(x => x.MachineId == machineId && !x.IsPRODProcessed).Any())
            {
                // When every entry of this machine is used up, the flags of this machine are
                // reset. The scan then starts over from the first entry.
                estimateResultItem.Params.MachineParams.Where(x => x.MachineId == machineId).ToList().ForEach(x => x.IsPRODProcessed = false);
            }

            var machineParams = estimateResultItem.Params.MachineParams.Where(x => x.MachineId == machineId && !x.IsPRODProcessed).FirstOrDefault();
            if (machineParams is null)
            {
                // Reached only when the machine has no parameter entries at all, since the reset
                // above otherwise frees one.
                return null;
            }
            machineParams.IsPRODProcessed = true;

            // A cost type other than the three below leaves the rate at 0.
            decimal calculatedCost = default;
            if (costType == CatalogHelpers.CostType.Variable)
            {
                calculatedCost = machineParams.ProductionVariableCost;
            }

            if (costType == CatalogHelpers.CostType.@Fixed)
            {
                calculatedCost = machineParams.ProductionFixCost;
            }

            if (costType == CatalogHelpers.CostType.Amortization)
            {
                calculatedCost = machineParams.ProductionAmortizationCost;
            }

            //essendo il conteggio in funzione dell'M2 non ha senso tasferire il risultato
            if (machineParams.SetupUseM2Catalog)
            {
                // M²-based setups ignore running hours and the assigned percentage.
                return machineParams.UnitQuantity * estimateResultItem.Params.Bom.BomDetail.M2Sheet * calculatedCost;
            }
            //se c'è almeno un prodotto ad imballaggio devo recuperare uno spoglio delle quantità (assegnate) per semila
            var amount = machineParams.RunningHours * calculatedCost;
            // Example: 3 running hours at 50 give 150. With AssignedPercentage 0.4 and a Sequence
            // not past FirstSequenceWithNumberOut this becomes 60.
            if (estimateResultItem.Params.AssignedPercentage < 1)
            {
                if (machineParams.Sequence <= estimateResultItem.Params.FirstSequenceWithNumberOut)
                {
                    amount *= estimateResultItem.Params.AssignedPercentage;
                }
            }
            return amount;
        }
    }
}
