/*
 * Holds one checkable row of a credit note request list: the document, holder, product, quantities
 * and credit note reason of a return row. All values are copied in by the constructor, and only
 * IsChecked raises a change notification, so it is the one property whose UI binding updates after
 * construction.
 */
using System;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels.CreditNoteRequests
{
	public class CreditNoteRequestItem : BaseViewModel
    {
        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // The property name is passed as a literal, so it must be changed if IsChecked is
                // renamed.
                NotifyPropertyChanged("IsChecked");
            }
        }

        public int Id { get; set; }

        public int ReturnRowId { get; set; }

        public string TransactionTypeCode { get; set; }

        public string TransactionTypeDescription { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        public string HolderCode { get; set; }

        public string HolderName { get; set; }

        public string ProductCode { get; set; }

        public string ProductDescription1 { get; set; }

        public string MainMeasureUnitCode { get; set; }

        /// <summary>
        /// MainQuantity and ValuePerUnit go with MainMeasureUnitCode, while the Invoice values
        /// below form a separate set under InvoiceMeasureUnitCode.
        /// </summary>
        public decimal MainQuantity { get; set; }

        public decimal ValuePerUnit { get; set; }

        public string InvoiceMeasureUnitCode { get; set; }

        public decimal InvoiceQuantity { get; set; }

        public decimal InvoiceValuePerUnit { get; set; }

        public int UserId { get; set; }

        public string CreditNoteReasonCode { get; set; }

        public string CreditNoteReasonDescription { get; set; }


        /// <summary>
        /// Takes all nineteen values in declaration order and assigns each one to its property;
        /// base(false) is passed to the base view model. Because the plain properties raise no
        /// notifications, later changes to them do not reach bound views.
        /// </summary>
        public CreditNoteRequestItem(int id, int returnRowId, string transactionTypeCode, string transactionTypeDescription, string documentNumber, DateTime documentDate, string holderCode, string holderName, string productCode, string productDescription1, string mainMeasureUnitCode, decimal mainQuantity, decimal valuePerUnit, string invoiceMeasureUnitCode, decimal invoiceQuantity, decimal invoiceValuePerUnit, int userId, string creditNoteReasonCode, string creditNoteReasonDescription) : base(false)
        {
            Id = id;
            ReturnRowId = returnRowId;
            TransactionTypeCode = transactionTypeCode;
            TransactionTypeDescription = transactionTypeDescription;
            DocumentNumber = documentNumber;
            DocumentDate = documentDate;
            HolderCode = holderCode;
            HolderName = holderName;
            ProductCode = productCode;
            ProductDescription1 = productDescription1;
            MainMeasureUnitCode = mainMeasureUnitCode;
            MainQuantity = mainQuantity;
            ValuePerUnit = valuePerUnit;
            InvoiceMeasureUnitCode = invoiceMeasureUnitCode;
            InvoiceQuantity = invoiceQuantity;
            InvoiceValuePerUnit = invoiceValuePerUnit;
            UserId = userId;
            CreditNoteReasonCode = creditNoteReasonCode;
            CreditNoteReasonDescription = creditNoteReasonDescription;
        }
    }
}
