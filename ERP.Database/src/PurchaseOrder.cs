/*
 * Holds a purchase order header: supplier, currency and exchange rate, payment, deadline, carriage
 * and transport terms, document numbering, status and reason, together with its rows. Required
 * references are plain ints that read as zero until assigned, while optional ones are nullable
 * ints. The rows are kept in PurchaseOrderRows, and each row points back through its own
 * PurchaseOrderId. Only some keys have a matching navigation property; PlantId, DestinationId,
 * StateId, TripId, UserId, StatusId and PurchaseOrderStatusId are held as bare ids. Every scalar
 * setter passes its backing field to the inherited SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A purchase order: supplier, dates, number, terms, status and reason, with its rows.
    /// </summary>
    public class PurchaseOrder : BaseEntity
    {
        /// <summary>
        /// Nullable keys mark optional links: a null carriage type, counter, deadline, destination,
        /// plant, series, transport type, user or status simply leaves that link empty.
        /// </summary>
        private int? _carriageTypeId;
        private int? _counterId;
        private int _currencyId;
        private int? _deadlineId;
        /// <summary>
        /// Non-nullable, so a new order holds deposit 0 until one is set; Deposit is the navigation
        /// object for this key.
        /// </summary>
        private int _depositId;
        private int? _destinationId;
        /// <summary>
        /// Order-level discounts that both default to zero and are kept apart from the per-row
        /// Discount1 and Discount2 on PurchaseOrderRow.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        /// <summary>
        /// Required date that starts at DateTime.MinValue, unlike PurchaseOrderDate and
        /// PurchaseRequestReferenceDate, which are nullable and start as null.
        /// </summary>
        private DateTime _documentDate;
        /// <summary>
        /// The number is stored as text next to DocumentNumberCounterId; CounterId, the key behind
        /// the Counter navigation object, is a separate nullable field.
        /// </summary>
        private string _documentNumber;
        private int _documentNumberCounterId;
        /// <summary>
        /// Nullable here, while PurchaseCatalog stores its rate as a plain decimal, so an order can
        /// carry no rate at all.
        /// </summary>
        private decimal? _exchangeRateValue;
        /// <summary>
        /// Plain flag with no logic in this class; it is false on a new order.
        /// </summary>
        private bool _isSorted;
        private int _paymentMethodId;
        private int? _plantId;
        /// <summary>
        /// Header price, a plain decimal that starts at zero; it is stored as given and not summed
        /// from the rows in this class.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// Required key behind the PurchaseOrderReason navigation object, through which the
        /// reason's flags and allowed transaction types can be reached.
        /// </summary>
        private int _purchaseOrderReasonId;
        /// <summary>
        /// PurchaseOrderStatusId (required), StatusId (nullable) and StateId (required) are three
        /// independent fields, and none of them is derived from another in this class.
        /// </summary>
        private int _purchaseOrderStatusId;
        /// <summary>
        /// The request reference text and its optional date are stored on the header; each row has
        /// its own PurchaseReference and PurchaseReferenceDate.
        /// </summary>
        private string _purchaseRequestReference;
        private DateTime? _purchaseRequestReferenceDate;
        private int? _seriesId;
        private int _stateId;
        private int _supplierId;
        private int? _transportTypeId;
        /// <summary>
        /// Required int with no navigation property, so it reads as 0 until set.
        /// </summary>
        private int _tripId;
        private int? _userId;
        private DateTime? _purchaseOrderDate;
        private int? _statusId;
        private string _customerOrderNumber;

        /// <summary>
        /// Starts the row collection empty so rows can be added right after construction; the
        /// public setter still allows the collection to be replaced.
        /// </summary>
        public PurchaseOrder()
        {
            PurchaseOrderRows = new ObservableCollection<PurchaseOrderRow>();
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value); }
        }

        public int? CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value); }
        }

        public int CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
        }

        public int? DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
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

        public int DocumentNumberCounterId
        {
            get { return _documentNumberCounterId; }
            set { SetProperty(ref _documentNumberCounterId, value); }
        }

        public decimal? ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public bool IsSorted
        {
            get { return _isSorted; }
            set { SetProperty(ref _isSorted, value); }
        }

        public int PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public int PurchaseOrderReasonId
        {
            get { return _purchaseOrderReasonId; }
            set { SetProperty(ref _purchaseOrderReasonId, value); }
        }

        public int PurchaseOrderStatusId
        {
            get { return _purchaseOrderStatusId; }
            set { SetProperty(ref _purchaseOrderStatusId, value); }
        }

        public string PurchaseRequestReference
        {
            get { return _purchaseRequestReference; }
            set { SetProperty(ref _purchaseRequestReference, value); }
        }

        public DateTime? PurchaseRequestReferenceDate
        {
            get { return _purchaseRequestReferenceDate; }
            set { SetProperty(ref _purchaseRequestReferenceDate, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public int StateId
        {
            get { return _stateId; }
            set { SetProperty(ref _stateId, value); }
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

        public int TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public DateTime? PurchaseOrderDate
        {
            get { return _purchaseOrderDate; }
            set { SetProperty(ref _purchaseOrderDate, value); }
        }

        public int? StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        public string CustomerOrderNumber
        {
            get { return _customerOrderNumber; }
            set { SetProperty(ref _customerOrderNumber, value); }
        }

        public virtual Counter Counter { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual PurchaseOrderReason PurchaseOrderReason { get; set; }
        public virtual Supplier Supplier { get; set; }
        /// <summary>
        /// Rows of this order; each row's PurchaseOrderId and PurchaseOrder navigation link back to
        /// the header.
        /// </summary>
        public virtual ObservableCollection<PurchaseOrderRow> PurchaseOrderRows { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual Deadline Deadline { get; set; }
        public virtual Deposit Deposit { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual Series Series { get; set; }
        public virtual TransportType TransportType { get; set; }
    }
}
