using System.Linq;
using ERP.Domain.Components;
using ERP.Domain.Estimates.Classes;

namespace ERP.Domain.Estimates
{
    public static class EstimateResultItemExtensions
    {
        /// <summary>
        /// The structure lines of an estimate's two last totals: the gross amount (the total before
        /// the last one: before the discounts that lead to it) and the net amount (the last
        /// total). With a single total both are that line; 0 without any.
        /// </summary>
        public static (int GrossAmountStructureItemId, int NetAmountStructureItemId) GetTotalsStructureIds(this EstimateResultItem estimateResultItem)
        {
            var totalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Total");
            var totals = estimateResultItem.EstimateDetails
                .Where(x => x.EstimateStructureItem != null && x.EstimateStructureItem.TypeId == totalTypeId && x.EstimateStructureItem.DynamicItemId == null)
                .Select(x => x.EstimateStructureItem.Id)
                .ToList();
            if (!totals.Any())
            {
                return (0, 0);
            }

            var net = totals.Last();
            var gross = totals.Count > 1 ? totals[totals.Count - 2] : net;
            return (gross, net);
        }
    }
}
