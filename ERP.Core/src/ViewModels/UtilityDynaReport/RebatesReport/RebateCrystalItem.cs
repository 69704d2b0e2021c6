using System;

namespace ERP.Core.ViewModels.UtilityDynaReport.RebatesReport
{
    /// <summary>
    /// One applied lot of a rebate as the rebates report template reads it.
    /// </summary>
    public class RebateCrystalItem
    {
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public decimal TotalAmount { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal TotalM2Quantity { get; set; }
        public decimal Amount { get; set; }
        public decimal Percentage { get; set; }
        public decimal RebateAmount { get; set; }
    }
}
