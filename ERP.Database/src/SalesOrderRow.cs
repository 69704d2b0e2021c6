/*
 * Holds one sales order row as a flat data entity. Each scalar lives in a private field written
 * through the SetProperty call, and no property reads or changes another, so prices, discounts,
 * quantities and dates are only stored here, never derived. Foreign keys and their navigation
 * objects are separate members that nothing in the class keeps in step. The constructor gives
 * every new row empty Charges and Deliveries collections, so callers can add to them at once; the
 * other references start null and the non-nullable numbers start at zero.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A sales order row: product, quantity, price, discounts, terms, agents and delivery.
    /// </summary>
    public class SalesOrderRow : BaseEntity
    {
        /// <summary>
        /// Non-nullable decimals such as this one start at 0, so a new row has no advance
        /// percentage, discount or price until a caller sets one. The nullable ones start as null,
        /// which the code keeps distinct from 0.
        /// </summary>
        private decimal _advanceInvoicePercentage;
        private int? _advanceInvoiceTypeId;
        /// <summary>
        /// Two separate ids are kept for the advance invoice type. Only this second one has a
        /// navigation property, AdvanceInvoiceTypeIdComboBoxItem, and nothing copies one id to the
        /// other.
        /// </summary>
        private int? _advanceInvoiceTypeIdComboBoxItemId;
        private bool _blockedBySales;
        private int? _carriageTypeId;
        private int? _certificationId;
        /// <summary>
        /// Cig and Cup are free strings with no format or length check here.
        /// </summary>
        private string _cig;
        private int? _contractRowId;
        private string _cup;
        private int? _currencyId;
        private string _customerReference;
        private DateTime? _customerReferenceDate;
        private int? _customerReferenceRow;
        private decimal? _cutterCostPerUnit;
        /// <summary>
        /// A stored count that is independent of Deliveries.Count: adding to or removing from the
        /// collection does not change it, so the two can differ until a caller updates this field.
        /// </summary>
        private int _databaseDeliveriesCount;
        /// <summary>
        /// Nullable, unlike ShippingDate. The two dates are set separately, and nothing compares or
        /// copies them.
        /// </summary>
        private DateTime? _databaseShippingDate;
        private int? _deadlineId;
        private int? _declarationId;
        /// <summary>
        /// Discount1, Discount2, RowDiscount1, RowDiscount2 and PriceDiscount are five independent
        /// values; no code here combines them or applies them to Price.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        private int? _division;
        private int? _estimateId;
        /// <summary>
        /// ExchangedPrice is stored, not computed from Price and this rate, so changing either one
        /// leaves it as it was. On a new row the rate starts at 0.
        /// </summary>
        private decimal _exchangeRateValue;
        private decimal _exchangedPrice;
        private int? _invoiceMeasureUnitId;
        private bool _isClosed;
        private bool _isVariablePrice;
        private bool _isVisibleInOrderConfirmation;
        /// <summary>
        /// The measure unit is required, while InvoiceMeasureUnitId is optional and has no
        /// navigation property. Nothing here falls back to this unit when the invoice unit is null.
        /// </summary>
        private int _measureUnitId;
        private decimal? _numberOut;
        /// <summary>
        /// OrderId links to the Order navigation, whereas SalesOrderId below is a required int with
        /// no navigation; the two are set independently.
        /// </summary>
        private int? _orderId;
        /// <summary>
        /// OriginalDate and OriginalQuantity are stored beside ShippingDate and Quantity and are
        /// not touched when those change.
        /// </summary>
        private DateTime _originalDate;
        private decimal _originalQuantity;
        private int? _paymentMethodId;
        private decimal _price;
        private decimal? _priceDiscount;
        private int _productId;
        /// <summary>
        /// A decimal, so fractional amounts are kept exactly. The class sets no bound and accepts 0
        /// or negative quantities.
        /// </summary>
        private decimal _quantity;
        private int? _quoteRowId;
        private decimal _rowDiscount1;
        private decimal _rowDiscount2;
        /// <summary>
        /// Not assigned or checked for uniqueness here; a new row has 0 until a caller sets it.
        /// </summary>
        private int _rowNumber;
        /// <summary>
        /// Both agent ids point to the SalesAgent type, through SalesAgent and SalesAgent2; either
        /// or both may be null.
        /// </summary>
        private int? _salesAgent2Id;
        private int? _salesAgentId;
        private int _salesOrderId;
        /// <summary>
        /// A non-nullable DateTime, so a row that was never given a date holds DateTime.MinValue.
        /// </summary>
        private DateTime _shippingDate;
        private decimal? _stereoCostPerUnit;
        private int? _transportTypeId;
        private int? _vatId;
        /// <summary>
        /// A nullable SalesOrderRowId on the row itself, with no navigation property; nothing in
        /// the class reads it.
        /// </summary>
        private int? _salesOrderRowId;
        /// <summary>
        /// The tolerance settings are three nullable values with no link between them.
        /// ToleranceType is a raw int, and the two percents are not checked against each other or
        /// against 0.
        /// </summary>
        private decimal? _overTolerancePercent;
        private int? _toleranceType;
        private decimal? _underTolerancePercent;

        /// <summary>
        /// Creating both collections here means code that reads Charges or Deliveries on a new row
        /// gets an empty list rather than null. A caller can still replace either one with null
        /// through its setter.
        /// </summary>
        public SalesOrderRow()
        {
            Charges = new ObservableCollection<Charge>();
            Deliveries = new ObservableCollection<Delivery>();
        }

        public decimal AdvanceInvoicePercentage
        {
            get { return _advanceInvoicePercentage; }
            set { SetProperty(ref _advanceInvoicePercentage, value); }
        }

        public int? AdvanceInvoiceTypeId
        {
            get { return _advanceInvoiceTypeId; }
            set { SetProperty(ref _advanceInvoiceTypeId, value); }
        }

        public int? AdvanceInvoiceTypeIdComboBoxItemId
        {
            get { return _advanceInvoiceTypeIdComboBoxItemId; }
            set { SetProperty(ref _advanceInvoiceTypeIdComboBoxItemId, value); }
        }

        public bool BlockedBySales
        {
            get { return _blockedBySales; }
            set { SetProperty(ref _blockedBySales, value); }
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public string Cig
        {
            get { return _cig; }
            set { SetProperty(ref _cig, value); }
        }

        public int? ContractRowId
        {
            get { return _contractRowId; }
            set { SetProperty(ref _contractRowId, value); }
        }

        public string Cup
        {
            get { return _cup; }
            set { SetProperty(ref _cup, value); }
        }

        public int? CurrencyId
        {
            get { return _currencyId; }
            set { SetProperty(ref _currencyId, value); }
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

        public decimal? CutterCostPerUnit
        {
            get { return _cutterCostPerUnit; }
            set { SetProperty(ref _cutterCostPerUnit, value); }
        }

        public int DatabaseDeliveriesCount
        {
            get { return _databaseDeliveriesCount; }
            set { SetProperty(ref _databaseDeliveriesCount, value); }
        }

        public DateTime? DatabaseShippingDate
        {
            get { return _databaseShippingDate; }
            set { SetProperty(ref _databaseShippingDate, value); }
        }

        public int? DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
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

        public int? Division
        {
            get { return _division; }
            set { SetProperty(ref _division, value); }
        }

        public int? EstimateId
        {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value); }
        }

        public decimal ExchangeRateValue
        {
            get { return _exchangeRateValue; }
            set { SetProperty(ref _exchangeRateValue, value); }
        }

        public decimal ExchangedPrice
        {
            get { return _exchangedPrice; }
            set { SetProperty(ref _exchangedPrice, value); }
        }

        public int? InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public bool IsVariablePrice
        {
            get { return _isVariablePrice; }
            set { SetProperty(ref _isVariablePrice, value); }
        }

        public bool IsVisibleInOrderConfirmation
        {
            get { return _isVisibleInOrderConfirmation; }
            set { SetProperty(ref _isVisibleInOrderConfirmation, value); }
        }

        public int MeasureUnitId
        {
            get { return _measureUnitId; }
            set { SetProperty(ref _measureUnitId, value); }
        }

        public decimal? NumberOut
        {
            get { return _numberOut; }
            set { SetProperty(ref _numberOut, value); }
        }

        public int? OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value); }
        }

        public DateTime OriginalDate
        {
            get { return _originalDate; }
            set { SetProperty(ref _originalDate, value); }
        }

        public decimal OriginalQuantity
        {
            get { return _originalQuantity; }
            set { SetProperty(ref _originalQuantity, value); }
        }

        public int? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal? PriceDiscount
        {
            get { return _priceDiscount; }
            set { SetProperty(ref _priceDiscount, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? QuoteRowId
        {
            get { return _quoteRowId; }
            set { SetProperty(ref _quoteRowId, value); }
        }

        public decimal RowDiscount1
        {
            get { return _rowDiscount1; }
            set { SetProperty(ref _rowDiscount1, value); }
        }

        public decimal RowDiscount2
        {
            get { return _rowDiscount2; }
            set { SetProperty(ref _rowDiscount2, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public int? SalesAgent2Id
        {
            get { return _salesAgent2Id; }
            set { SetProperty(ref _salesAgent2Id, value); }
        }

        public int? SalesAgentId
        {
            get { return _salesAgentId; }
            set { SetProperty(ref _salesAgentId, value); }
        }

        public int SalesOrderId
        {
            get { return _salesOrderId; }
            set { SetProperty(ref _salesOrderId, value); }
        }

        public DateTime ShippingDate
        {
            get { return _shippingDate; }
            set { SetProperty(ref _shippingDate, value); }
        }

        public decimal? StereoCostPerUnit
        {
            get { return _stereoCostPerUnit; }
            set { SetProperty(ref _stereoCostPerUnit, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value); }
        }

        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value); }
        }

        public decimal? OverTolerancePercent
        {
            get { return _overTolerancePercent; }
            set { SetProperty(ref _overTolerancePercent, value); }
        }

        public int? ToleranceType
        {
            get { return _toleranceType; }
            set { SetProperty(ref _toleranceType, value); }
        }

        public decimal? UnderTolerancePercent
        {
            get { return _underTolerancePercent; }
            set { SetProperty(ref _underTolerancePercent, value); }
        }

        /// <summary>
        /// Each reference below is a plain property: assigning it does not change the matching id
        /// field above, and assigning an id does not load or clear the reference.
        /// </summary>
        public virtual ComboBoxItem AdvanceInvoiceTypeIdComboBoxItem { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual Certification Certification { get; set; }
        public virtual ContractRow ContractRow { get; set; }
        public virtual Currency Currency { get; set; }
        public virtual Deadline Deadline { get; set; }
        public virtual Declaration Declaration { get; set; }
        public virtual Estimate Estimate { get; set; }
        public virtual MeasureUnit MeasureUnit { get; set; }
        public virtual Order Order { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual Product Product { get; set; }
        public virtual QuoteRow QuoteRow { get; set; }
        public virtual SalesAgent SalesAgent { get; set; }
        public virtual SalesAgent SalesAgent2 { get; set; }
        public virtual TransportType TransportType { get; set; }
        public virtual Vat Vat { get; set; }
        /// <summary>
        /// ObservableCollection raises change events when charges or deliveries are added or
        /// removed. No scalar field above reacts to them.
        /// </summary>
        public virtual ObservableCollection<Charge> Charges { get; set; }
        public virtual ObservableCollection<Delivery> Deliveries { get; set; }
    }
}
