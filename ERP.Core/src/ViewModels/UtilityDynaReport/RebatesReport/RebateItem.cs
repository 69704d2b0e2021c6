namespace ERP.Core.ViewModels.UtilityDynaReport.RebatesReport
{
    /// <summary>
    /// One lot of a rebate: the amount, quantity or square metres from which its percentage
    /// applies.
    /// </summary>
    public class RebateItem
    {
        public int Id { get; set; }
        public decimal? Amount { get; set; }
        public decimal? M2Quantity { get; set; }
        public decimal? Quantity { get; set; }
        public decimal Percentage { get; set; }
    }
}
