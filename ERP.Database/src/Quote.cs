/*
 * Models a customer quote as a header with terms, references, discounts and status, owning a
 * collection of QuoteRow. The constructor makes the rows empty, and each scalar setter sends its
 * field by reference to SetProperty. Customer, carriage, payment, transport, VAT and currency have
 * navigation objects held separately from their ids, while deadline, status and series are ids
 * only. Required ints such as DeadlineId, PaymentMethodId and QuoteStatusId start at 0 on a new
 * quote.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A quote to a customer: date, number, revision, status and terms, with its rows.
    /// </summary>
    public class Quote : BaseEntity
    {
        private int? _carriageTypeId;
        private int? _currencyId;
        private int? _customerId;
        /// <summary>
        /// The customer's own reference, with an optional date and row number; the three values are
        /// independent and any one can be set without the others.
        /// </summary>
        private string _customerReference;
        private DateTime? _customerReferenceDate;
        private int? _customerReferenceRow;
        /// <summary>
        /// Date is required and starts at DateTime.MinValue; ExpirationDate is not checked against
        /// it.
        /// </summary>
        private DateTime _date;
        private int _deadlineId;
        /// <summary>
        /// Header discounts start at 0. QuoteRow has its own Discount1 and Discount2, and this
        /// class does not pass its values down to the rows.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        private string _documentNumber;
        /// <summary>
        /// Non-nullable and 0 on a new quote, even when CurrencyId is null.
        /// </summary>
        private decimal _exchangeRateValue;
        /// <summary>
        /// Nullable, so a quote may have no expiration.
        /// </summary>
        private DateTime? _expirationDate;
        private int? _noticeDate;
        private int _paymentMethodId;
        /// <summary>
        /// Status is held by id only; QuoteStatus carries the code, colour and sequence, and no
        /// navigation object links the two here.
        /// </summary>
        private int _quoteStatusId;
        /// <summary>
        /// Starts at 0; nothing in this class increments it.
        /// </summary>
        private int _revisionNumber;
        private int? _seriesId;
        private int? _transportTypeId;
        private int? _userId;
        private int? _vatId;

        public Quote()
        {
            // Rows start empty rather than null.
            QuoteRows = new ObservableCollection<QuoteRow>();
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value); }
        }


        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public string CustomerReference
        {
            get { return _customerReference; }
            set { SetProperty(ref _customerReference, value); }
        }

        public DateTime? CustomerReferenceDate
        {
            get { return _customerReferenceDate; }
            set { SetProperty(ref _customerReferenceDate, value); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public DateTime? ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        /// <summary>
        /// Held as a nullable int, not a DateTime.
        /// </summary>
        public int? NoticeDate
        {
            get { return _noticeDate; }
            set { SetProperty(ref _noticeDate, value); }
        }

        public int PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public int QuoteStatusId
        {
            get { return _quoteStatusId; }
            set { SetProperty(ref _quoteStatusId, value); }
        }

        public int RevisionNumber
        {
            get { return _revisionNumber; }
            set { SetProperty(ref _revisionNumber, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual ObservableCollection<QuoteRow> QuoteRows { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Vat Vat { get; set; }
        public virtual Currency Currency { get; set; }
    }
}
