/*
 * Returns two cost entries for the machine of the first dynamic item: the PROD amount, then the
 * AVV amount. First throws when there are no dynamic items, and a null id becomes machine 0.
 */
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using ERP.Domain.Helpers;
using CatalogHelpers = ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Estimates.Classes.Cost
{
    public static class SPECPRODAVV
    {
        public static List<decimal?> GetAmounts(CatalogHelpers.CostType costType, EstimateResultItem estimateResultItem, EstimateStructureItem estimateStructureItem)
        {
            int machineId = estimateStructureItem.DynamicItems.First().DynamicItemId ?? 0;
            var itemsList = new List<decimal?>();
            // PROD runs first and marks one of the machine's parameter entries processed before
            // AVV is called.
            itemsList.Add(PROD.GetAmount(machineId, costType, estimateResultItem, estimateStructureItem));
            itemsList.Add(AVV.GetAmount(machineId, costType, estimateResultItem, estimateStructureItem));
            return itemsList;
        }
    }
}
