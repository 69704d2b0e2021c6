/*
 * Models outbound transactions that group corrupted pallets for back-in-stock selection, with a
 * tri-state group checkbox over per-pallet checkboxes. The group constructor links each pallet
 * back to the group and sets each pallet's callback to the group's HasChecked. Checking a pallet
 * therefore notifies the pallet, then the group, then the group's outer callback. Setting the
 * group value pushes it down to every pallet. OutboundStateDescription and OrderFullName are
 * derived for display.
 */
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
namespace ERP.Core.ViewModels.BackInStockManager
{
    public class CorruptedPalletGroup : BaseViewModel
    {
        /// <summary>
        /// True when every pallet is checked, false when none is, null when mixed; for example 2 of
        /// 3 checked gives null. An empty pallet list gives true, because All is true on an empty
        /// sequence.
        /// </summary>
        public bool? IsChecked
        {
            get
            {
                if (this.CorruptedPallets.All(x => x.IsChecked))
                {
                    return true;
                }
                else if (this.CorruptedPallets.All(x => !x.IsChecked))
                {
                    return false;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // A null value, as sent by a three-state checkbox, changes no pallet but still
                // notifies.
                if (value.HasValue)
                {
                    foreach (var corruptedPallet in CorruptedPallets)
                    {
                        // Each pallet assignment fires that pallet's HasChecked and so the group's
                        // HasChecked; with 3 pallets the outer callback runs 4 times, counting the
                        // final call below.
                        corruptedPallet.IsChecked = value.Value;
                    }
                }

                this.HasChecked();
            }
        }

        /// <summary>
        /// Called after every group notification, so the owner can react to any change in
        /// selection.
        /// </summary>
        public Action PerformHasChecked { get; set; }

        public int OutboundProductTransactionRowId { get; set; }
        public string OutboundTransactionTypeCode { get; set; }
        public string OutboundTransactionTypeDescription { get; set; }
        public string OutboundDocumentNumber { get; set; }
        public DateTime OutboundDocumentDate { get; set; }
        public string OutboundHolderCode { get; set; }
        public string OutboundHolderName { get; set; }
        public int? OutboundStateId { get; set; }
        public string OutboundState { get; set; }
        public string OutboundStateDescription
        {
            get
            {
                // OutboundState is used as a resource key, and the description is whatever text
                // that key maps to.
                return App.Resources.GetByKey(this.OutboundState);
            }
        }
        public string OutboundInvoiceNumber { get; set; }
        public DateTime? OutboundInvoiceDate { get; set; }

        public List<CorruptedPallet> CorruptedPallets { get; set; }

        public CorruptedPalletGroup(
            int outboundProductTransactionRowId,
            string outboundTransactionTypeCode,
            string outboundTransactionTypeDescription,
            string outboundDocumentNumber,
            DateTime outboundDocumentDate,
            string outboundHolderCode,
            string outboundHolderName,
            int? outboundStateId,
            string outboundState,
            string outboundInvoiceNumber,
            DateTime? outboundInvoiceDate,
            List<CorruptedPallet> corruptedPallets,
            Action performHasChecked
            ) : base(false)
        {
            this.OutboundProductTransactionRowId = outboundProductTransactionRowId;
            this.OutboundTransactionTypeCode = outboundTransactionTypeCode;
            this.OutboundTransactionTypeDescription = outboundTransactionTypeDescription;
            this.OutboundDocumentNumber = outboundDocumentNumber;
            this.OutboundDocumentDate = outboundDocumentDate;
            this.OutboundHolderCode = outboundHolderCode;
            this.OutboundHolderName = outboundHolderName;
            this.OutboundStateId = outboundStateId;
            this.OutboundState = outboundState;
            this.OutboundInvoiceNumber = outboundInvoiceNumber;
            this.OutboundInvoiceDate = outboundInvoiceDate;
            this.CorruptedPallets = corruptedPallets;
            this.PerformHasChecked = performHasChecked;

            // Overwrites any callback a pallet already had; a pallet should belong to only one
            // group.
            foreach (var corruptedPallet in corruptedPallets)
            {
                corruptedPallet.CorruptedPalletGroup = this;
                corruptedPallet.PerformHasChecked = this.HasChecked;
            }
        }

        /// <summary>
        /// Notifies the IsChecked binding so the tri-state value is read again, then calls the
        /// outer callback when one is set.
        /// </summary>
        public void HasChecked()
        {
            this.NotifyPropertyChanged(nameof(IsChecked));

            if (this.PerformHasChecked != null)
            {
                this.PerformHasChecked();
            }
        }
    }

    public class CorruptedPallet : BaseViewModel
    {
        private bool _isChecked;
        public Action PerformHasChecked { get; set; }
        /// <summary>
        /// The setter notifies and calls back even when the value does not change.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                this.HasChecked();
            }
        }

        public bool CanEdit { get; set; }
        public int Id { get; set; }
        public string Sscc { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription1 { get; set; }
        public decimal Quantity { get; set; }
        public string OrderDocumentNumber { get; set; }
        public int OrderRowNumber { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public string OrderFullName
        {
            get
            {
                // Empty when IsNullOrZero returns true for the production order row id, even if a
                // document number is set.
                if (Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(ProductionOrderRowId))
                {
                    return string.Empty;
                }
                else
                {
                    // The row number is padded to two digits: "D1" with row 5 gives "D1.05", and
                    // row 123 gives "D1.123".
                    return $"{OrderDocumentNumber}.{OrderRowNumber:00}";
                }
            }
        }

        public CorruptedPalletGroup CorruptedPalletGroup { get; set; }

        /// <summary>
        /// CorruptedPalletGroup and PerformHasChecked are not set here; CorruptedPalletGroup's
        /// constructor sets them.
        /// </summary>
        public CorruptedPallet(int id, string sscc, string productCode, string productDescription1, decimal quantity, string orderDocumentNumber, int orderRowNumber, int? productionOrderRowId, bool canEdit) : base(true)
        {
            Id = id;
            Sscc = sscc;
            ProductCode = productCode;
            ProductDescription1 = productDescription1;
            Quantity = quantity;
            OrderDocumentNumber = orderDocumentNumber;
            OrderRowNumber = orderRowNumber;
            ProductionOrderRowId = productionOrderRowId;
            CanEdit = canEdit;
        }

        /// <summary>
        /// Raises the change for this pallet's IsChecked, then calls the group's HasChecked through
        /// the callback when one is set.
        /// </summary>
        public void HasChecked()
        {
            this.NotifyPropertyChanged(nameof(IsChecked));

            if (this.PerformHasChecked != null)
            {
                this.PerformHasChecked();
            }
        }
    }
}
