/*
 * Describes one material requirement as a flat set of ids, quantities, prices and flags, each
 * stored through BaseEntity's SetProperty. Quantities appear in three unit pairs: main,
 * alternative and invoice. Links to other entities are kept twice, once as an id and once as a
 * virtual navigation property, but only some ids have a navigation. FatherRequirementId and
 * FatherRequirement let requirements form a parent-child chain of the same type.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A material requirement: product, quantities, prices, supplier and the order rows it serves.
    /// </summary>
    public class Requirement : BaseEntity
    {
        /// <summary>
        /// The alternative unit id is a plain int, so it reads 0 until set, whereas the main unit
        /// id below is nullable.
        /// </summary>
        private int _alternativeMeasureUnitId;
        private decimal _alternativeQuantity;
        private int? _applicantUserId;
        private bool _canBePurchased;
        private int? _cleaningNumber;
        private DateTime? _deliveryDate;
        private int? _depositId;
        /// <summary>
        /// Both discounts are non-nullable decimals, so an unset requirement carries 0 for each
        /// rather than null.
        /// </summary>
        private decimal _discount1;
        private decimal _discount2;
        private int? _estimatedAssemblyTime;
        /// <summary>
        /// Points to another Requirement, and the same link is exposed as FatherRequirement. A null
        /// value leaves the requirement with no parent.
        /// </summary>
        private int? _fatherRequirementId;
        private int? _grantingUserId;
        private int? _holesNumber;
        private int? _inChargeUserId;
        /// <summary>
        /// The invoice unit and quantity form a third pair alongside the main and alternative
        /// pairs. Only the invoice and main units have navigation properties.
        /// </summary>
        private int _invoiceMeasureUnitId;
        private decimal _invoiceQuantity;
        private decimal? _invoiceValuePerUnit;
        private bool _isScored;
        private bool _isSubcontractorWork;
        /// <summary>
        /// The main unit id is nullable while MainQuantity is not, so a quantity can be present
        /// with no unit recorded.
        /// </summary>
        private int? _mainMeasureUnitId;
        private decimal _mainQuantity;
        /// <summary>
        /// NumberOut is an int? while NumberIn further down is a decimal?, so the two counts do not
        /// share a type.
        /// </summary>
        private int? _numberOut;
        private int? _plantId;
        private decimal? _preExpensePerUnit;
        private int _productId;
        private int? _productionOrderRowId;
        private int? _purchaseOrderRowId;
        private string _purchaseReference;
        /// <summary>
        /// This is a non-nullable DateTime, so an unset requirement holds DateTime.MinValue here,
        /// even when PurchaseReference is null.
        /// </summary>
        private DateTime _purchaseReferenceDate;
        private string _purchaseReferenceRow;
        private int? _qualitySupplierId;
        private decimal _requestedQuantity;
        private int _sequence;
        private int? _seriesId;
        /// <summary>
        /// StatusId is a required int, and StatusIdComboBoxItemId below is a separate nullable id.
        /// The StatusIdComboBoxItem navigation follows the nullable one, not StatusId.
        /// </summary>
        private int _statusId;
        private int? _statusIdComboBoxItemId;
        private int? _subcontractorWorkId;
        private int? _supplierId;
        /// <summary>
        /// An unset Type holds the enum member whose value is 0.
        /// </summary>
        private RequirementTypeEnum _type;
        /// <summary>
        /// ValuePerUnit and InvoiceValuePerUnit are nullable, so a missing price reads as null, not
        /// 0.
        /// </summary>
        private decimal? _valuePerUnit;
        private decimal? _numberIn;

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

        public int? ApplicantUserId
        {
            get { return _applicantUserId; }
            set { SetProperty(ref _applicantUserId, value); }
        }

        public bool CanBePurchased
        {
            get { return _canBePurchased; }
            set { SetProperty(ref _canBePurchased, value); }
        }

        public int? CleaningNumber
        {
            get { return _cleaningNumber; }
            set { SetProperty(ref _cleaningNumber, value); }
        }

        public DateTime? DeliveryDate
        {
            get { return _deliveryDate; }
            set { SetProperty(ref _deliveryDate, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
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

        public int? EstimatedAssemblyTime
        {
            get { return _estimatedAssemblyTime; }
            set { SetProperty(ref _estimatedAssemblyTime, value); }
        }

        public int? FatherRequirementId
        {
            get { return _fatherRequirementId; }
            set { SetProperty(ref _fatherRequirementId, value); }
        }

        public int? GrantingUserId
        {
            get { return _grantingUserId; }
            set { SetProperty(ref _grantingUserId, value); }
        }

        public int? HolesNumber
        {
            get { return _holesNumber; }
            set { SetProperty(ref _holesNumber, value); }
        }

        public int? InChargeUserId
        {
            get { return _inChargeUserId; }
            set { SetProperty(ref _inChargeUserId, value); }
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

        public bool IsScored
        {
            get { return _isScored; }
            set { SetProperty(ref _isScored, value); }
        }

        public bool IsSubcontractorWork
        {
            get { return _isSubcontractorWork; }
            set { SetProperty(ref _isSubcontractorWork, value); }
        }

        public int? MainMeasureUnitId
        {
            get { return _mainMeasureUnitId; }
            set { SetProperty(ref _mainMeasureUnitId, value); }
        }

        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { SetProperty(ref _mainQuantity, value); }
        }

        public int? NumberOut
        {
            get { return _numberOut; }
            set { SetProperty(ref _numberOut, value); }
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

        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value); }
        }

        public string PurchaseReference
        {
            get { return _purchaseReference; }
            set { SetProperty(ref _purchaseReference, value); }
        }

        public DateTime PurchaseReferenceDate
        {
            get { return _purchaseReferenceDate; }
            set { SetProperty(ref _purchaseReferenceDate, value); }
        }

        public string PurchaseReferenceRow
        {
            get { return _purchaseReferenceRow; }
            set { SetProperty(ref _purchaseReferenceRow, value); }
        }

        public int? QualitySupplierId
        {
            get { return _qualitySupplierId; }
            set { SetProperty(ref _qualitySupplierId, value); }
        }

        public decimal RequestedQuantity
        {
            get { return _requestedQuantity; }
            set { SetProperty(ref _requestedQuantity, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public int StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        public int? StatusIdComboBoxItemId
        {
            get { return _statusIdComboBoxItemId; }
            set { SetProperty(ref _statusIdComboBoxItemId, value); }
        }

        public int? SubcontractorWorkId
        {
            get { return _subcontractorWorkId; }
            set { SetProperty(ref _subcontractorWorkId, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public RequirementTypeEnum Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public decimal? ValuePerUnit
        {
            get { return _valuePerUnit; }
            set { SetProperty(ref _valuePerUnit, value); }
        }

        public decimal? NumberIn
        {
            get { return _numberIn; }
            set { SetProperty(ref _numberIn, value); }
        }

        /// <summary>
        /// Navigation properties appear only for some ids. AlternativeMeasureUnitId, DepositId,
        /// PlantId, SeriesId, the user ids and several others have no counterpart here.
        /// </summary>
        public virtual MeasureUnit InvoiceMeasureUnit { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        public virtual Product Product { get; set; }
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
        public virtual Supplier Supplier { get; set; }
        /// <summary>
        /// Self-reference that matches FatherRequirementId. Following it repeatedly walks up the
        /// chain of parent requirements.
        /// </summary>
        public virtual Requirement FatherRequirement { get; set; }
    }
}
