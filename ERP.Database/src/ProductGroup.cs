/*
 * Describes one product group as a stored entity. It has scalar columns, each kept in a private
 * field and written through BaseEntity's SetProperty, and navigation references to measure units,
 * material, category, transaction type and combo box items. Most id columns pair with one of those
 * references, so the id and the navigation object describe the same link. The constructor sets the
 * starting values for a new group. The category collection lets a group link to many categories
 * besides the single ProductCategoryId.
 */
using System;

namespace ERP.Database
{
    public class ProductGroup : BaseEntity
    {
        /// <summary>
        /// The assignments go through the property setters, so SetProperty runs for each one during
        /// construction. Most of them restate the field's default (false or 0). Only
        /// EnabledDimensionsCount = 3 and CanEditProductCodeWhenUsed = true change a new group's
        /// starting state.
        /// </summary>
        public ProductGroup()
        {
            this.IsDeleted = false;
            this.EnabledDimensionsCount = 3;
            this.IsExternalLabelPrinting = false;
            this.LeadTime = 0;
            this.IsCQNeeded = false;
            this.IsSupplierLotNeeded = false;
            this.BlockZeroQuantityOnProductTransactions = false;
            this.CanEditProductCodeWhenUsed = true;
            this.EnableOrderStatusUnloads = false;
            // Starts empty rather than null, so callers can add categories to a new group straight
            // away. The setter is public, so a later assignment can still replace the collection
            // or set it to null.
            this.ProductGroupProductCategories = new System.Collections.ObjectModel.ObservableCollection<ProductGroupProductCategory>();
        }

        private int _id;
        /// <summary>
        /// Overrides the BaseEntity member, as IsDeleted, CreatedAt and UpdatedAt do below; this
        /// class only supplies the backing field.
        /// </summary>
        public override int Id { get { return _id; } set { SetProperty(ref _id, value); } }

        private string _code;
        public string Code { get { return _code; } set { SetProperty(ref _code, value); } }

        private string _description;
        public string Description { get { return _description; } set { SetProperty(ref _description, value); } }

        private bool _isUdcHandled;
        public bool IsUdcHandled { get { return _isUdcHandled; } set { SetProperty(ref _isUdcHandled, value); } }

        private bool _isProvisionalStockHandled;
        /// <summary>Whether an outbound row of the group may not take more than the stock it finds.</summary>
        public bool IsProvisionalStockHandled { get { return _isProvisionalStockHandled; } set { SetProperty(ref _isProvisionalStockHandled, value); } }

        /// <summary>
        /// Non-nullable, so a group with no main unit assigned holds 0 rather than null. The same
        /// holds for AlternativeMeasureUnitId, TreatmentId and MaterialId.
        /// </summary>
        private int _mainMeasureUnitId;
        public int MainMeasureUnitId { get { return _mainMeasureUnitId; } set { SetProperty(ref _mainMeasureUnitId, value); } }

        private int _alternativeMeasureUnitId;
        public int AlternativeMeasureUnitId { get { return _alternativeMeasureUnitId; } set { SetProperty(ref _alternativeMeasureUnitId, value); } }

        private int _treatmentId;
        public int TreatmentId { get { return _treatmentId; } set { SetProperty(ref _treatmentId, value); } }

        private bool _isLabelRequired;
        public bool IsLabelRequired { get { return _isLabelRequired; } set { SetProperty(ref _isLabelRequired, value); } }

        private bool _isDeleted;
        public override bool IsDeleted { get { return _isDeleted; } set { SetProperty(ref _isDeleted, value); } }

        private DateTime _createdAt;
        public override DateTime CreatedAt { get { return _createdAt; } set { SetProperty(ref _createdAt, value); } }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt { get { return _updatedAt; } set { SetProperty(ref _updatedAt, value); } }

        private int _materialId;
        public int MaterialId { get { return _materialId; } set { SetProperty(ref _materialId, value); } }

        private int _enabledDimensionsCount;
        /// <summary>
        /// Starts at 3 for new groups; the setter accepts any int, with no range check here.
        /// </summary>
        public int EnabledDimensionsCount { get { return _enabledDimensionsCount; } set { SetProperty(ref _enabledDimensionsCount, value); } }

        private string _externalCode;
        public string ExternalCode { get { return _externalCode; } set { SetProperty(ref _externalCode, value); } }

        /// <summary>
        /// The nullable ids in this class let a group leave a link unset, unlike the int ids above.
        /// They are this one, ValueMethodId, ProductCategoryId, FinalManagementId and
        /// DefaultOutboundTransactionTypeId.
        /// </summary>
        private int? _requirementManagementId;
        public int? RequirementManagementId { get { return _requirementManagementId; } set { SetProperty(ref _requirementManagementId, value); } }

        private int? _valueMethodId;
        public int? ValueMethodId { get { return _valueMethodId; } set { SetProperty(ref _valueMethodId, value); } }

