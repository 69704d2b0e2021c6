using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class InvoicePayment : BaseEntity
    {
        private bool _hasBeenPayed;
        private DateTime _invoiceDate;
        private DateTime _paymentDate;
        private decimal _amount;
        private string _invoiceNumber;

        public bool HasBeenPayed
        {
            get { return _hasBeenPayed; }
            set { SetProperty(ref _hasBeenPayed, value, nameof(HasBeenPayed)); }
        }

        public DateTime InvoiceDate
        {
            get { return _invoiceDate; }
            set { SetProperty(ref _invoiceDate, value, nameof(InvoiceDate)); }
        }

        public DateTime PaymentDate
        {
            get { return _paymentDate; }
            set { SetProperty(ref _paymentDate, value, nameof(PaymentDate)); }
        }

        public decimal Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value, nameof(Amount)); }
        }

        public string InvoiceNumber
        {
            get { return _invoiceNumber; }
            set { SetProperty(ref _invoiceNumber, value, nameof(InvoiceNumber)); }
        }
    }
}
