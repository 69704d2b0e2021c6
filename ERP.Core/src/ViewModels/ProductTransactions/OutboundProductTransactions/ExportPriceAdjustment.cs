/*
 * Holds one row of a price adjustment export: the customer, document and row data plus the price,
 * adjustment, commission and final price values. Every member is a settable property except the
 * total commission percentage, which is computed.
 */
using ERP.Database.Views;
using LinqKit;
using System;

namespace ERP.Core.ViewModels.ProductTransactions.OutboundProductTransactions
{
    public class ExportPriceAdjustment : BaseViewItem
    {
        public string CustomerName { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public int Row { get; set; }
        public string ProductCategoryCode { get; set; }
        public decimal StartingPrice { get; set; }
        public decimal AdjustmentPercentage { get; set; }
        public decimal AdjustmentValue { get; set; }
        public decimal CommissionPercentage { get; set; }
        public decimal CommissionAdjustmentPercentage { get; set; }
        /// <summary>
        /// This is the sum of both commission percentages, recomputed on every read; for example, 5
        /// plus 1.5 gives 6.5.
        /// </summary>
        public decimal TotalCommissionPercentage => CommissionAdjustmentPercentage + CommissionPercentage;
        public decimal CommissionValue { get; set; }
        public decimal FinalPrice { get; set; }

    }
}