        /// <summary>
        /// DecimalsNumber and PriceDecimalsNumber are separate counts, so the group's quantities
        /// and prices can use different precision. Neither is bounded here.
        /// </summary>
        private int _decimalsNumber;
        public int DecimalsNumber { get { return _decimalsNumber; } set { SetProperty(ref _decimalsNumber, value); } }

        private int _priceDecimalsNumber;
        public int PriceDecimalsNumber { get { return _priceDecimalsNumber; } set { SetProperty(ref _priceDecimalsNumber, value); } }

        /// <summary>
        /// A single category link, kept apart from the ProductGroupProductCategories join
        /// collection; nothing here keeps the two consistent.
        /// </summary>
        private int? _productCategoryId;
        public int? ProductCategoryId { get { return _productCategoryId; } set { SetProperty(ref _productCategoryId, value); } }

        private bool _isExternalLabelPrinting;
        public bool IsExternalLabelPrinting { get { return _isExternalLabelPrinting; } set { SetProperty(ref _isExternalLabelPrinting, value); } }

        /// <summary>
        /// Defaults to 0; this class does not fix the unit of the value.
        /// </summary>
        private int _leadTime;
        public int LeadTime { get { return _leadTime; } set { SetProperty(ref _leadTime, value); } }

        private bool _excludeFromInventory;
        public bool ExcludeFromInventory { get { return _excludeFromInventory; } set { SetProperty(ref _excludeFromInventory, value); } }

        /// <summary>
        /// Null leaves the expiration count unset, which is distinct from 0.
        /// </summary>
        private int? _expirationDays;
        public int? ExpirationDays { get { return _expirationDays; } set { SetProperty(ref _expirationDays, value); } }

        private int? _finalManagementId;
        public int? FinalManagementId { get { return _finalManagementId; } set { SetProperty(ref _finalManagementId, value); } }

        private bool _isCQNeeded;
        public bool IsCQNeeded { get { return _isCQNeeded; } set { SetProperty(ref _isCQNeeded, value); } }

        private bool _isSupplierLotNeeded;
        public bool IsSupplierLotNeeded { get { return _isSupplierLotNeeded; } set { SetProperty(ref _isSupplierLotNeeded, value); } }

        private int? _defaultOutboundTransactionTypeId;
        public int? DefaultOutboundTransactionTypeId { get { return _defaultOutboundTransactionTypeId; } set { SetProperty(ref _defaultOutboundTransactionTypeId, value); } }

        private bool _blockZeroQuantityOnProductTransactions;
        public bool BlockZeroQuantityOnProductTransactions { get { return _blockZeroQuantityOnProductTransactions; } set { SetProperty(ref _blockZeroQuantityOnProductTransactions, value); } }

        private bool _canEditProductCodeWhenUsed;
        public bool CanEditProductCodeWhenUsed { get { return _canEditProductCodeWhenUsed; } set { SetProperty(ref _canEditProductCodeWhenUsed, value); } }

        /// <summary>
        /// The three nullable waste-percent fields are declared here beside
        /// _enableOrderStatusUnloads but are exposed through the multi-line properties that follow.
        /// </summary>
        private bool _enableOrderStatusUnloads;
        private decimal? _characterizedDryWastePercent;
        private decimal? _originalDryWastePercent;
        private decimal? _returnedDryWastePercent;
        public bool EnableOrderStatusUnloads { get { return _enableOrderStatusUnloads; } set { SetProperty(ref _enableOrderStatusUnloads, value); } }

        public decimal? CharacterizedDryWastePercent
        {
            get { return _characterizedDryWastePercent; }
            // Passes the property name explicitly with nameof, where the one-line properties use
            // SetProperty's shorter overload. A null value stays distinct from 0.
            set { SetProperty(ref _characterizedDryWastePercent, value, nameof(CharacterizedDryWastePercent)); }
        }

        public decimal? OriginalDryWastePercent
        {
            get { return _originalDryWastePercent; }
            set { SetProperty(ref _originalDryWastePercent, value, nameof(OriginalDryWastePercent)); }
        }

        public decimal? ReturnedDryWastePercent
        {
            get { return _returnedDryWastePercent; }
            set { SetProperty(ref _returnedDryWastePercent, value, nameof(ReturnedDryWastePercent)); }
        }

        /// <summary>
        /// The navigation properties are plain auto-properties, so setting them bypasses
        /// SetProperty, unlike the id columns they correspond to.
        /// </summary>
        public virtual ComboBoxItem TreatmentIdComboBoxItem { get; set; }
        public virtual MeasureUnit MainMeasureUnit { get; set; }
        public virtual MeasureUnit AlternativeMeasureUnit { get; set; }
        public virtual Material Material { get; set; }
        public virtual ComboBoxItem RequirementManagementsComboBoxItem { get; set; }
        public virtual ComboBoxItem ValueMethodIdComboBoxItem { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
        public virtual System.Collections.ObjectModel.ObservableCollection<ProductGroupProductCategory> ProductGroupProductCategories { get; set; }
        public virtual ComboBoxItem FinalManagementIdComboBoxItem { get; set; }
        public virtual TransactionType DefaultOutboundTransactionType { get; set; }
    }
}
