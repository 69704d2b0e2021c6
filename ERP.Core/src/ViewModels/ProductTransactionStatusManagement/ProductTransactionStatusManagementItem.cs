/*
 * Represents one selectable row of a product transaction status list. Plain settable properties
 * carry the document, holder, state, invoice, payment and deposit data. Selection changes call
 * back to the owner through the Action handed to the constructor.
 */
using ERP.Database.Views;
using System;

namespace ERP.Core.ViewModels.ProductTransactionStatusManagement
{
    public class ProductTransactionStatusManagementItem : BaseViewItem
    {
        private bool _isSelected;
        public override bool IsSelected
        {
            get => _isSelected;
            // Every assignment stores the flag, runs Action and then raises the change
            // notification, even when the value is unchanged. The callback therefore already sees
            // the new value, but it runs before bound views are told.
            set
            {
                _isSelected = value;
                Action.Invoke();
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Resolved from StateResourceKey on each read; setting StateResourceKey raises no change
        /// notification for this property.
        /// </summary>
        public string State => App.Resources.GetByKey(StateResourceKey);

        public int Id { get; set; }
        public string DocumentNumber { get; set; }
        public DateTime DocumentDate { get; set; }
        public DateTime? TransportDateTime { get; set; }
        public int TransactionTypeId { get; set; }
        public string TransactionTypeCode { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string HolderCode { get; set; }
        public string HolderName { get; set; }
        public int? StateId { get; set; }
        public string StateResourceKey { get; set; }
        public DateTime? InvoiceDate { get; set; }
        public DateTime? PaymentDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public string InvoiceNumber { get; set; }
        public string VoucherNumber { get; set; }
        public string PaymentMethodCode { get; set; }
        public string PaymentMethodDescription { get; set; }
        public string DeadlineCode { get; set; }
        public string DeadlineDescription { get; set; }
        public string SeriesDescription { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescr { get; set; }
        public bool IsInvoice { get; set; }

        public Action Action { get; set; }

        public ProductTransactionStatusManagementItem(Action action)
        {
            Action = action;
        }
    }
}
