/*
 * Builds the product search filter: a list of filterable fields, each pairing a predicate over
 * ProductDynaSearchItem with a resource label and optional flags. Text predicates test whether a
 * product value contains MixedFilterString. Id predicates compare against nullable selected ids,
 * and a null selection lets every product through. The predicates read this view model's
 * properties each time they run, so changing a property changes the next filtering without
 * rebuilding the list. InitializeViewModel and CleanUpProperties set or reset those ids, while the
 * filter delegate given to the constructor is passed to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ProductsView;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CostCenters;
using ERP.Database.DynaSearchs;

namespace ERP.Core.ViewModels.ProductsView
{
    /// <summary>
    /// DynaSearchFilter de la classe Product
    /// </summary>
    public class ProductsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductDynaSearchItem>
    {
        #region Members
        /// <summary>
        /// Filled on the first read of FilterableFields and reused after that, so the same field
        /// instances stay in use for the life of this view model.
        /// </summary>
        private List<FilterableDynaSearchField<ProductDynaSearchItem>> _filterableFields;

        /// <summary>
        /// Each nullable id below is a selection from the filter UI, and null means no restriction
        /// for the matching predicate.
        /// </summary>
        private int? _productGroupId;
        private int? _productCategoryId;
        private int? _statusId;
        private int? _customerId;
        private int? _supplierId;
        /// <summary>
        /// Both null and 0 mean no business unit restriction in its predicate.
        /// </summary>
        private int? _businessUnitId;
        /// <summary>
        /// Created on first access through CostCenterSelectionViewModel, and then kept.
        /// </summary>
        private CostCenterSelectionViewModel _costCenterSelectionViewModel;

        private System.Windows.Controls.UserControl _advancedFilter;
        #endregion

        #region Properties

        /// <summary>
        /// Filtrable filed dans SearchTerm
        /// </summary>
        public override List<FilterableDynaSearchField<ProductDynaSearchItem>> FilterableFields
        {
            get
            {
                // The lambdas capture this instance rather than copies of the ids, so building the
                // list once is enough.
                if (_filterableFields is null)
                {
                    // Text entries use string.Contains, which is an ordinal, case-sensitive match.
                    // Grammage is turned into text first, so a grammage of 80 matches the filter
                    // "8". Flag arguments are passed as given, and their meaning belongs to
                    // FilterableDynaSearchField.
                    _filterableFields = new List<FilterableDynaSearchField<ProductDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.ProductCode.Contains(MixedFilterString),
                            Resources.Entities_Default_Properties_Code_Label, true),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.ExternalCode.Contains(MixedFilterString),
                            Resources.Entities_Default_Properties_ExternalCode_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.Description1.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_Description_Label, true),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.Description2.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_Description2_Label),       

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.Description3.Contains(MixedFilterString),
                            Resources.Entities_Product_Properties_Description3_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product  => product.ProductDimensions.Contains(MixedFilterString),
                            Resources.Entities_Default_Properties_Dimensions_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.Grammage.ToString().Contains(MixedFilterString),Resources.Entities_Product_Properties_Grammage_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.ProductCustomerReferences.ToString().Contains(MixedFilterString),Resources.Entities_SalesOrder_Properties_CustomerReference_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.ProductGroupId == ProductGroupId || ProductGroupId == null,
                            Resources.Entities_Product_Properties_ProductGroup_Label, false, true),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.ProductCategoryId == ProductCategoryId || ProductCategoryId == null,
                            Resources.Entities_Product_Properties_CommodityCategory_Label, false, true),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.StatusId == StatusId || StatusId == null,
                            Resources.Entities_Products_Properties_ProductStatus_Label,true,true),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => CustomerId == null || (CustomerId != null && product.CustomerIds.Contains(StringCustomerId)), Resources.Entities_Default_Properties_Customer_Label, false, true),
                        
                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => SupplierId == null || (SupplierId != null && product.SupplierIds.Contains(StringSupplierId)),
                            Resources.ComboBoxes_CustomerTypes_Items_Supplier, false, true),
                        
                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.LocationCode.Contains(MixedFilterString),
                            Resources.Entities_DepositLocation_Properties_DepositLocation_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product=>product.ProductSupplierReferences.ToString().Contains(MixedFilterString),Resources.Entities_AlarmStocks_Properties_ProductSupplierReference_Label),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                            product => product.ProductCostCenterItems.Any(y => CostCenterSelectionViewModel.SelectedIds.Contains(y.CostCenterId)),
                            Resources.Entities_CostCenter_CostCenter_Label, false, true),

                        new FilterableDynaSearchField<ProductDynaSearchItem>(
                                    product => ((BusinessUnitId != null && BusinessUnitId != 0) && product.BusinessUnitId == BusinessUnitId) || (BusinessUnitId == 0 || BusinessUnitId == null),
                                    Resources.Entities_BomDetail_Properties_BusinessUnit,true,true),
                    };
                }

                // Later calls return the cached list built above.
                return _filterableFields;
            }
        }
        /// <summary>
        ///     Id de groupe de produit
        /// </summary>
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                // Raises the change notification so bound controls pick up the new value. The
                // setters below follow the same pattern.
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        /// <summary>
        ///     Id de categorie de produit
        /// </summary>
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                // Nothing here triggers filtering; the category predicate only reads this value
                // when the fields are next evaluated.
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        ///     Id de statut
        /// </summary>
        public int? StatusId
        {
            get => _statusId;
            set
            {
                _statusId = value;
                NotifyPropertyChanged(nameof(StatusId));
            }
        }

        /// <summary>
        ///     Id du client
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                // The customer predicate reads this through StringCustomerId, so both values
                // change together.
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        /// <summary>
        ///     Id du Fournisseur
        /// </summary>
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }
        /// <summary>
        ///     Id de la Unité organisationnelle
        /// </summary>
        public int? BusinessUnitId
        {
            get => _businessUnitId;
            set
            {
                // Setting 0 has the same effect as null in the business unit predicate. With 3, a
                // product whose BusinessUnitId is 3 passes and one with 4 fails.
                _businessUnitId = value;
                NotifyPropertyChanged(nameof(BusinessUnitId));
            }
        }

        /// <summary>
        /// Wraps the id in commas so that the match against product.CustomerIds only succeeds when
        /// the id is bounded by commas. For CustomerId 12, ",12," is found in ",5,12," but not in
        /// ",112,". When CustomerId is null this gives ",," but the predicate returns before using
        /// it.
        /// </summary>
        public string StringCustomerId
        {
            get { return "," + CustomerId + ","; }
        }

        /// <summary>
        /// Same comma wrapping as StringCustomerId, used against product.SupplierIds.
        /// </summary>
        public string StringSupplierId
        {
            get { return "," + SupplierId + ","; }
        }

        /// <summary>
        /// Made on first access with the cost center label and reused, so its SelectedIds stay in
        /// place between filter runs. A product with no ProductCostCenterItems never passes the
        /// cost center predicate, because Any over an empty sequence is false.
        /// </summary>
        public CostCenterSelectionViewModel CostCenterSelectionViewModel => _costCenterSelectionViewModel ??= new CostCenterSelectionViewModel(Resources.Entities_CostCenter_CostCenter_Label);

        /// <summary>
        /// The advanced filter control is created once, on first access, and receives this
        /// instance.
        /// </summary>
        public override System.Windows.Controls.UserControl AdvancedFilter => _advancedFilter ??= new ProductsDynaSearchAdvancedFilter(this);

        #endregion

        #region Constructor
        /// <summary>
        /// The delegate returns a Task. It is stored and used only by the base class.
        /// </summary>
        public ProductsDynaSearchFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }
        #endregion
        #region Methods

        /// <summary>
        /// Initialise viewmodel avec les valeurs standards
        /// </summary>
        public override void InitializeViewModel()
        {
            // sélectionne le statut par défaut
            StatusId = ProductStatusModel.TryGetDefaultId();
        }
        /// <summary>
        ///     Réinitialise les champs
        /// </summary>
        public override void CleanUpProperties()
        {
            // The base reset runs first, and then this class clears its own ids.
            base.CleanUpProperties();
            CustomerId = null;
            SupplierId = null;
            ProductGroupId = null;
            ProductCategoryId = null;
            // Status is set back to whatever ProductStatusModel.TryGetDefaultId returns, not to
            // null, so after a reset the status predicate restricts the results just as it does
            // after InitializeViewModel.
            StatusId = ProductStatusModel.TryGetDefaultId();
        }

        #endregion
    }
}
