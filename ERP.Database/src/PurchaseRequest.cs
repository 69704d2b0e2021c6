/*
 * Holds one purchase request as private backing fields, each exposed through a property whose
 * setter passes the new value to SetProperty, inherited from BaseEntity. Most links to other
 * records appear twice: once as an id further up and once as a virtual object property of the
 * matching type near the end, and nothing in this class keeps the two in step. Nullable ids mark
 * links a request may lack. ProductId, MainMeasureUnitId, InvoiceMeasureUnitId, StatusId and
 * ApplicantUserId are plain ints that hold zero until assigned. Id, IsDeleted, CreatedAt and
 * UpdatedAt override members of BaseEntity.
 */
using System;

namespace ERP.Database
{
    public class PurchaseRequest : BaseEntity
    {
        /// <summary>
        /// Sets the deletion flag through its overridden setter, so a new request starts as not
        /// deleted. Every other field keeps its type default: zero for ints and decimals, null for
        /// nullable fields and strings, and DateTime.MinValue for the non-nullable dates.
        /// </summary>
        public PurchaseRequest()
        {
            IsDeleted = false;
        }

        private int _id;
        /// <summary>
        /// The override stores the key in this class's own field and routes writes through
        /// SetProperty, like every other scalar here.
        /// </summary>
        public override int Id
        {
            get { return this._id; }
            set { SetProperty(ref this._id, value); }
        }

        /// <summary>
        /// Nullable, so a request can exist without a production order row; it pairs with the
        /// ProductionOrderRow object property at the end.
        /// </summary>
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get { return this._productionOrderRowId; }
            set { SetProperty(ref this._productionOrderRowId, value); }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get { return this._supplierId; }
            set { SetProperty(ref this._supplierId, value); }
        }

        private int? _machineId;
        public int? MachineId
        {
            get { return this._machineId; }
            set { SetProperty(ref this._machineId, value); }
        }

        private DateTime? _deliveryDate;
        public DateTime? DeliveryDate
        {
            get { return this._deliveryDate; }
            set { SetProperty(ref this._deliveryDate, value); }
        }

        private int? _paymentMethodId;
        public int? PaymentMethodId
        {
            get { return this._paymentMethodId; }
            set { SetProperty(ref this._paymentMethodId, value); }
        }

        private int? _carriageTypeId;
        public int? CarriageTypeId
        {
            get { return this._carriageTypeId; }
            set { SetProperty(ref this._carriageTypeId, value); }
        }

        private int? _transportTypeId;
        public int? TransportTypeId
        {
            get { return this._transportTypeId; }
            set { SetProperty(ref this._transportTypeId, value); }
        }

        /// <summary>
        /// CurrencyId and ExchangeRateValue are separate nullable fields, so a currency can be set
        /// without a rate, or a rate without a currency. Neither is derived from the other here.
        /// </summary>
        private int? _currencyId;
        public int? CurrencyId
        {
            get { return this._currencyId; }
            set { SetProperty(ref this._currencyId, value); }
        }

        private decimal? _exchangeRateValue;
        public decimal? ExchangeRateValue
        {
            get { return this._exchangeRateValue; }
            set { SetProperty(ref this._exchangeRateValue, value); }
        }

        private int? _deadlineId;
        public int? DeadlineId
        {
            get { return this._deadlineId; }
            set { SetProperty(ref this._deadlineId, value); }
        }

        /// <summary>
        /// Non-nullable, so an unassigned product reads as zero rather than null; it pairs with the
        /// Product object property.
        /// </summary>
        private int _productId;
        public int ProductId
        {
            get { return this._productId; }
            set { SetProperty(ref this._productId, value); }
        }

        /// <summary>
        /// The main quantity and the invoice quantity each carry their own measure unit id. No
        /// conversion between them happens in this class, so changing one leaves the other as it
        /// was.
        /// </summary>
        private decimal _mainQuantity;
        public decimal MainQuantity
        {
            get { return this._mainQuantity; }
            set { SetProperty(ref this._mainQuantity, value); }
        }

