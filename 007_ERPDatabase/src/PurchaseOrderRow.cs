using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseOrderRow : BaseEntity
    {
        private int _alternativeMeasureUnitId;
        private decimal _alternativeQuantity;
        private int? _certificationId;
        private int? _costCenterId;
        private int _declarationId;
        private DateTime? _deliveryDate;
        private string _description1;
        private string _description2;
        private string _description3;
        private decimal _dimension1;
        private decimal _dimension2;
        private decimal _dimension3;
        private decimal _discount1;
        private decimal _discount2;
        private decimal? _discountAmount;
        private decimal? _exchangedInvoiceValuePerUnit;
        private int? _grammage;
        private int _invoiceMeasureUnitId;
        private decimal _invoiceQuantity;
        private decimal? _invoiceValuePerUnit;
        private bool _isClosed;
        private int _mainMeasureUnitId;
        private decimal _mainQuantity;
        private int? _manufacturerSupplierId;
        private string _notes;
        private int? _plantId;
        private decimal? _preExpensePerUnit;
        private int? _productCategoryId;
        private int _productId;
        private int? _productionOrderRowId;
        private int _purchaseOrderId;
        private string _purchaseReference;
        private DateTime? _purchaseReferenceDate;
        private string _purchaseReferenceRow;
        private int? _purchaseRequestId;
        private int? _qualitySupplierId;
        private int? _requirementId;
        private int _rowNumber;
        private int? _subcontractorWorkId;
        private decimal? _valuePerUnit;
        private int? _vatId;
        private int? _destinationDepositId;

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
            set { SetProperty(ref _alternativeMeasureUnitId, value, nameof(AlternativeMeasureUnitId)); }
        }

        public decimal AlternativeQuantity
        {
            get { return _alternativeQuantity; }
            set { SetProperty(ref _alternativeQuantity, value, nameof(AlternativeQuantity)); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value, nameof(CertificationId)); }
        }

        public int? CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value, nameof(CostCenterId)); }
        }

        public int DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value, nameof(DeclarationId)); }
        }

        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
            set { SetProperty(ref _deliveryDate, value, nameof(DeliveryDate)); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value, nameof(Description1)); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value, nameof(Description2)); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value, nameof(Description3)); }
        }

        public decimal Dimension1
        {
            get { return _dimension1; }
            set { SetProperty(ref _dimension1, value, nameof(Dimension1)); }
        }

        public decimal Dimension2
        {
            get { return _dimension2; }
            set { SetProperty(ref _dimension2, value, nameof(Dimension2)); }
        }

        public decimal Dimension3
        {
            get { return _dimension3; }
            set { SetProperty(ref _dimension3, value, nameof(Dimension3)); }
        }

        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value, nameof(Discount1)); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value, nameof(Discount2)); }
        }

        public decimal? DiscountAmount
        {
            get { return _discountAmount; }
            set { SetProperty(ref _discountAmount, value, nameof(DiscountAmount)); }
        }

        public decimal? ExchangedInvoiceValuePerUnit
        {
            get { return _exchangedInvoiceValuePerUnit; }
            set { SetProperty(ref _exchangedInvoiceValuePerUnit, value, nameof(ExchangedInvoiceValuePerUnit)); }
        }

        public int? Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value, nameof(Grammage)); }
        }

        public int InvoiceMeasureUnitId
        {
            get { return _invoiceMeasureUnitId; }
            set { SetProperty(ref _invoiceMeasureUnitId, value, nameof(InvoiceMeasureUnitId)); }
        }

        public decimal InvoiceQuantity
        {
            get { return _invoiceQuantity; }
            set { SetProperty(ref _invoiceQuantity, value, nameof(InvoiceQuantity)); }
        }

        public decimal? InvoiceValuePerUnit
        {
            get { return _invoiceValuePerUnit; }
            set { SetProperty(ref _invoiceValuePerUnit, value, nameof(InvoiceValuePerUnit)); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value, nameof(IsClosed)); }
        }

        public int MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value, nameof(MainMeasureUnitId)); }
        }

        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value, nameof(MainQuantity)); }
        }

        public int? ManufacturerSupplierId
        {
            get { return _manufacturerSupplierId; }
            set { SetProperty(ref _manufacturerSupplierId, value, nameof(ManufacturerSupplierId)); }
        }

        public string Notes
        {
            get { return _notes; }
            set { SetProperty(ref _notes, value, nameof(Notes)); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value, nameof(PlantId)); }
        }

        public decimal? PreExpensePerUnit
        {
            get { return _preExpensePerUnit; }
            set { SetProperty(ref _preExpensePerUnit, value, nameof(PreExpensePerUnit)); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value, nameof(ProductCategoryId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value, nameof(ProductionOrderRowId)); }
        }

        public int PurchaseOrderId
        {
            get { return _purchaseOrderId; }
            set { SetProperty(ref _purchaseOrderId, value, nameof(PurchaseOrderId)); }
        }

        public string PurchaseReference
        {
            get { return _purchaseReference; }
            set { SetProperty(ref _purchaseReference, value, nameof(PurchaseReference)); }
        }

        public DateTime? PurchaseReferenceDate
        {
            get { return _purchaseReferenceDate; }
            set { SetProperty(ref _purchaseReferenceDate, value, nameof(PurchaseReferenceDate)); }
        }

        public string PurchaseReferenceRow
        {
            get { return _purchaseReferenceRow; }
            set { SetProperty(ref _purchaseReferenceRow, value, nameof(PurchaseReferenceRow)); }
        }

        public int? PurchaseRequestId
        {
            get { return _purchaseRequestId; }
            set { SetProperty(ref _purchaseRequestId, value, nameof(PurchaseRequestId)); }
        }


        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value, nameof(QualitySupplierId)); }
        }

        public int? RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value, nameof(RequirementId)); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value, nameof(RowNumber)); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value, nameof(SubcontractorWorkId)); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value, nameof(ValuePerUnit)); }
        }

        public int? VatId
        {
            get { return _vatId; }
            set { SetProperty(ref _vatId, value, nameof(VatId)); }
        }

        public int? DestinationDepositId
        {
            get { return _destinationDepositId; }
            set { SetProperty(ref _destinationDepositId, value, nameof(DestinationDepositId)); }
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
    }
}
