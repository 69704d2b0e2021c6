using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Requirement : BaseEntity
    {
        private int _alternativeMeasureUnitId;
        private decimal _alternativeQuantity;
        private int? _applicantUserId;
        private bool _canBePurchased;
        private int? _cleaningNumber;
        private DateTime? _deliveryDate;
        private int? _depositId;
        private decimal _discount1;
        private decimal _discount2;
        private int? _estimatedAssemblyTime;
        private int? _fatherRequirementId;
        private int? _grantingUserId;
        private int? _holesNumber;
        private int? _inChargeUserId;
        private int _invoiceMeasureUnitId;
        private decimal _invoiceQuantity;
        private decimal? _invoiceValuePerUnit;
        private bool _isScored;
        private bool _isSubcontractorWork;
        private int? _mainMeasureUnitId;
        private decimal _mainQuantity;
        private int? _numberOut;
        private int? _plantId;
        private decimal? _preExpensePerUnit;
        private int _productId;
        private int? _productionOrderRowId;
        private int? _purchaseOrderRowId;
        private string _purchaseReference;
        private DateTime _purchaseReferenceDate;
        private string _purchaseReferenceRow;
        private int? _qualitySupplierId;
        private decimal _requestedQuantity;
        private int _sequence;
        private int? _seriesId;
        private int _statusId;
        private int? _statusIdComboBoxItemId;
        private int? _subcontractorWorkId;
        private int? _supplierId;
        private RequirementTypeEnum _type;
        private decimal? _valuePerUnit;
        private decimal? _numberIn;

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

        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set { SetProperty(ref _applicantUserId, value, nameof(ApplicantUserId)); }
        }

        public bool CanBePurchased
        {
            get { return _canBePurchased; }
            set { SetProperty(ref _canBePurchased, value, nameof(CanBePurchased)); }
        }

        public int? CleaningNumber
        {
            get { return _cleaningNumber; }
            set { SetProperty(ref _cleaningNumber, value, nameof(CleaningNumber)); }
        }

        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
            set { SetProperty(ref _deliveryDate, value, nameof(DeliveryDate)); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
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

        public int? EstimatedAssemblyTime
        {
            get { return _estimatedAssemblyTime; }
            set { SetProperty(ref _estimatedAssemblyTime, value, nameof(EstimatedAssemblyTime)); }
        }

        public int? FatherRequirementId
        {
            get { return _fatherRequirementId; }
            set { SetProperty(ref _fatherRequirementId, value, nameof(FatherRequirementId)); }
        }

        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set { SetProperty(ref _grantingUserId, value, nameof(GrantingUserId)); }
        }

        public int? HolesNumber
        {
            get { return _holesNumber; }
            set { SetProperty(ref _holesNumber, value, nameof(HolesNumber)); }
        }

        public int? InChargeUserId
        {
            get { return _inChargeUserId; }
            set { SetProperty(ref _inChargeUserId, value, nameof(InChargeUserId)); }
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

        public bool IsScored
        {
            get { return _isScored; }
            set { SetProperty(ref _isScored, value, nameof(IsScored)); }
        }

        public bool IsSubcontractorWork
        {
            get { return _isSubcontractorWork; }
            set { SetProperty(ref _isSubcontractorWork, value, nameof(IsSubcontractorWork)); }
        }

        public int? MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value, nameof(MainMeasureUnitId)); }
        }

        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value, nameof(MainQuantity)); }
        }

        public int? NumberOut
        {
            get { return _numberOut; }
            set { SetProperty(ref _numberOut, value, nameof(NumberOut)); }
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

        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value, nameof(PurchaseOrderRowId)); }
        }

        public string PurchaseReference
        {
            get { return _purchaseReference; }
            set { SetProperty(ref _purchaseReference, value, nameof(PurchaseReference)); }
        }

        public DateTime PurchaseReferenceDate
        {
            get { return _purchaseReferenceDate; }
            set { SetProperty(ref _purchaseReferenceDate, value, nameof(PurchaseReferenceDate)); }
        }

        public string PurchaseReferenceRow
        {
            get { return _purchaseReferenceRow; }
            set { SetProperty(ref _purchaseReferenceRow, value, nameof(PurchaseReferenceRow)); }
        }

        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value, nameof(QualitySupplierId)); }
        }

        public decimal RequestedQuantity
        {
            get { return _requestedQuantity; }
            set { SetProperty(ref _requestedQuantity, value, nameof(RequestedQuantity)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value, nameof(SeriesId)); }
        }

        public int StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value, nameof(StatusId)); }
        }

        public int? StatusIdComboBoxItemId
        {
            get { return _statusIdComboBoxItemId; }
            set { SetProperty(ref _statusIdComboBoxItemId, value, nameof(StatusIdComboBoxItemId)); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value, nameof(SubcontractorWorkId)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public RequirementTypeEnum Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value, nameof(ValuePerUnit)); }
        }

        public decimal? NumberIn
        {
            get { return _numberIn; }
            set { SetProperty(ref _numberIn, value, nameof(NumberIn)); }
        }

        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        public virtual Product Product { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
        public virtual Supplier Supplier { get; set; }
        public virtual Requirement FatherRequirement { get; set; }
    }
}