        private int _mainMeasureUnitId;
        public int MainMeasureUnitId
        {
            get { return this._mainMeasureUnitId; }
            set { SetProperty(ref this._mainMeasureUnitId, value); }
        }

        private decimal _invoiceQuantity;
        public decimal InvoiceQuantity
        {
            get { return this._invoiceQuantity; }
            set { SetProperty(ref this._invoiceQuantity, value); }
        }

        private int _invoiceMeasureUnitId;
        public int InvoiceMeasureUnitId
        {
            get { return this._invoiceMeasureUnitId; }
            set { SetProperty(ref this._invoiceMeasureUnitId, value); }
        }

        /// <summary>
        /// ValuePerUnit, InvoiceValuePerUnit, PreExpensePerUnit and ExchangedInvoiceValuePerUnit
        /// are each stored exactly as given. None is computed from another or from the exchange
        /// rate here.
        /// </summary>
        private decimal? _valuePerUnit;
        public decimal? ValuePerUnit
        {
            get { return this._valuePerUnit; }
            set { SetProperty(ref this._valuePerUnit, value); }
        }

        private decimal? _invoiceValuePerUnit;
        public decimal? InvoiceValuePerUnit
        {
            get { return this._invoiceValuePerUnit; }
            set { SetProperty(ref this._invoiceValuePerUnit, value); }
        }

        /// <summary>
        /// Both discounts are nullable and stored as given. How they combine with the per-unit
        /// values is not decided in this class.
        /// </summary>
        private decimal? _discount1;
        public decimal? Discount1
        {
            get { return this._discount1; }
            set { SetProperty(ref this._discount1, value); }
        }

        private decimal? _discount2;
        public decimal? Discount2
        {
            get { return this._discount2; }
            set { SetProperty(ref this._discount2, value); }
        }

        /// <summary>
        /// A plain int, so zero until set. Its object counterpart is StatusIdComboBoxItem rather
        /// than a dedicated status type.
        /// </summary>
        private int _statusId;
        public int StatusId
        {
            get { return this._statusId; }
            set { SetProperty(ref this._statusId, value); }
        }

        /// <summary>
        /// The applicant is required, non-nullable and has no object property. The granting and
        /// in-charge users below are nullable, so a request can exist before anyone grants it or
        /// takes charge of it.
        /// </summary>
        private int _applicantUserId;
        public int ApplicantUserId
        {
            get { return this._applicantUserId; }
            set { SetProperty(ref this._applicantUserId, value); }
        }

        private int? _grantingUserId;
        public int? GrantingUserId
        {
            get { return this._grantingUserId; }
            set { SetProperty(ref this._grantingUserId, value); }
        }

