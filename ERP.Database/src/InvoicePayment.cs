/*
 * Records one invoice payment by invoice number and invoice date rather than by an invoice id. It
 * also holds the amount, the payment date and a paid flag.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A payment of an invoice: amount, invoice and payment dates, and whether it has been paid.
    /// </summary>
    public class InvoicePayment : BaseEntity
    {
        /// <summary>
        /// HasBeenPayed is independent of PaymentDate, which is non-nullable. An unpaid entry still
        /// carries a PaymentDate, DateTime.MinValue if it was never set, so code must check the
        /// flag, not the date.
        /// </summary>
        private bool _hasBeenPayed;
        private DateTime _invoiceDate;
        private DateTime _paymentDate;
        /// <summary>
        /// Amount is a non-nullable decimal with no sign or range check here.
        /// </summary>
        private decimal _amount;
        private string _invoiceNumber;

        public bool HasBeenPayed
        {
            get { return _hasBeenPayed; }
            set { SetProperty(ref _hasBeenPayed, value); }
        }

        public DateTime InvoiceDate
        {
            get { return _invoiceDate; }
            set { SetProperty(ref _invoiceDate, value); }
        }

        public DateTime PaymentDate
        {
            get { return _paymentDate; }
            set { SetProperty(ref _paymentDate, value); }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value); }
        }

        public string InvoiceNumber
        {
            get { return _invoiceNumber; }
            set { SetProperty(ref _invoiceNumber, value); }
        }
    }
}
