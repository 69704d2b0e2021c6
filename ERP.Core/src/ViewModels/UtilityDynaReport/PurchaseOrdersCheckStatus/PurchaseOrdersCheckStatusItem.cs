/*
 * Holds one open purchase order row for the check-status report, together with the inbound
 * transaction rows received against it. From them it derives the received quantity, a closing
 * percentage, a four-step progress level and display strings. The received quantity is summed on
 * first read and cached; assigning a new inbound list clears that cache and raises change
 * notifications.
 */
namespace ERP.Core.ViewModels.UtilityDynaReport.PurchaseOrdersCheckStatus
{
    using ERP.Database.Views;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class PurchaseOrdersCheckStatusItem : BaseViewItem
    {
        private List<InboundProductTransactionRowItem> _inboundProductTransactionRowItems;

        /// <summary>
        /// Cached sum of the inbound quantities. It is null until first computed, and it stays null
        /// when there are no inbound rows.
        /// </summary>
        private decimal? _inbounQuantity;

        public int PurchaseOrderRowId { get; set; }
        public string DocumentNumber { get; set; }
        public string RowNumber { get; set; }
        public int StateId { get; set; }
        public DateTime DocumentDate { get; set; }
        public string SupplierFullName { get; set; }
        public string ProductCode { get; set; }
        public string ProductDesc1 { get; set; }
        public string ProductDesc2 { get; set; }
        public string ProductDesc3 { get; set; }
        public decimal MainQuantity { get; set; }

        public List<InboundProductTransactionRowItem> InboundProductTransactionRowItems
        {
            get { return _inboundProductTransactionRowItems; }
            set
            {
                _inboundProductTransactionRowItems = value;
                // Clearing the cache makes the next read of InbounQuantity sum the new list.
                _inbounQuantity = null;
                NotifyPropertyChanged(nameof(InboundProductTransactionRowItems));
                NotifyPropertyChanged(nameof(ClosingPerc));
            }
        }

        public string PurchaseOrderFullName => $"{DocumentNumber}.{RowNumber}";

        public decimal? InbounQuantity
        {
            get
            {
                // The sum is computed only for a non-null, non-empty list. Inbound rows of 40 and
                // 60 give 100. A null or empty list leaves the cache null, so each read checks
                // again.
                if (_inbounQuantity == null && (InboundProductTransactionRowItems?.Any()).GetValueOrDefault())
                {
                    _inbounQuantity = InboundProductTransactionRowItems.Sum(x => x.MainQuantity);
                }
                return _inbounQuantity;
            }
        }

        public decimal ClosingPerc
        {
            get
            {
                // Gives received quantity as a percentage of ordered quantity: 150 received of 200
                // ordered is 75. A zero ordered quantity returns 0 instead of dividing, and no
                // inbound rows count as 0 received.
                decimal closingPerc = MainQuantity != default ? (InbounQuantity ?? default) / MainQuantity * 100 : default;
                return closingPerc;
            }
            set
            {

            }
        }

        public int ProgressLevel
        {
            get
            {
                // Math.Round on a decimal rounds halves to even by default, so 24.5 becomes 24
                // (level 0) and 25.5 becomes 26 (level 1). Anything above 75, including
                // over-receipts past 100, is level 3.
                decimal roundedClosingPerc = Math.Round(ClosingPerc, 0);
                if (roundedClosingPerc <= 25)
                {
                    return 0;
                }
                else if (roundedClosingPerc <= 50)
                {
                    return 1;
                }
                else if (roundedClosingPerc <= 75)
                {
                    return 2;
                }
                else
                {
                    return 3;
                }
            }
        }

        /// <summary>
        /// In a custom format string, "/" is replaced by the current culture's date separator.
        /// </summary>
        public string DocumentDateString => DocumentDate.ToString("dd/MM/yyyy");

        /// <summary>
        /// A missing received quantity is shown as zero.
        /// </summary>
        public string InbounQuantityString => (InbounQuantity ?? default).ToString("N2");

        public string MainQuantityString => MainQuantity.ToString("N2");

        public string ClosingPercString => ClosingPerc.ToString("N2");
    }
}
