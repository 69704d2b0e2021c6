/*
 * Represents one product transaction document: its type, numbering, parties, transport, invoicing,
 * seal, SAP references and timestamps, plus navigation properties and child collections. Scalar
 * values live in private fields, and every setter for them passes through BaseEntity's
 * SetProperty. Navigation and collection properties are plain virtual auto-properties, so
 * assigning them does not go through SetProperty. The constructor clears IsDeleted and gives five
 * of the six collections an empty ObservableCollection, leaving ManualPalletTypeDetails null until
 * it is assigned. Nothing in the class keeps an id value and its navigation property in step.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class ProductTransaction : BaseEntity
    {
        public ProductTransaction()
        {
            // The value goes through the overriding property, and so through SetProperty, although
            // the backing field already defaults to false.
            IsDeleted = false;
            // These collections start empty rather than null, so items can be added straight after
            // construction. Replacing one later through its auto-property setter bypasses
            // SetProperty.
            ProductTransactionRows = new ObservableCollection<ProductTransactionRow>();
            PalletMovements = new ObservableCollection<PalletMovement>();
            LinkedProductTransactions = new ObservableCollection<ProductTransaction>();
            ProductTransactionSyncs = new ObservableCollection<ProductTransactionSync>();
            ProductTransactionContainers = new ObservableCollection<ProductTransactionContainer>();
        }

        /// <summary>
        /// Unlike the other collections, the constructor leaves this one null on a new instance, so
        /// code must assign a collection before adding details. Replacing it does go through
        /// SetProperty, which the other collection setters do not.
        /// </summary>
        private ObservableCollection<ManualPalletTypeDetail> _manualPalletTypeDetails;
        public ObservableCollection<ManualPalletTypeDetail> ManualPalletTypeDetails { get { return _manualPalletTypeDetails; } set { SetProperty(ref _manualPalletTypeDetails, value); } }
        private int _id;
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }
        /// <summary>
        /// TransactionTypeId and DepositId are non-nullable and read 0 until assigned. Most other
        /// references in this class are nullable ints that stay null when unset.
        /// </summary>
        private int _transactionTypeId;
        public int TransactionTypeId { get { return _transactionTypeId; } set { SetProperty(ref _transactionTypeId, value); } }
        private int? _seriesId;
        public int? SeriesId{ get { return _seriesId; } set { SetProperty(ref _seriesId, value); } }
        /// <summary>
        /// DocumentNumber and ExternalDocumentNumber are free strings, with no format or uniqueness
        /// check in this class.
        /// </summary>
        private string _documentNumber;
        public string DocumentNumber { get { return _documentNumber; } set { SetProperty(ref _documentNumber, value); } }
        private string _externalDocumentNumber;
        public string ExternalDocumentNumber { get { return _externalDocumentNumber; } set { SetProperty(ref _externalDocumentNumber, value); } }
        /// <summary>
        /// Nothing in this class builds DocumentNumber from this counter id, Prefix or SeriesId, so
        /// each of these values is stored only as assigned.
        /// </summary>
        private int? _documentNumberCounterId;
        public int? DocumentNumberCounterId { get { return _documentNumberCounterId; } set { SetProperty(ref _documentNumberCounterId, value); } }
        private DateTime _documentDate;
        public DateTime DocumentDate { get { return _documentDate; } set { SetProperty(ref _documentDate, value); } }
        private int _depositId;
        public int DepositId { get { return _depositId; } set { SetProperty(ref _depositId, value); } }
        private int? _machineId;
        public int? MachineId { get { return _machineId; } set { SetProperty(ref _machineId, value); } }
        private int? _supplierId;
        public int? SupplierId { get { return _supplierId; } set { SetProperty(ref _supplierId, value); } }
        private int? _plantId;
        public int? PlantId { get { return _plantId; } set { SetProperty(ref _plantId, value); } }
        /// <summary>
        /// CustomerId and InvoiceCustomerId are independent values. Both navigate to Customer, so
        /// one customer can fill both roles, or two different customers can.
        /// </summary>
        private int? _customerId;
        public int? CustomerId { get { return _customerId; } set { SetProperty(ref _customerId, value); } }
        private int? _destinationId;
        public int? DestinationId { get { return _destinationId; } set { SetProperty(ref _destinationId, value); } }
        private int? _invoiceCustomerId;
        public int? InvoiceCustomerId { get { return _invoiceCustomerId; } set { SetProperty(ref _invoiceCustomerId, value); } }
        private int? _paymentMethodId;
        public int? PaymentMethodId { get { return _paymentMethodId; } set { SetProperty(ref _paymentMethodId, value); } }
        private int? _carriageTypeId;
        public int? CarriageTypeId { get { return _carriageTypeId; } set { SetProperty(ref _carriageTypeId, value); } }
        private int? _transportTypeId;
        public int? TransportTypeId { get { return _transportTypeId; } set { SetProperty(ref _transportTypeId, value); } }
        private DateTime? _transportDateTime;
        public DateTime? TransportDateTime { get { return _transportDateTime; } set { SetProperty(ref _transportDateTime, value); } }
        /// <summary>
        /// Two independent nullable discounts with no range check. How they combine is not decided
        /// in this class.
        /// </summary>
        private decimal? _discount1;
        public decimal? Discount1 { get { return _discount1; } set { SetProperty(ref _discount1, value); } }
        private decimal? _discount2;
        public decimal? Discount2 { get { return _discount2; } set { SetProperty(ref _discount2, value); } }
        private int? _carrierId;
        public int? CarrierId { get { return _carrierId; } set { SetProperty(ref _carrierId, value); } }
        private int? _subCarrierId;
        public int? SubCarrierId { get { return _subCarrierId; } set { SetProperty(ref _subCarrierId, value); } }
        private string _invoiceNumber;
        public string InvoiceNumber { get { return _invoiceNumber; } set { SetProperty(ref _invoiceNumber, value); } }
        private DateTime? _invoiceDate;
        public DateTime? InvoiceDate { get { return _invoiceDate; } set { SetProperty(ref _invoiceDate, value); } }
        private int? _currencyId;
        public int? CurrencyId{ get { return _currencyId; } set { SetProperty(ref _currencyId, value); } }
        /// <summary>
        /// Stored next to CurrencyId with no link between them, so a set currency with a null rate
        /// is accepted, and so is the reverse.
        /// </summary>
        private decimal? _exchangeRateValue;
        public decimal? ExchangeRateValue { get { return _exchangeRateValue; } set { SetProperty(ref _exchangeRateValue, value); } }
        private string _licensePlate;
        public string LicensePlate { get { return _licensePlate; } set { SetProperty(ref _licensePlate, value); } }
        private string _trailerLicensePlate;
        public string TrailerLicensePlate { get { return _trailerLicensePlate; } set { SetProperty(ref _trailerLicensePlate, value); } }
        /// <summary>
        /// StateId is a nullable reference with its own navigation, StateIdComboBoxItem. It is
        /// separate from the int State below, and changing one leaves the other unchanged.
        /// </summary>
        private int? _stateId;
        public int? StateId { get { return _stateId; } set { SetProperty(ref _stateId, value); } }
        private int _state;
        /// <summary>State of the document in the SAP document flow (see <see cref="sysdocState"/>); 0 by default.</summary>
        public int State { get { return _state; } set { SetProperty(ref _state, value); } }
        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }
        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }
        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }
        /// <summary>
        /// IssueDate and IssueDateTime are two separate nullable values, and setting one leaves the
        /// other unchanged.
        /// </summary>
        private DateTime? _issueDate;
        public DateTime? IssueDate { get { return _issueDate; } set { SetProperty(ref _issueDate, value); } }
        private DateTime? _issueDateTime;
        public DateTime? IssueDateTime { get { return _issueDateTime; } set { SetProperty(ref _issueDateTime, value); } }
        private int? _deadlineId;
        public int? DeadlineId { get { return _deadlineId; } set { SetProperty(ref _deadlineId, value); } }
        private int? _salesAgentId;
        public int? SalesAgentId { get { return _salesAgentId; } set { SetProperty(ref _salesAgentId, value); } }
        /// <summary>
        /// Second sales agent reference, navigating to SalesAgent2. It is independent of
        /// SalesAgentId, and the same agent id may appear in both.
        /// </summary>
        private int? _salesAgent2Id;
        public int? SalesAgent2Id { get { return _salesAgent2Id; } set { SetProperty(ref _salesAgent2Id, value); } }
        /// <summary>
        /// As a nullable int it stores only whole numbers, so a fractional weight has to be rounded
        /// or truncated before assignment.
        /// </summary>
        private int? _weight;
        public int? Weight { get { return _weight; } set { SetProperty(ref _weight, value); } }
        /// <summary>
        /// A second deposit reference beside DepositId, navigating to HolderDeposit. It is nullable
        /// while DepositId is not.
        /// </summary>
        private int? _holderDepositId;
        public int? HolderDepositId { get { return _holderDepositId; } set { SetProperty(ref _holderDepositId, value); } }
        private string _voucherNumber;
        public string VoucherNumber { get { return _voucherNumber; } set { SetProperty(ref _voucherNumber, value); } }
        private int? _tripId;
        public int? TripId { get { return _tripId; } set { SetProperty(ref _tripId, value); } }
        private DateTime? _paymentDate;
        public DateTime? PaymentDate { get { return _paymentDate; } set { SetProperty(ref _paymentDate, value); } }
        private int? _appearanceId;
        public int? AppearanceId { get { return _appearanceId; } set { SetProperty(ref _appearanceId, value); } }
        /// <summary>
        /// Reference to another ProductTransaction, navigating to LinkedProductTransaction. The
        /// separate LinkedProductTransactions collection starts empty and is not filled from this
        /// id here.
        /// </summary>
        private int? _linkedProductTransactionId;
        public int? LinkedProductTransactionId { get { return _linkedProductTransactionId; } set { SetProperty(ref _linkedProductTransactionId, value); } }
        private int? _userId;
        public int? UserId { get { return _userId; } set { SetProperty(ref _userId, value); } }
        private int? _driverId;
        public int? DriverId { get { return _driverId; } set { SetProperty(ref _driverId, value); } }
        private DateTime? _customerIssueDate;
        public DateTime? CustomerIssueDate { get { return _customerIssueDate; } set { SetProperty(ref _customerIssueDate, value); } }
        private DateTime? _expectedDeliveryDateTime;
        public DateTime? ExpectedDeliveryDateTime { get { return _expectedDeliveryDateTime; } set { SetProperty(ref _expectedDeliveryDateTime, value); } }
        /// <summary>
        /// A supplier reference separate from SupplierId, navigating to AuthorSupplier. Both may
        /// point to the same supplier.
        /// </summary>
        private int? _authorSupplierId;
        public int? AuthorSupplierId { get { return _authorSupplierId; } set { SetProperty(ref _authorSupplierId, value); } }
        private int? _garbageCollectionId;
        public int? GarbageCollectionId { get { return _garbageCollectionId; } set { SetProperty(ref _garbageCollectionId, value); } }
        private string _sealIdentifier;
        public string SealIdentifier { get { return _sealIdentifier; } set { SetProperty(ref _sealIdentifier, value); } }
        /// <summary>
        /// Seal application and break times are independent nullable values, and no order between
        /// them is checked here.
        /// </summary>
        private DateTime? _sealApplicationDateTime;
        public DateTime? SealApplicationDateTime { get { return _sealApplicationDateTime; } set { SetProperty(ref _sealApplicationDateTime, value); } }
        private DateTime? _sealBreakDateTime;
        public DateTime? SealBreakDateTime { get { return _sealBreakDateTime; } set { SetProperty(ref _sealBreakDateTime, value); } }
        /// <summary>
        /// These backing fields are declared together, but their properties appear further down,
        /// after Prefix and the first group of navigation properties.
        /// </summary>
        private string _prefix;
        private int? _productId;
        private string _sapDocumentText;
        private bool _shouldUpdateOnlyAccounting;
        private string _sapCanceledDocumentNumber;
        private string _sapDocumentNumber;
        private string _sapOutboundDocumentNumber;
        public string Prefix { get { return _prefix; } set { SetProperty(ref _prefix, value); } }

	    /// <summary>
	    /// The navigation properties are virtual auto-properties, and nothing in this class fills
	    /// them from the matching id fields.
	    /// </summary>
	    public virtual ObservableCollection<ProductTransactionRow> ProductTransactionRows { get; set; }
	    public virtual TransactionType TransactionType { get; set; }	
	    public virtual Deposit Deposit { get; set; }
	    public virtual PaymentMethod PaymentMethod { get; set; }
	    public virtual ComboBoxItem StateIdComboBoxItem { get; set; }
	    public virtual Carrier Carrier { get; set; }
	    public virtual Carrier SubCarrier { get; set; }	
	    public virtual Currency Currency { get; set; }
        /// <summary>
        /// The setters in this group pass the property name explicitly as a third SetProperty
        /// argument, whereas the earlier setters pass only the field and the value.
        /// </summary>
        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        /// <summary>
        /// SapDocumentText and the three SAP number strings below start null and are stored only as
        /// assigned.
        /// </summary>
        public string SapDocumentText
        {
            get { return _sapDocumentText; }
            set { SetProperty(ref _sapDocumentText, value, nameof(SapDocumentText)); }
        }

        /// <summary>
        /// Defaults to false, because the constructor never sets it.
        /// </summary>
        public bool ShouldUpdateOnlyAccounting
        {
            get { return _shouldUpdateOnlyAccounting; }
            set { SetProperty(ref _shouldUpdateOnlyAccounting, value, nameof(ShouldUpdateOnlyAccounting)); }
        }

        public string SapCanceledDocumentNumber
        {
            get { return _sapCanceledDocumentNumber; }
            set { SetProperty(ref _sapCanceledDocumentNumber, value, nameof(SapCanceledDocumentNumber)); }
        }

        public string SapDocumentNumber
        {
            get { return _sapDocumentNumber; }
            set { SetProperty(ref _sapDocumentNumber, value, nameof(SapDocumentNumber)); }
        }

        public string SapOutboundDocumentNumber
        {
            get { return _sapOutboundDocumentNumber; }
            set { SetProperty(ref _sapOutboundDocumentNumber, value, nameof(SapOutboundDocumentNumber)); }
        }

        public virtual Counter Counter { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual Customer Customer { get; set; }
        public virtual Customer InvoiceCustomer { get; set; }
        public virtual Plant Plant { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual Deadline Deadline { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual Deposit HolderDeposit { get; set; }
        /// <summary>
        /// Initialised empty by the constructor, like the other collections here except
        /// ManualPalletTypeDetails.
        /// </summary>
        public virtual ObservableCollection<PalletMovement> PalletMovements { get; set; }
        public virtual Trip Trip { get; set; }
        public virtual Appearance Appearance { get; set; }
        /// <summary>
        /// Starts empty. Adding a transaction here does not set that transaction's
        /// LinkedProductTransactionId.
        /// </summary>
        public virtual ObservableCollection<ProductTransaction> LinkedProductTransactions{ get; set; }
        public virtual ProductTransaction LinkedProductTransaction { get; set; }
        public virtual Driver Driver { get; set; }
        public virtual SalesAgent SalesAgent2 { get; set; }
        public virtual ObservableCollection<ProductTransactionSync> ProductTransactionSyncs { get; set; }
        public virtual Supplier AuthorSupplier { get; set; }
        /// <summary>
        /// Initialised empty by the constructor. Replacing it through this setter bypasses
        /// SetProperty.
        /// </summary>
        public virtual ObservableCollection<ProductTransactionContainer> ProductTransactionContainers { get; set; }
        public virtual GarbageCollection GarbageCollection { get; set; }
        /// <summary>
        /// Navigation for SeriesId. As with the other navigations, assigning it does not update
        /// SeriesId.
        /// </summary>
        public virtual Series Series { get; set; }

    }
}
