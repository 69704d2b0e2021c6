/*
 * Holds one line of a purchase order: the product and an optional category, three descriptions and
 * three dimensions, quantities in main, alternative and invoice measure units, unit prices and
 * discounts, a delivery date, and links to requirements, production order rows, subcontractor work
 * and quality suppliers. PurchaseOrderId and RowNumber place the row within its order. The
 * constructor creates four empty child collections for arrivals, passive charges, product
 * transaction rows and reminders. Scalar setters pass their backing field to the inherited
 * SetProperty, and several keys, such as PlantId, VatId, CertificationId and DestinationDepositId,
 * have no navigation property.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A purchase order row: product, descriptions, sizes, quantities, prices and delivery, with its arrivals.
    /// </summary>
    public class PurchaseOrderRow : BaseEntity
    {
        /// <summary>
        /// Quantity is held in three units at once, main, alternative and invoice, and each is a
        /// required unit id paired with its own decimal quantity; the three are stored
        /// independently, and nothing in this class converts between them.
        /// </summary>
        private int _alternativeMeasureUnitId;
        private decimal _alternativeQuantity;
        /// <summary>
        /// Optional links use nullable ids, so null leaves the row without a certification or cost
        /// center; CostCenters is the navigation object for CostCenterId.
        /// </summary>
        private int? _certificationId;
        private int? _costCenterId;
        /// <summary>
        /// Required int, so it reads as 0 until set.
        /// </summary>
        private int _declarationId;
        /// <summary>
        /// Nullable, so a row may have no delivery date, which is distinct from DateTime.MinValue.
        /// </summary>
        private DateTime? _deliveryDate;
        /// <summary>
        /// Three free-text description fields, with no length or content rule in this class.
        /// </summary>
        private string _description1;
        private string _description2;
        private string _description3;
        /// <summary>
        /// All three dimensions default to zero, so a row with no size set reads as 0 by 0 by 0
        /// rather than null.
        /// </summary>
        private decimal _dimension1;
        private decimal _dimension2;
        private decimal _dimension3;
        /// <summary>
        /// Percent-style fields that default to zero, alongside DiscountAmount, which is nullable
        /// and can therefore be absent rather than zero.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        private decimal? _discountAmount;
        /// <summary>
        /// The invoice unit price is kept both as a plain value and as an exchanged value, both
        /// nullable and set independently; ValuePerUnit is a further nullable price held
        /// separately.
        /// </summary>
        private decimal? _exchangedInvoiceValuePerUnit;
        /// <summary>
        /// Nullable integer, so grammage can be left unset but cannot hold a fractional value.
        /// </summary>
        private int? _grammage;
        private int _invoiceMeasureUnitId;
        private decimal _invoiceQuantity;
        private decimal? _invoiceValuePerUnit;
        /// <summary>
        /// Defaults to false on a new row, and nothing in this class changes it.
        /// </summary>
        private bool _isClosed;
        private int _mainMeasureUnitId;
        private decimal _mainQuantity;
        /// <summary>
        /// The manufacturer supplier and the quality supplier are separate optional keys; only
        /// QualitySupplierId has a navigation property, QualitySupplier.
        /// </summary>
        private int? _manufacturerSupplierId;
        private string _notes;
        private int? _plantId;
        /// <summary>
        /// Nullable per-unit extra cost, stored apart from ValuePerUnit and not added to it here.
        /// </summary>
        private decimal? _preExpensePerUnit;
        private int? _productCategoryId;
        private int _productId;
        /// <summary>
        /// Optional key behind the ProductionOrderRow navigation object.
        /// </summary>
        private int? _productionOrderRowId;
        /// <summary>
        /// Required parent key; the PurchaseOrder navigation object and the parent's
        /// PurchaseOrderRows collection express the same link.
        /// </summary>
        private int _purchaseOrderId;
        /// <summary>
        /// Reference text, reference row and reference date are all optional: the strings start as
        /// null, and the date is nullable.
        /// </summary>
        private string _purchaseReference;
        private DateTime? _purchaseReferenceDate;
        private string _purchaseReferenceRow;
        private int? _purchaseRequestId;
        private int? _qualitySupplierId;
        private int? _requirementId;
        /// <summary>
        /// Position of the row within its order; it is not assigned in this class, so a new row
        /// holds 0 until set.
        /// </summary>
        private int _rowNumber;
        /// <summary>
        /// Optional key behind the SubContractorWork navigation object.
        /// </summary>
        private int? _subcontractorWorkId;
        private decimal? _valuePerUnit;
        private int? _vatId;
        /// <summary>
        /// Optional deposit id for this row, stored apart from the order header's required
        /// DepositId.
        /// </summary>
        private int? _destinationDepositId;

        /// <summary>
        /// Creates the four child collections empty so callers can add items straight away; every
        /// collection setter is public, so a collection can still be swapped for another.
        /// </summary>
        public PurchaseOrderRow()
        {
            Arrivals = new ObservableCollection<Arrival>();
            PassiveCharges = new ObservableCollection<PassiveCharge>();
            ProductTransactionRows = new ObservableCollection<ProductTransactionRow>();
            PurchaseOrderRowReminders = new ObservableCollection<PurchaseOrderRowReminder>();
        }

        public int AlternativeMeasureUnitId
        {
            get { return _alternativeMeasureUnitId; }
            set { SetProperty(ref _alternativeMeasureUnitId, value); }
        }

        public decimal AlternativeQuantity
        {
            get { return _alternativeQuantity; }
            set { SetProperty(ref _alternativeQuantity, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public int? CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value); }
        }

        public int DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
        }

        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
            set { SetProperty(ref _deliveryDate, value); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value); }
        }

        public decimal Dimension1
        {
            get { return _dimension1; }
            set { SetProperty(ref _dimension1, value); }
        }

        public decimal Dimension2
        {
            get { return _dimension2; }
            set { SetProperty(ref _dimension2, value); }
        }

        public decimal Dimension3
        {
            get { return _dimension3; }
            set { SetProperty(ref _dimension3, value); }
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

        public decimal? DiscountAmount
        {
            get { return _discountAmount; }
            set { SetProperty(ref _discountAmount, value); }
        }

        public decimal? ExchangedInvoiceValuePerUnit
        {
            get { return _exchangedInvoiceValuePerUnit; }
            set { SetProperty(ref _exchangedInvoiceValuePerUnit, value); }
        }

        public int? Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value); }
        }

        public int InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value); }
        }

        public decimal InvoiceQuantity
        {
            get { return _invoiceQuantity; }
            set { SetProperty(ref _invoiceQuantity, value); }
        }

        public decimal? InvoiceValuePerUnit
        {
            get { return _invoiceValuePerUnit; }
            set { SetProperty(ref _invoiceValuePerUnit, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public int MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value); }
        }

        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value); }
        }

        public int? ManufacturerSupplierId
        {
            get { return _manufacturerSupplierId; }
            set { SetProperty(ref _manufacturerSupplierId, value); }
        }

        public string Notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value); }
        }

        public decimal? PreExpensePerUnit
        {
            get { return _preExpensePerUnit; }
            set { SetProperty(ref _preExpensePerUnit, value); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value); }
        }

        public int PurchaseOrderId
        {
            get { return _purchaseOrderId; }
            set { SetProperty(ref _purchaseOrderId, value); }
        }

        public string PurchaseReference
        {
            get { return _purchaseReference; }
            set { SetProperty(ref _purchaseReference, value); }
        }

        public DateTime? PurchaseReferenceDate
        {
            get { return _purchaseReferenceDate; }
            set { SetProperty(ref _purchaseReferenceDate, value); }
        }

        public string PurchaseReferenceRow
        {
            get { return _purchaseReferenceRow; }
            set { SetProperty(ref _purchaseReferenceRow, value); }
        }

        public int? PurchaseRequestId
        {
            get { return _purchaseRequestId; }
            set { SetProperty(ref _purchaseRequestId, value); }
        }


        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value); }
        }

        public int? RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value); }
        }

        public int? DestinationDepositId
        {
            get { return _destinationDepositId; }
            set { SetProperty(ref _destinationDepositId, value); }
        }

        public virtual MeasureUnit AlternativeMeasureUnit { get; set; }
        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        public virtual Product Product { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual PurchaseOrder PurchaseOrder { get; set; }
        public virtual Requirement Requirement { get; set; }
        public virtual ObservableCollection<Arrival> Arrivals { get; set; }
        public virtual ObservableCollection<PassiveCharge> PassiveCharges { get; set; }
        public virtual ObservableCollection<ProductTransactionRow> ProductTransactionRows { get; set; }
        public virtual ObservableCollection<PurchaseOrderRowReminder> PurchaseOrderRowReminders { get; set; }
        public virtual SubcontractorWork SubContractorWork { get; set; }
        public virtual QualitySupplier QualitySupplier { get; set; }
        /// <summary>
        /// Navigation object for CostCenterId; it is a single CostCenter even though the name is
        /// plural.
        /// </summary>
        public virtual CostCenter CostCenters { get; set; }
    }
}