        private int? _inChargeUserId;
        public int? InChargeUserId
        {
            get { return this._inChargeUserId; }
            set { SetProperty(ref this._inChargeUserId, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return this._isDeleted; }
            set { SetProperty(ref this._isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return this._createdAt; }
            set { SetProperty(ref this._createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return this._updatedAt; }
            set { SetProperty(ref this._updatedAt, value); }
        }

        /// <summary>
        /// The reference text, its row number and its date are independent fields. Setting one does
        /// not fill or check the others, so any of the three can be present alone.
        /// </summary>
        private string _purchaseReference;
        public string PurchaseReference
        {
            get { return this._purchaseReference; }
            set { SetProperty(ref this._purchaseReference, value); }
        }

        private int? _purchaseReferenceRow;
        public int? PurchaseReferenceRow
        {
            get { return this._purchaseReferenceRow; }
            set { SetProperty(ref this._purchaseReferenceRow, value); }
        }

        private DateTime? _purchaseReferenceDate;
        public DateTime? PurchaseReferenceDate
        {
            get { return this._purchaseReferenceDate; }
            set { SetProperty(ref this._purchaseReferenceDate, value); }
        }

        private int? _depositId;
        public int? DepositId
        {
            get { return this._depositId; }
            set { SetProperty(ref this._depositId, value); }
        }

        private int? _plantId;
        public int? PlantId
        {
            get { return this._plantId; }
            set { SetProperty(ref this._plantId, value); }
        }

        private int? _costCenterId;
        public int? CostCenterId
        {
            get { return this._costCenterId; }
            set { SetProperty(ref this._costCenterId, value); }
        }

        private string _sessionHash;
        public string SessionHash
        {
            get { return this._sessionHash; }
            set { SetProperty(ref this._sessionHash, value); }
        }

        private int? _purchaseOrderReasonId;
        public int? PurchaseOrderReasonId
        {
            get { return this._purchaseOrderReasonId; }
            set { SetProperty(ref this._purchaseOrderReasonId, value); }
        }

        private string _documentNumber;
        public string DocumentNumber
        {
            get { return this._documentNumber; }
            set { SetProperty(ref this._documentNumber, value); }
        }

        /// <summary>
        /// Non-nullable, unlike DeliveryDate and PurchaseReferenceDate. If it is never assigned it
        /// reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _documentDate;
        public DateTime DocumentDate
        {
            get { return this._documentDate; }
            set { SetProperty(ref this._documentDate, value); }
        }

        private decimal? _preExpensePerUnit;
        public decimal? PreExpensePerUnit
        {
            get { return this._preExpensePerUnit; }
            set { SetProperty(ref this._preExpensePerUnit, value); }
        }

        /// <summary>
        /// PurchaseRequestClosingCode carries a field of the same enum type. Nothing here checks
        /// that the closing code linked through PurchaseRequestClosingCodeId has a Type equal to
        /// this one.
        /// </summary>
        private PurchaseRequestType _type;
        public PurchaseRequestType Type
        {
            get { return this._type; }
            set { SetProperty(ref this._type, value); }
        }

        private int? _purchaseRequestClosingCodeId;
        public int? PurchaseRequestClosingCodeId
        {
            get { return this._purchaseRequestClosingCodeId; }
            set { SetProperty(ref this._purchaseRequestClosingCodeId, value); }
        }

        private int? _seriesId;
        public int? SeriesId
        {
            get { return this._seriesId; }
            set { SetProperty(ref this._seriesId, value); }
        }

        private int? _machineSectionId;
        public int? MachineSectionId
        {
            get { return this._machineSectionId; }
            set { SetProperty(ref this._machineSectionId, value); }
        }

        /// <summary>
        /// Three backing fields are declared together; the properties for the last two pass their
        /// names to SetProperty explicitly.
        /// </summary>
        private decimal? _exchangedInvoiceValuePerUnit;
        private int? _certificationId;
        private int? _declarationId;
        public decimal? ExchangedInvoiceValuePerUnit
        {
            get { return this._exchangedInvoiceValuePerUnit; }
            set { SetProperty(ref this._exchangedInvoiceValuePerUnit, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            // Unlike most setters in this class, this one gives SetProperty the property name
            // through nameof.
            set { SetProperty(ref _certificationId, value, nameof(CertificationId)); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value, nameof(DeclarationId)); }
        }

        /// <summary>
        /// Object counterparts of the ids above. They are plain auto-properties, so assigning an
        /// object here does not update the matching id field or go through SetProperty, and the
        /// reverse is also true.
        /// </summary>
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual Deadline Deadline { get; set; }
        /// <summary>
        /// The object counterpart of StatusId. Its type is ComboBoxItem, not a status-specific
        /// type.
        /// </summary>
        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
        public virtual Product Product { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual Deposit Deposit { get; set; }
        public virtual Plant Plant { get; set; }
        public virtual CostCenter CostCenter { get; set; }
        public virtual PurchaseOrderReason PurchaseOrderReason { get; set; }
        public virtual PurchaseRequestClosingCode PurchaseRequestClosingCode { get; set; }
        public virtual Series Series { get; set; }
        public virtual MachineSection MachineSection { get; set; }
    }
}
