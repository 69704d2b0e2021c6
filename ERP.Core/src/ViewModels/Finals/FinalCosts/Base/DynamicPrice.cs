/*
 * Pairs a dynamic table record id with the price computed for it.
 */
namespace ERP.Core.ViewModels.Finals.FinalCosts.Base
{
    public class DynamicPrice
    {
        public int DynamicTableRecordId { get; set; }
        public decimal Price { get; set; }
    }
}
