using ERP.Database;
using System;

namespace ERP.Core.ViewModels.UtilityDynaReport.RebatesReport
{
    /// <summary>
    /// One exported rebate line: the customer's turnover over the rebate's validity, the part of
    /// it the rebate applies to, and the rebate that comes of it.
    /// </summary>
    public class RebateExcelItem
    {
        public Customer Customer { get; set; }

        public DateTime EffectiveDate { get; set; }

        public DateTime ExpirationDate { get; set; }

        public decimal TotalAmount { get; set; }

        public decimal TotalQuantity { get; set; }

        public decimal TotalM2Quantity { get; set; }

        public decimal Amount { get; set; }

        public decimal Quantity { get; set; }

        public decimal M2Quantity { get; set; }

        public decimal Percentage { get; set; }

        /// <summary>
        /// The rebate: the percentage of the amount it applies to.
        /// </summary>
        public decimal RebateAmount => Amount * Percentage / 100m;

        /// <summary>
        /// Whether the rebate is in force.
        /// </summary>
        public bool IsActive { get; set; }
    }
}
