/*
 * Holds one row of an outbound product transaction as a plain in-memory record. Every property
 * reads and writes its own backing field with no validation, rounding or change notification, so
 * values come out exactly as a caller or loader put them in. Each row points up to its parent
 * transaction through OutboundProductTransactionItem and ProductTransactionId. It points down to
 * its pallet entries through OutboundProductTransactionRowPalletItems, which the constructor
 * starts as an empty collection. Nothing here keeps those links in step, so whoever fills the
 * object sets the ids and references on both sides.
 */
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// Derives from BaseViewItem and overrides its Id member. No other base member is touched in
    /// this class.
    /// </summary>
    public class OutboundProductTransactionRowItem : BaseViewItem
    {
        /// <summary>
        /// On a new instance, non-nullable fields read 0, false or null (for strings), while the
        /// int? and decimal? fields read null. Only for the nullable ones can a reader tell "not
        /// set" apart from zero.
        /// </summary>
        private int _id;
        private int _productTransactionId;
        private int _productGroupId;
        /// <summary>
        /// A row may have no category, unlike ProductGroupId, which is a plain int and reads 0 when
        /// unset.
        /// </summary>
        private int? _productCategoryId;
        private int _productId;
        /// <summary>
        /// Null when the row has no delivery. DeliveryOrderNumber below is a separate string and is
        /// not looked up from this id.
        /// </summary>
        private int? _deliveryId;
        private int _rowNumber;
        private string _deliveryOrderNumber;
        private string _productionOrderNumber;
        private string _purchaseOrderNumber;
        private string _productCode;
        private int? _vatId;
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// Dimension1 to Dimension3 are stored independently. M2 and Kg are separate fields, and
        /// nothing in this class computes them from these dimensions or from the quantities.
        /// </summary>
        private decimal _dimension1;
        private decimal _dimension2;
        private decimal _dimension3;
        /// <summary>
        /// Discount1 and Discount2 are never applied to any amount here. GrossAmount,
        /// DiscountAmount, RowDiscountAmount and NetAmount hold whatever is assigned.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        private int _udcNumber;
        private string _productCustomerReference;
        private string _productGroupDescription;
        private string _productCategoryDescription;
        private string _mainMeasureUnit;
        /// <summary>
        /// MainQuantity and AlternativeQuantity are plain decimals that read 0 when unset, while
        /// their per-unit values are nullable, so a row can carry a quantity with no price.
        /// InvoiceQuantity is nullable too.
        /// </summary>
        private decimal _mainQuantity;
        private decimal? _valuePerUnit;
        private string _alternativeMeasureUnit;
        private decimal _alternativeQuantity;
        private decimal? _alternativeValuePerUnit;
        private string _invoiceMeasureUnit;
        /// <summary>
        /// Kept beside the InvoiceMeasureUnit string. Setting one never updates the other, and
        /// InvoiceMeasureUnitType is a third independent value.
        /// </summary>
        private int? _invoiceMeasureUnitId;
        private decimal? _invoiceQuantity;
        private decimal? _invoiceValuePerUnit;
        private string _certificationCode;
        private string _certificationDescription;
        private string _declarationCode;
        private string _declarationDescription;
        /// <summary>
        /// These four amounts are nullable, so null can mean not yet priced. This contrasts with
        /// VatAmount and the two net totals further down, which read 0 when unset.
        /// </summary>
        private decimal? _grossAmount;
        private decimal? _discountAmount;
        private decimal? _rowAmount;
        private decimal? _netAmount;
        /// <summary>
        /// Two decimal-place counts kept as plain ints. This class never applies them to any of its
        /// own decimal values.
        /// </summary>
        private int _productGroupDecimalsNumber;
        private int _productGroupPriceDecimalsNumber;
        private bool _isClosed;
        private string _chargeOrderNumber;
        private decimal? _rowDiscountAmount;
        /// <summary>
        /// Optional links to a production order row and a sales order row. Either or both can be
        /// null on the same row.
        /// </summary>
        private int? _productionOrderRowId;
        private int? _salesOrderRowId;
        /// <summary>
        /// The main and alternative unit types are plain ints that read 0 when unset, while the
        /// invoice unit type is nullable.
        /// </summary>
        private int _mainMeasureUnitType;
        private int _alternativeMeasureUnitType;
        private int? _invoiceMeasureUnitType;
        private decimal? _conaiWeight;
        private int? _salesOrderType;
        private bool _isPalletMovement;
        private string _conaiDescription;
        private string _conaiCode;
        private bool _isInInvoice;
        /// <summary>
        /// These three totals are non-nullable. NetAmountWithVat is not derived here, so it holds
        /// whatever is assigned even if it differs from NetAmountWithoutVat plus VatAmount; for
        /// example, 100 and 22 can sit beside a stored 0 until someone sets it.
        /// </summary>
        private decimal _vatAmount;
        private decimal _netAmountWithVat;
        private decimal _netAmountWithoutVat;
        private string _orderCustomerReference;
        /// <summary>
        /// Stored separately from SalesOrderRowId and SalesOrderType. Nothing checks that the three
        /// describe the same order.
        /// </summary>
        private int? _salesOrderId;
        private decimal _m2;
        private decimal _kg;
        /// <summary>
        /// Nullable unlike Kg, so a row can report Kg as 0 or more while having no real weight
        /// recorded.
        /// </summary>
        private decimal? _realWeight;


        /// <summary>
        /// Starts the pallet collection empty so callers can add entries straight away without a
        /// null check. The parent reference OutboundProductTransactionItem stays null until
        /// assigned.
        /// </summary>
        public OutboundProductTransactionRowItem()
        {
            OutboundProductTransactionRowPalletItems = new ObservableCollection<OutboundProductTransactionRowPalletItem>();
        }

        /// <summary>
        /// Overrides the base class Id with a plain backing field. It reads 0 until set.
        /// </summary>
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int ProductTransactionId
        {
            get { return _productTransactionId; }
            set { _productTransactionId = value; }
        }
        public int ProductGroupId
        {
            get { return _productGroupId; }
            set { _productGroupId = value; }
        }
        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { _productCategoryId = value; }
        }
        public int ProductId
        {
            get { return _productId; }
            set { _productId = value; }
        }
        public int? DeliveryId
        {
            get { return _deliveryId; }
            set { _deliveryId = value; }
        }
        public int RowNumber
        {
            get { return _rowNumber; }
            set { _rowNumber = value; }
        }
        public string DeliveryOrderNumber
        {
            get { return _deliveryOrderNumber; }
            set { _deliveryOrderNumber = value; }
        }
        public string ProductionOrderNumber
        {
            get { return _productionOrderNumber; }
            set { _productionOrderNumber = value; }
        }
        public string PurchaseOrderNumber
        {
            get { return _purchaseOrderNumber; }
            set { _purchaseOrderNumber = value; }
        }
        public string ProductCode
        {
            get { return _productCode; }
            set { _productCode = value; }
        }
        public int? VatId
        {
            get { return _vatId; }
            set { _vatId = value; }
        }
        public string Description1
        {
            get { return _description1; }
            set { _description1 = value; }
        }
        public string Description2
        {
            get { return _description2; }
            set { _description2 = value; }
        }
        public string Description3
        {
            get { return _description3; }
            set { _description3 = value; }
        }
        public decimal Dimension1
        {
            get { return _dimension1; }
            set { _dimension1 = value; }
        }
        public decimal Dimension2
        {
            get { return _dimension2; }
            set { _dimension2 = value; }
        }
        public decimal Dimension3
        {
            get { return _dimension3; }
            set { _dimension3 = value; }
        }
        public decimal Discount1
        {
            get { return _discount1; }
            set { _discount1 = value; }
        }
        public decimal Discount2
        {
            get { return _discount2; }
            set { _discount2 = value; }
        }
        public int UdcNumber
        {
            get { return _udcNumber; }
            set { _udcNumber = value; }
        }
        public string ProductCustomerReference
        {
            get { return _productCustomerReference; }
            set { _productCustomerReference = value; }
        }
        public string ProductGroupDescription
        {
            get { return _productGroupDescription; }
            set { _productGroupDescription = value; }
        }
        public string ProductCategoryDescription
        {
            get { return _productCategoryDescription; }
            set { _productCategoryDescription = value; }
        }
        public string MainMeasureUnit
        {
            get { return _mainMeasureUnit; }
            set { _mainMeasureUnit = value; }
        }
        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { _mainQuantity = value; }
        }
        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { _valuePerUnit = value; }
        }
        public string AlternativeMeasureUnit
        {
            get { return _alternativeMeasureUnit; }
            set { _alternativeMeasureUnit = value; }
        }
        public decimal AlternativeQuantity
        {
            get { return _alternativeQuantity; }
            set { _alternativeQuantity = value; }
        }
        public decimal? AlternativeValuePerUnit
        {
            get { return _alternativeValuePerUnit; }
            set { _alternativeValuePerUnit = value; }
        }
        public string InvoiceMeasureUnit
        {
            get { return _invoiceMeasureUnit; }
            set { _invoiceMeasureUnit = value; }
        }
        public int? InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { _invoiceMeasureUnitId = value; }
        }
        public decimal? InvoiceQuantity
        {
            get { return _invoiceQuantity; }
            set { _invoiceQuantity = value; }
        }
        public decimal? InvoiceValuePerUnit
        {
            get { return _invoiceValuePerUnit; }
            set { _invoiceValuePerUnit = value; }
        }
        public string CertificationCode
        {
            get { return _certificationCode; }
            set { _certificationCode = value; }
        }
        public string CertificationDescription
        {
            get { return _certificationDescription; }
            set { _certificationDescription = value; }
        }
        public string DeclarationCode
        {
            get { return _declarationCode; }
            set { _declarationCode = value; }
        }
        public string DeclarationDescription
        {
            get { return _declarationDescription; }
            set { _declarationDescription = value; }
        }
        public decimal? GrossAmount
        {
            get { return _grossAmount; }
            set { _grossAmount = value; }
        }
        public decimal? DiscountAmount
        {
            get { return _discountAmount; }
            set { _discountAmount = value; }
        }
        public decimal? RowAmount
        {
            get { return _rowAmount; }
            set { _rowAmount = value; }
        }
        public decimal? NetAmount
        {
            get { return _netAmount; }
            set { _netAmount = value; }
        }
        public int ProductGroupDecimalsNumber
        {
            get { return _productGroupDecimalsNumber; }
            set { _productGroupDecimalsNumber = value; }
        }
        public int ProductGroupPriceDecimalsNumber
        {
            get { return _productGroupPriceDecimalsNumber; }
            set { _productGroupPriceDecimalsNumber = value; }
        }
        /// <summary>
        /// A plain flag: setting it does not lock any other property, and every setter still
        /// accepts changes on a closed row.
        /// </summary>
        public bool IsClosed
        {
            get { return _isClosed; }
            set { _isClosed = value; }
        }
        public string ChargeOrderNumber
        {
            get { return _chargeOrderNumber; }
            set { _chargeOrderNumber = value; }
        }
        public decimal? RowDiscountAmount
        {
            get { return _rowDiscountAmount; }
            set { _rowDiscountAmount = value; }
        }
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { _productionOrderRowId = value; }
        }
        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { _salesOrderRowId = value; }
        }
        public int MainMeasureUnitType
        {
            get { return _mainMeasureUnitType; }
            set { _mainMeasureUnitType = value; }
        }
        public int AlternativeMeasureUnitType
        {
            get { return _alternativeMeasureUnitType; }
            set { _alternativeMeasureUnitType = value; }
        }
        public int? InvoiceMeasureUnitType
        {
            get { return _invoiceMeasureUnitType; }
            set { _invoiceMeasureUnitType = value; }
        }
        public decimal? ConaiWeight
        {
            get { return _conaiWeight; }
            set { _conaiWeight = value; }
        }
        public int? SalesOrderType
        {
            get { return _salesOrderType; }
            set { _salesOrderType = value; }
        }
        /// <summary>
        /// Independent of the pallet collection. The flag can be true with no pallet entries, or
        /// false with some.
        /// </summary>
        public bool IsPalletMovement
        {
            get { return _isPalletMovement; }
            set { _isPalletMovement = value; }
        }
        public string ConaiDescription
        {
            get { return _conaiDescription; }
            set { _conaiDescription = value; }
        }
        public string ConaiCode
        {
            get { return _conaiCode; }
            set { _conaiCode = value; }
        }
        /// <summary>
        /// A plain flag with no effect on the amounts or VAT values of this row.
        /// </summary>
        public bool IsInInvoice
        {
            get { return _isInInvoice; }
            set { _isInInvoice = value; }
        }
        public decimal VatAmount
        {
            get { return _vatAmount; }
            set { _vatAmount = value; }
        }
        public decimal NetAmountWithVat
        {
            get { return _netAmountWithVat; }
            set { _netAmountWithVat = value; }
        }
        public decimal NetAmountWithoutVat
        {
            get { return _netAmountWithoutVat; }
            set { _netAmountWithoutVat = value; }
        }
        public string OrderCustomerReference
        {
            get { return _orderCustomerReference; }
            set { _orderCustomerReference = value; }
        }
        public int? SalesOrderId
        {
            get { return _salesOrderId; }
            set { _salesOrderId = value; }
        }
        public decimal M2
        {
            get { return _m2; }
            set { _m2 = value; }
        }
        public decimal Kg
        {
            get { return _kg; }
            set { _kg = value; }
        }
        public decimal? RealWeight
        {
            get { return _realWeight; }
            set { _realWeight = value; }
        }

        /// <summary>
        /// Reference to the parent transaction. It is independent of ProductTransactionId, so
        /// setting one does not change the other. Both navigation members are virtual, so a derived
        /// type can override them.
        /// </summary>
        public virtual OutboundProductTransactionItem OutboundProductTransactionItem { get; set; }
        /// <summary>
        /// The setter is public, so assigning replaces the collection made in the constructor, and
        /// assigning null leaves the row with none. Adding an item here does not set that item's
        /// ProductTransactionRowId or its OutboundProductTransactionRowItem back-reference.
        /// </summary>
        public virtual ObservableCollection<OutboundProductTransactionRowPalletItem> OutboundProductTransactionRowPalletItems { get; set; }

    }
}
