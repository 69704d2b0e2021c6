/*
 * Holds per-product quantity totals for one purchase order row and production order row, with
 * sent, consumed, wasted, produced and returned as nullable decimals. It derives from BaseViewItem
 * and has no logic.
 */
using ERP.Database.Views;

namespace ERP.Database
{
    public class GetSubContractorPurchaseOrderRowsQuantitiesResult : BaseViewItem
    {
        public int PurchaseOrderRowId { get; set; }

        public int ProductionOrderRowId { get; set; }

        public int ProductTypeId { get; set; }

        public int ProductId { get; set; }

        public string ProductCode { get; set; }

        public decimal? Sent { get; set; }

        public decimal? Consumed { get; set; }

        public decimal? Wasted { get; set; }

        public decimal? Produced { get; set; }

        public decimal? ReturnedNotWorked { get; set; }

        public decimal? Returned { get; set; }

        /// <summary>
        /// Stock is non-nullable here, unlike the nullable Stock on the purchase order row status
        /// type.
        /// </summary>
        public decimal Stock { get; set; }
    }
}
