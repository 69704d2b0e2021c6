/*
 * Backs the advanced filter panel for requirement items by lazily building, on first read, the
 * combo-box dictionaries and the autocomplete search list view models that the panel binds to,
 * then caching each one in its backing field. Shipping types come from two resource strings, while
 * requirement statuses and users are read once from their database models. The constructor stores
 * the requirement list type and an optional list of product types. Those two values decide whether
 * the product and product group searches are limited to the given product types. The limit is
 * added only when a search view model is first created, so changing RequirementListTypeEnum
 * afterwards does not alter a search view model that already exists.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// RequirementsViewAdvancedFilter viewmodel.
    /// </summary>
    public class RequirementsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<RequirementItem>
    {
        #region Private Members

        /// <summary>
        /// Each cache stays null until its property getter is first read; after that, every read
        /// returns the same dictionary or view model.
        /// </summary>
        private Dictionary<int, string>? _shippingTypesComboItems;
        private Dictionary<int, string>? _requirementsStatusComboItems;
        private Dictionary<int, string>? _userComboItems;
        /// <summary>
        /// The search list view models are created with the current Window and are kept for the
        /// lifetime of this filter view model.
        /// </summary>
        private ProductsSearchListViewModel? _productsSearchListViewModel;
        private ProductGroupsSearchListViewModel? _productGroupsSearchListViewModel;
        private QualitiesSearchListViewModel? _productionQualitiesSearchListViewModel;

        #region Autocompletamenti

        private SuppliersSearchListViewModel? _suppliersSearchListViewModel;

        private CustomersSearchListViewModel? _customersSearchListViewModel;

        #endregion Autocompletamenti

        #endregion Private Members

        #region Public Properties

        #region Comboboxes

        /// <summary>
        /// ComboboxItems
        /// </summary>
        public Dictionary<int, string> ShippingTypesComboItems
        {
            get
            {
                // The dictionary is built only once; later reads skip the resource lookups.
                if (_shippingTypesComboItems == null)
                {
                    _shippingTypesComboItems = new Dictionary<int, string>();

                    // Key 1 takes the supplier customer-type label and key 0 takes the customer
                    // label; a missing resource string becomes an empty label rather than null.
                    _shippingTypesComboItems.Add(1, Resources.ResourceManager.GetString("ComboBoxes.CustomerTypes.Items.Supplier") ?? "");
                    _shippingTypesComboItems.Add(0, Resources.ResourceManager.GetString("Entities.Default.Properties.Customer.Label") ?? "");
                }

                return _shippingTypesComboItems;
            }
        }

        /// <summary>
        /// Combobox items for requirement status.
        /// </summary>
        public Dictionary<int, string> RequirementsStatusComboItems
        {
            get
            {
                if (_requirementsStatusComboItems == null)
                {
                    // With a using declaration the model is disposed when the if block ends, after
                    // ToDictionary has already materialized the results.
                    using var comboBoxItemModel = new ComboBoxItemModel();

                    // Keeps items that are not deleted, that belong to the combo box described as
                    // "RequirementsStatus", and that are not named "Richiesta Modificata"; the
                    // "ComboBox" include makes the Description condition available, and each Id
                    // maps to its localized name.
                    _requirementsStatusComboItems = comboBoxItemModel
                        .GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "RequirementsStatus" && x.Name != "Richiesta Modificata", new List<string> { "ComboBox" })
                        .Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return _requirementsStatusComboItems;
            }
        }

        /// <summary>
        /// Combobox items for user comboboxes.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using var userModel = new UserModel();

                    // Lists every user that is not deleted, keyed by Id; a null Username is shown
                    // as an empty string.
                    _userComboItems = userModel
                        .GetEntities(x => !x.isDeleted, new List<string> { "Role" })
                        .Select(x => new { Key = x.Id, Value = x.Username ?? "" })
                        .ToDictionary(x => x.Key, x => x.Value);
                }

                return _userComboItems;
            }
        }

        #endregion Comboboxes

        #region Autocompletamenti

        /// <summary>
        /// ProductsSearchListViewModel
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);

                    // The restriction applies only to Carton lists that have a non-empty product
                    // type list; for example, types [3, 5] keep only products whose
                    // ProductGroup.Material.ProductTypeId is 3 or 5, and a null or empty list
                    // leaves the search unrestricted.
                    if (RequirementListTypeEnum == RequirementListTypeEnum.Carton && _productTypes != null && _productTypes.Any())
                    {
                        _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => _productTypes.Contains(x.ProductGroup.Material.ProductTypeId));
                    }
                }

                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// ProductGroupsSearchListViewModel
        /// </summary>
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);

                    // Applies the same Carton rule as the product search, but matches on the
                    // group's own Material.ProductTypeId.
                    if (RequirementListTypeEnum == RequirementListTypeEnum.Carton && _productTypes != null && _productTypes.Any())
                    {
                        _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => _productTypes.Contains(x.Material.ProductTypeId));
                    }
                }

                return _productGroupsSearchListViewModel;
            }
        }

        /// <summary>
        /// ProductionQualitiesSearchListViewModel
        /// </summary>
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // Quality, supplier and customer searches get no product type restriction.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                }

                return _productionQualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// SuppliersSearchListViewModel
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        /// <summary>
        /// CustomersSearchListViewModel
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        #endregion Autocompletamenti

        /// <summary>
        /// Type of the requirement list
        /// </summary>
        public RequirementListTypeEnum RequirementListTypeEnum { get; set; }

        /// <summary>
        /// Show or not carton requirements
        /// </summary>
        public Boolean IsCartonRequirement => RequirementListTypeEnum == RequirementListTypeEnum.Carton;

        /// <summary>
        /// Product types for which advanced filters should be enabled
        /// </summary>
        private List<Int32> _productTypes { get; set; }

        #endregion Public Properties

        #region Public Constructors

        /// <summary>
        /// Constructor for RequirementsViewAdvancedFilter.
        /// </summary>
        public RequirementsViewAdvancedFilterViewModel(RequirementsViewFilterViewModel filterViewModel, RequirementListTypeEnum requirementListTypeEnum, List<Int32> productTypes = null) : base(filterViewModel)
        {
            // Both values must be set here, before any lazy getter runs, because the product and
            // product group searches read them when they are created.
            RequirementListTypeEnum = requirementListTypeEnum;
            // May be null; in that case the product type restriction is never added.
            _productTypes = productTypes;
        }

        #endregion Public Constructors
    }
}
