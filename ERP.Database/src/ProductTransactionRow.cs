/*
 * Holds one row of a product transaction: the product, its quantities in main, alternative and
 * invoice units, several per-unit values and discounts, dates, and many optional ids that tie the
 * row to orders, arrivals, deliveries, batches, charges and other rows. Every scalar property
 * keeps a private backing field and writes it through the inherited SetProperty. Ids and their
 * navigation objects are separate members, and no setter here assigns the other. The constructor
 * creates every child collection up front. The collections marked JsonIgnore are left out when
 * Json.NET writes or reads a row.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    public class ProductTransactionRow : BaseEntity
    {
        /// <summary>
        /// Sets the five flags through their setters and creates all seven child collections, so
        /// code can add pallets, expenses, packing lists or links to a new row without a null
        /// check; the collection setters are public, so assigning null later removes that
        /// guarantee.
        /// </summary>
        public ProductTransactionRow()
        {
            IsDeleted = false;
            IsSuspended = false;
            IsPalletMovement = false;
            // A row reaches pallets in two ways: through ProductTransactionRowPallet records,
            // which carry a quantity per pallet, and directly through the InboundPallets and
            // OutboundPallets collections created below.
            ProductTransactionRowPallets = new ObservableCollection<ProductTransactionRowPallet>();
            IsGhostProduced = false;
            IsAssembled = false;

            InboundPallets = new ObservableCollection<Pallet>();
            OutboundPallets = new ObservableCollection<Pallet>();
            OrderExpenses = new ObservableCollection<OrderExpense>();
            ProductTransactionRowPackingLists = new ObservableCollection<ProductTransactionRowPackingList>();
            ProductTransactionRowLinks = new ObservableCollection<ProductTransactionRowLink>();
            // Both collections hold the same link type; a link names two rows by
            // ProductTransactionRowId and LinkedProductTransactionRowId, so a row can take part in
            // a link from either side, and each side has its own collection.
            ProductTransactionRowChildrenLinks = new ObservableCollection<ProductTransactionRowLink>();
        }

        #region Properties
        private int _id;
        public override int Id { get { return _id; } set { SetProperty<int>(ref _id, value); } }

        private int _productTransactionId;
        /// <summary>
        /// Non-nullable, so a row always has a transaction id; it reads 0 until assigned.
        /// </summary>
        public int ProductTransactionId { get { return _productTransactionId; } set { SetProperty<int>(ref _productTransactionId, value); } }

        private int _rowNumber;
        /// <summary>
        /// Plain int with no check; nothing in this class keeps row numbers unique or in sequence
        /// within a transaction.
        /// </summary>
        public int RowNumber { get { return _rowNumber; } set { SetProperty<int>(ref _rowNumber, value); } }

        private int? _productionOrderRowId;
        /// <summary>
        /// ProductionOrderRowId and PurchaseOrderRowId are both optional and independent; a row may
        /// carry either, both or neither, since the class enforces no choice between them.
        /// </summary>
        public int? ProductionOrderRowId { get { return _productionOrderRowId; } set { SetProperty<int?>(ref _productionOrderRowId, value); } }

        private int? _purchaseOrderRowId;
        public int? PurchaseOrderRowId { get { return _purchaseOrderRowId; } set { SetProperty<int?>(ref _purchaseOrderRowId, value); } }

        private bool _isClosed;
        public bool IsClosed { get { return _isClosed; } set { SetProperty<bool>(ref _isClosed, value); } }

        private int _productId;
        /// <summary>
        /// ProductId is required and reads 0 until set, while LinkedProductId further down is an
        /// optional second product reference with its own LinkedProduct navigation.
        /// </summary>
        public int ProductId { get { return _productId; } set { SetProperty<int>(ref _productId, value); } }

        private string _description1;
        public string Description1 { get { return _description1; } set { SetProperty<string>(ref _description1, value); } }

        private string _description2;
        public string Description2 { get { return _description2; } set { SetProperty<string>(ref _description2, value); } }

        private string _description3;
        public string Description3 { get { return _description3; } set { SetProperty<string>(ref _description3, value); } }

        private decimal _dimension1;
        public decimal Dimension1 { get { return _dimension1; } set { SetProperty<decimal>(ref _dimension1, value); } }

        private decimal _dimension2;
        public decimal Dimension2 { get { return _dimension2; } set { SetProperty<decimal>(ref _dimension2, value); } }

        private decimal _dimension3;
        public decimal Dimension3 { get { return _dimension3; } set { SetProperty<decimal>(ref _dimension3, value); } }

        private decimal _mainQuantity;
        /// <summary>
        /// Each quantity goes with a unit id: MainQuantity with MainMeasureUnitId and
        /// AlternativeQuantity with AlternativeMeasureUnitId, both required, while the invoice pair
        /// below is nullable. No conversion between units happens here, so changing one quantity
        /// leaves the others as they were.
        /// </summary>
        public decimal MainQuantity { get { return _mainQuantity; } set { SetProperty<decimal>(ref _mainQuantity, value); } }

        private int _mainMeasureUnitId;
        public int MainMeasureUnitId { get { return _mainMeasureUnitId; } set { SetProperty<int>(ref _mainMeasureUnitId, value); } }

        private decimal _alternativeQuantity;
        public decimal AlternativeQuantity { get { return _alternativeQuantity; } set { SetProperty<decimal>(ref _alternativeQuantity, value); } }

        private int _alternativeMeasureUnitId;
        public int AlternativeMeasureUnitId { get { return _alternativeMeasureUnitId; } set { SetProperty<int>(ref _alternativeMeasureUnitId, value); } }

        private decimal? _exchangedInvoiceValuePerUnit; //Importo unitario nella valuta del documento (es. EUR)
        public decimal? ExchangedInvoiceValuePerUnit { get { return _exchangedInvoiceValuePerUnit; } set { SetProperty<decimal?>(ref _exchangedInvoiceValuePerUnit, value); } }

        private decimal? _invoiceQuantity;
        public decimal? InvoiceQuantity { get { return _invoiceQuantity; } set { SetProperty<decimal?>(ref _invoiceQuantity, value); } }

        private int? _invoiceMeasureUnitId;
        public int? InvoiceMeasureUnitId { get { return _invoiceMeasureUnitId; } set { SetProperty<int?>(ref _invoiceMeasureUnitId, value); } }

        private decimal? _valuePerUnit; //Importo unitario in valuta di baseCurrancy (es. USD)
        public decimal? ValuePerUnit { get { return _valuePerUnit; } set { SetProperty<decimal?>(ref _valuePerUnit, value); } }

        private decimal? _invoiceValuePerUnit; //Importo unitario in valuta base fatturata (WAS PONDERATO - costo di stoccaggio prodotto)
        public decimal? InvoiceValuePerUnit { get { return _invoiceValuePerUnit; } set { SetProperty<decimal?>(ref _invoiceValuePerUnit, value); } }

        private int _udcNumber;
        /// <summary>
        /// Non-nullable count on the row itself; each packing-list record carries its own
        /// UdcNumber, and this class does not keep them in step.
        /// </summary>
        public int UdcNumber { get { return _udcNumber; } set { SetProperty<int>(ref _udcNumber, value); } }

        private decimal? _discount1;
        /// <summary>
        /// Discount1, Discount2 and DiscountAmount are separate nullable values. The discounted
        /// price in ValuePerUnitDiscount is stored, not computed from them, so changing a discount
        /// does not update it.
        /// </summary>
        public decimal? Discount1 { get { return _discount1; } set { SetProperty<decimal?>(ref _discount1, value); } }

        private decimal? _discount2;
        public decimal? Discount2 { get { return _discount2; } set { SetProperty<decimal?>(ref _discount2, value); } }

        private int? _grammage;
        public int? Grammage { get { return _grammage; } set { SetProperty<int?>(ref _grammage, value); } }


        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty<bool>(ref _isDeleted, value); } }

        private DateTime _createdAt;
        /// <summary>
        /// CreatedAt and UpdatedAt are non-nullable and hold DateTime.MinValue until assigned,
        /// since nothing in this class stamps them.
        /// </summary>
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty<DateTime>(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty<DateTime>(ref _updatedAt, value); } }

        private bool _isSuspended;
        public bool IsSuspended { get { return _isSuspended; } set { SetProperty<bool>(ref _isSuspended, value); } }

        private int? _productCategoryId;
        /// <summary>
        /// The optional references from here down to CostCenterId default to null, meaning no
        /// reference; whoever sets one must also set its navigation object if both are to agree.
        /// </summary>
        public int? ProductCategoryId { get { return _productCategoryId; } set { SetProperty<int?>(ref _productCategoryId, value); } }

        private int? _vatId;
        public int? VatId { get { return _vatId; } set { SetProperty<int?>(ref _vatId, value); } }

        private int? _arrivalId;
        public int? ArrivalId { get { return _arrivalId; } set { SetProperty<int?>(ref _arrivalId, value); } }

        private int? _deliveryId;
        public int? DeliveryId { get { return _deliveryId; } set { SetProperty<int?>(ref _deliveryId, value); } }

        private int? _conaiId;
        public int? ConaiId { get { return _conaiId; } set { SetProperty<int?>(ref _conaiId, value); } }

        private decimal? _conaiWeight;
        public decimal? ConaiWeight { get { return _conaiWeight; } set { SetProperty<decimal?>(ref _conaiWeight, value); } }

        private int? _certificationId;
        public int? CertificationId { get { return _certificationId; } set { SetProperty<int?>(ref _certificationId, value); } }

        private bool _isPalletMovement;
        public bool IsPalletMovement { get { return _isPalletMovement; } set { SetProperty<bool>(ref _isPalletMovement, value); } }

        private int? _linkedProductId;
        public int? LinkedProductId { get { return _linkedProductId; } set { SetProperty<int?>(ref _linkedProductId, value); } }

        private decimal? _costPerUnit;//Costo (standard) unitario
        public decimal? CostPerUnit { get { return _costPerUnit; } set { SetProperty<decimal?>(ref _costPerUnit, value); } }

        private decimal? _expensePerUnit;//Spesa (standard) unitario
        public decimal? ExpensePerUnit { get { return _expensePerUnit; } set { SetProperty<decimal?>(ref _expensePerUnit, value); } }

        private decimal? _preExpensePerUnit;//Pre-spesa (standard) unitario
        public decimal? PreExpensePerUnit { get { return _preExpensePerUnit; } set { SetProperty<decimal?>(ref _preExpensePerUnit, value); } }

        private int? _externalEventId;
        public int? ExternalEventId { get { return _externalEventId; } set { SetProperty<int?>(ref _externalEventId, value); } }

        private int? _chargeId;
        public int? ChargeId { get { return _chargeId; } set { SetProperty<int?>(ref _chargeId, value); } }

        private DateTime? _creationDate;
        /// <summary>
        /// Nullable and separate from the non-nullable CreatedAt, so the two can differ, or
        /// CreationDate can stay empty.
        /// </summary>
        public DateTime? CreationDate { get { return _creationDate; } set { SetProperty<DateTime?>(ref _creationDate, value); } }

        private int? _costCenterId;
        public int? CostCenterId { get { return _costCenterId; } set { SetProperty<int?>(ref _costCenterId, value); } }

        /// <summary>
        /// One direct link to another row, held beside the LinkedProductTransactionRow navigation;
        /// links that carry a LinkType are kept as ProductTransactionRowLink records in the two
        /// link collections instead.
        /// </summary>
        private int? _linkedProductTransactionRowId;
        /// <summary>
        /// field per il collegamento tra le righe di transazione (es. tra lo scarico del semilavorato e il carico di produzione del prodotto finito)
        /// </summary>
        public int? LinkedProductTransactionRowId { get { return _linkedProductTransactionRowId; } set { SetProperty<int?>(ref _linkedProductTransactionRowId, value); } }

        private DateTime? _conaiPriceDate;
        public DateTime? ConaiPriceDate { get { return _conaiPriceDate; } set { SetProperty<DateTime?>(ref _conaiPriceDate, value); } }

        private DateTime? _expirationDate;
        /// <summary>
        /// Data di Scadenza per qualità prodotti
        /// </summary>
        public DateTime? ExpirationDate { get { return _expirationDate; } set { SetProperty<DateTime?>(ref _expirationDate, value); } }

        private decimal? _exchangeRateValue; //Importo unitario del cambio
        public decimal? ExchangeRateValue { get { return _exchangeRateValue; } set { SetProperty<decimal?>(ref _exchangeRateValue, value); } }

        private string _supplierLot; 
        public string SupplierLot { get { return _supplierLot; } set { SetProperty<string>(ref _supplierLot, value); } }

        private decimal? _discountAmount; //Importo dello sconto
        public decimal? DiscountAmount { get { return _discountAmount; } set { SetProperty<decimal?>(ref _discountAmount, value); } }

        private decimal? _valuePerUnitDiscount; //Importo unitario in valuta di baseCurrancy (es. USD) scontato - Sostituisce il campo ValuePerUnit
        public decimal? ValuePerUnitDiscount { get { return _valuePerUnitDiscount; } set { SetProperty<decimal?>(ref _valuePerUnitDiscount, value); } }

        private int? _declarationId;
        public int? DeclarationId { get { return _declarationId; } set { SetProperty<int?>(ref _declarationId, value); } }

        private bool _isGhostProduced;
        public bool IsGhostProduced { get { return _isGhostProduced; } set { SetProperty<bool>(ref _isGhostProduced, value); } }

        private int? _systemStatusId;
        public int? SystemStatusId { get { return _systemStatusId; } set { SetProperty<int?>(ref _systemStatusId, value); } }

        private bool _isAssembled;
        public bool IsAssembled { get { return _isAssembled; } set { SetProperty<bool>(ref _isAssembled, value); } }

        private decimal? _notAdjustedValuePerUnit;
        public decimal? NotAdjustedValuePerUnit { get { return _notAdjustedValuePerUnit; } set { SetProperty<decimal?>(ref _notAdjustedValuePerUnit, value); } }

        private int? _returnReasonId;
        public int? ReturnReasonId { get { return _returnReasonId; } set { SetProperty<int?>(ref _returnReasonId, value); } }

        private int? _passiveChargeId;
        public int? PassiveChargeId { get { return _passiveChargeId; } set { SetProperty<int?>(ref _passiveChargeId, value); } }

        private ReturnType? _returnType;
        /// <summary>
        /// Nullable enum, so null is distinct from every member of ReturnType.
        /// </summary>
        public ReturnType? ReturnType { get { return _returnType; } set { SetProperty<ReturnType?>(ref _returnType, value); } }

        private int? _linkedInvoiceRowId;
        public int? LinkedInvoiceRowId { get { return _linkedInvoiceRowId; } set { SetProperty<int?>(ref _linkedInvoiceRowId, value); } }

        private int? _purchaseRequestId;
        public int? PurchaseRequestId { get { return _purchaseRequestId; } set { SetProperty<int?>(ref _purchaseRequestId, value); } }

        private int? _quoteRowId;
        public int? QuoteRowId { get { return _quoteRowId; } set { SetProperty<int?>(ref _quoteRowId, value); } }

        private decimal? _standardSalesCostPerUnit;
        /// <summary>
        /// Costo standard vendite
        /// </summary>
        public decimal? StandardSalesCostPerUnit { get { return _standardSalesCostPerUnit; } set { SetProperty<decimal?>(ref _standardSalesCostPerUnit, value); } }

        /// <summary>
        /// Backing fields for ManufacturerSupplierId and for ArrivalDate through ReferenceId, which
        /// sit in the navigation region but hold plain values. Those later setters pass the
        /// property name to SetProperty with nameof, so the name stays in step if the property is
        /// renamed.
        /// </summary>
        private int? _manufacturerSupplierId;
        private DateTime? _arrivalDate;
        private DateTime? _batchExpirationDate;
        private int? _batchId;
        private int? _originalProductionOrderRowId;
        private decimal _parsedQuantity;
        /// <summary>
        /// ProductTransactionMaster is typed as a non-nullable DateTime, so it holds
        /// DateTime.MinValue until set, and ParsedQuantity reads 0 until set.
        /// </summary>
        private DateTime _productTransactionMaster;
        private int? _salesOrderRowId;
        private int? _outboundProductTransactionRowId;
        private decimal? _quantityIn;
        private decimal? _quantityOut;
        private decimal? _unitNetPrice;
        private decimal? _unitPrice;
        private string _productCode;
        private string _referenceDescription;
        private int? _referenceId;
        /// <summary>
        /// Goes with the ManufacturerSupplier navigation at the end of the navigation region;
        /// unlike the properties below, it calls the generic SetProperty form without a name.
        /// </summary>
        public int? ManufacturerSupplierId { get { return _manufacturerSupplierId; } set { SetProperty<int?>(ref _manufacturerSupplierId, value); } }

        #endregion Properties

        #region Navigation Properties
        /// <summary>
        /// Stored on the row, apart from ArrivalId and the Arrival object, so it is never read from
        /// the arrival and can differ from it.
        /// </summary>
        public DateTime? ArrivalDate
        {
            get { return _arrivalDate; }
            set { SetProperty(ref _arrivalDate, value, nameof(ArrivalDate)); }
        }

        /// <summary>
        /// BatchExpirationDate is kept apart from ExpirationDate above; this class copies neither
        /// into the other.
        /// </summary>
        public DateTime? BatchExpirationDate
        {
            get { return _batchExpirationDate; }
            set { SetProperty(ref _batchExpirationDate, value, nameof(BatchExpirationDate)); }
        }

        public int? BatchId
        {
            get { return _batchId; }
            set { SetProperty(ref _batchId, value, nameof(BatchId)); }
        }

        private decimal? _batchAvailableStock;
        /// <summary>The stock of the row's batch that was available to it; null when none is known.</summary>
        public decimal? BatchAvailableStock
        {
            get { return _batchAvailableStock; }
            set { SetProperty(ref _batchAvailableStock, value, nameof(BatchAvailableStock)); }
        }

        public int? OriginalProductionOrderRowId
        {
            get { return _originalProductionOrderRowId; }
            set { SetProperty(ref _originalProductionOrderRowId, value, nameof(OriginalProductionOrderRowId)); }
        }

        public decimal ParsedQuantity
        {
            get { return _parsedQuantity; }
            set { SetProperty(ref _parsedQuantity, value, nameof(ParsedQuantity)); }
        }

        public DateTime ProductTransactionMaster
        {
            get { return _productTransactionMaster; }
            set { SetProperty(ref _productTransactionMaster, value, nameof(ProductTransactionMaster)); }
        }

        /// <summary>
        /// Goes with the SalesOrderRow navigation declared after the navigation region; the number
        /// and the object are assigned separately.
        /// </summary>
        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value, nameof(SalesOrderRowId)); }
        }

        /// <summary>
        /// Refers to another row of this same type, like LinkedProductTransactionRowId, and goes
        /// with the OutboundProductTransactionRow navigation at the end of the class.
        /// </summary>
        public int? OutboundProductTransactionRowId
        {
            get { return _outboundProductTransactionRowId; }
            set { SetProperty(ref _outboundProductTransactionRowId, value, nameof(OutboundProductTransactionRowId)); }
        }

        /// <summary>
        /// QuantityIn and QuantityOut are nullable and not derived from MainQuantity; nothing here
        /// keeps them consistent with the quantity fields above.
        /// </summary>
        public decimal? QuantityIn
        {
            get { return _quantityIn; }
            set { SetProperty(ref _quantityIn, value, nameof(QuantityIn)); }
        }

        public decimal? QuantityOut
        {
            get { return _quantityOut; }
            set { SetProperty(ref _quantityOut, value, nameof(QuantityOut)); }
        }

        public decimal? UnitNetPrice
        {
            get { return _unitNetPrice; }
            set { SetProperty(ref _unitNetPrice, value, nameof(UnitNetPrice)); }
        }

        public decimal? UnitPrice
        {
            get { return _unitPrice; }
            set { SetProperty(ref _unitPrice, value, nameof(UnitPrice)); }
        }

        /// <summary>
        /// ProductCode and ReferenceDescription are text held on the row, not read from Product or
        /// any referenced object, so they keep whatever was last assigned.
        /// </summary>
        public string ProductCode
        {
            get { return _productCode; }
            set { SetProperty(ref _productCode, value, nameof(ProductCode)); }
        }

        public string ReferenceDescription
        {
            get { return _referenceDescription; }
            set { SetProperty(ref _referenceDescription, value, nameof(ReferenceDescription)); }
        }

        public int? ReferenceId
        {
            get { return _referenceId; }
            set { SetProperty(ref _referenceId, value, nameof(ReferenceId)); }
        }

        /// <summary>
        /// Parent transaction object beside ProductTransactionId; it has no JsonIgnore, so Json.NET
        /// includes it whenever it is non-null.
        /// </summary>
        public virtual ProductTransaction ProductTransaction { get; set; }

        /// <summary>
        /// JsonIgnore keeps pallet records out of Json.NET output and input; each
        /// ProductTransactionRowPallet points back to this row, which would otherwise take
        /// serialization from the row into the record and back again.
        /// </summary>
        [JsonIgnore] public virtual ObservableCollection<ProductTransactionRowPallet> ProductTransactionRowPallets { get; set; }

        /// <summary>
        /// Three MeasureUnit objects beside the three unit ids; nothing prevents all three from
        /// being the same unit.
        /// </summary>
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        public virtual MeasureUnit AlternativeMeasureUnit { get; set; }
        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual Product Product { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
        public virtual Vat Vat { get; set; }
        public virtual Arrival Arrival { get; set; }
        public virtual Delivery Delivery { get; set; }
        public virtual ConaiCodification ConaiCodification { get; set; }
        public virtual Certification Certification { get; set; }
        public virtual Product LinkedProduct { get; set; }
        /// <summary>
        /// These hold Pallet objects directly, unlike ProductTransactionRowPallets, and carry no
        /// quantity per pallet.
        /// </summary>
        [JsonIgnore] public virtual ObservableCollection<Pallet> InboundPallets { get; set; }
        [JsonIgnore] public virtual ObservableCollection<Pallet> OutboundPallets { get; set; }
        public virtual Charge Charge { get; set; }
        public virtual CostCenter CostCenters { get; set; }
        /// <summary>
        /// Self-reference to another row; Json.NET writes it when non-null, unlike the ignored link
        /// collections.
        /// </summary>
        public virtual ProductTransactionRow LinkedProductTransactionRow { get; set; }
        public virtual Declaration Declaration { get; set; }
        public virtual SystemStatus SystemStatus { get; set; }
        public virtual ReturnReason ReturnReason { get; set; }
        public virtual PassiveCharge PassiveCharge { get; set; }
        public virtual InvoiceRow LinkedInvoiceRow { get; set; }

        /// <summary>
        /// Expenses and packing lists are excluded from serialization like the other collections; a
        /// ProductTransactionRowPackingList also points back to this row.
        /// </summary>
        [JsonIgnore] public virtual ObservableCollection<OrderExpense> OrderExpenses { get; set; }
        [JsonIgnore] public virtual ObservableCollection<ProductTransactionRowPackingList> ProductTransactionRowPackingLists { get;  set; }
        public virtual PurchaseRequest PurchaseRequest { get; set; }
        public virtual QuoteRow QuoteRow { get; set; }

        /// <summary>
        /// Each ProductTransactionRowLink holds two row objects, so following these collections
        /// during serialization could reach this row again.
        /// </summary>
        [JsonIgnore] public virtual ObservableCollection<ProductTransactionRowLink> ProductTransactionRowLinks { get; set; }
        [JsonIgnore] public virtual ObservableCollection<ProductTransactionRowLink> ProductTransactionRowChildrenLinks { get; set; }
        public virtual Supplier ManufacturerSupplier { get; set; }

        #endregion Navigation Properties

        /// <summary>
        /// These four sit outside the navigation region; HolderDeposit and Machine have no id
        /// property on this class, while OutboundProductTransactionRow and SalesOrderRow go with
        /// OutboundProductTransactionRowId and SalesOrderRowId.
        /// </summary>
        public virtual Deposit HolderDeposit { get; set; }
        public virtual Machine Machine { get; set; }
        public virtual ProductTransactionRow OutboundProductTransactionRow { get; set; }
        public virtual SalesOrderRow SalesOrderRow { get; set; }
    }



}
