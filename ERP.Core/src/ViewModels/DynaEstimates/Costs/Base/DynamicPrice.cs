/*
 * Holds one price with an optional dynamic-table record id; BaseCost collects these in its lazily
 * created DynamicPrices list.
 */
namespace ERP.Core.ViewModels.DynaEstimates.Costs.Base
{
    public class DynamicPrice
    {
        public int? DynamicTableRecordId { get; set; }
        public decimal Price { get; set; }
    }
}
