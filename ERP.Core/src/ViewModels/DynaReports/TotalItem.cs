/*
 * Holds report totals (main and alternative quantities, delivered amounts, unit codes, price
 * decimal count) as a struct, so assignments copy values rather than share them.
 */
namespace ERP.Core.ViewModels.DynaReports
{
    public struct TotalItem
    {
        public decimal MainQuantity { get; set; }
        public decimal AlternativeQuantity { get; set; }
        public decimal DeliveredQuantity { get; set; }
        public decimal AlternativeDeliveredQuantity { get; set; }
        public string UnitCode { get; set; }
        public string AlternativeUnitCode { get; set; }
        public int PriceDecimalsNumber { get; set; }
    }
}
