/*
 * Models a supplier's quote as a header of ids, date and number that owns a collection of
 * PurchaseQuoteRow. The constructor creates an empty row collection so rows can be added at once.
 * Every scalar setter passes its backing field by reference to SetProperty. Carriage, payment and
 * transport each have both an id and a navigation object, held independently of each other.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A supplier's quote: date, number and terms, with its rows.
    /// </summary>
    public class PurchaseQuote : BaseEntity
    {
        private int? _carriageTypeId;
        private DateTime _date;
        private int? _deadlineId;
        private string _documentNumber;
        private int? _paymentMethodId;
        /// <summary>
        /// A free-text supplier value held apart from SupplierId; changing one leaves the other as
        /// it was, and this class has no Supplier navigation object.
        /// </summary>
        private string _supplier;
        /// <summary>
        /// Non-nullable, unlike the other ids here, so a new quote starts with SupplierId 0 until
        /// one is assigned.
        /// </summary>
        private int _supplierId;
        private int? _transportTypeId;
        private int? _userId;

        public PurchaseQuote()
        {
            // Starts the rows empty rather than null; the public setter on PurchaseQuoteRows can
            // still replace or null the collection later.
            PurchaseQuoteRows = new ObservableCollection<PurchaseQuoteRow>();
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int? DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }

        public int? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public string Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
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

        public virtual ObservableCollection<PurchaseQuoteRow> PurchaseQuoteRows { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual TransportType TransportType { get; set; }
    }
}
