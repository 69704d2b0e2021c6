/*
 * Models an invoice header. It holds the customer, document date and number, expiration and
 * payment dates, deadline, payment method, an optional currency and deposit, and a state. Its rows
 * live in an ObservableCollection that the constructor creates. Scalar setters store through
 * SetProperty from BaseEntity, while the rows collection is a plain auto property that can be
 * replaced.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// An invoice: customer, date, number, payment method, deadline and currency, with its rows.
    /// </summary>
    public class Invoice : BaseEntity
    {
        private int? _currencyId;
        private int _customerId;
        /// <summary>
        /// DeadlineId and StateId are required ints that default to 0, while PaymentMethodId,
        /// CurrencyId and DepositId are nullable and may stay unset.
        /// </summary>
        private int _deadlineId;
        private int? _depositId;
        /// <summary>
        /// The three dates are non-nullable DateTime values, so a new invoice holds
        /// DateTime.MinValue for each until it is set. An unpaid invoice therefore still has a
        /// PaymentDate value rather than null.
        /// </summary>
        private DateTime _documentDate;
        /// <summary>
        /// DocumentNumber is a string with no format or uniqueness check in this class.
        /// </summary>
        private string _documentNumber;
        private DateTime _expirationDate;
        private DateTime _paymentDate;
        private int? _paymentMethodId;
        private int _stateId;

        public Invoice()
        {
            InvoiceRows = new ObservableCollection<InvoiceRow>();
        }

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public DateTime DocumentDate
        {
            get { return _documentDate; }
            set { SetProperty(ref _documentDate, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public DateTime PaymentDate
        {
            get { return _paymentDate; }
            set { SetProperty(ref _paymentDate, value); }
        }

        public int? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public int StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value); }
        }

        public virtual ObservableCollection<InvoiceRow> InvoiceRows { get; set; }
    }
}
