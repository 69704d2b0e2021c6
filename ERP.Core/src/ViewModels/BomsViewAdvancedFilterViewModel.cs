/*
 * Builds the lookup data for the BOM advanced filter: id-to-label dictionaries read from data
 * models, plus search list view models that are created with the base class's Window. Each
 * dictionary is filled in one query inside a using block. The customer search list is wired at
 * creation so that picking a customer rewrites the default conditions of the product and
 * destination lists. It keeps the exact product condition it added in a field so that it can
 * remove it later. Reading any of these properties can create the lists it touches.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductLines;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.QualitiesView;
using ERP.Database.Views;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Lookup sources for the BOM advanced filter. Every list and search view model is built on
    /// first access and then cached for the life of this instance.
    /// </summary>
    public class BomsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<BomItem>
    {
        /// <summary>
        /// A null backing field means the matching dictionary has not been loaded yet. The getter
        /// tests for null, so a dictionary that loads with no rows is still cached and is not
        /// queried again.
        /// </summary>
        private Dictionary<int, string> _bomStatusComboItems;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private Dictionary<int, string> _colorsComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        private Dictionary<int, string> _objectTypesComboItems;
        private Dictionary<int, string> _bottleCapacitiesComboItems;
        private Dictionary<int, string> _bottlesSchemasComboItems;
        /// <summary>
        /// The setter can replace this instance. A replacement does not get the selection callback
        /// that the getter attaches.
        /// </summary>
        private CustomersDynaSearchListViewModel _CustomersSearchListViewModel;
        private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;
        private ProductsDynaSearchListViewModel _cuttersSearchListViewModel;
        private ProductsDynaSearchListViewModel _stereosSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Holds the same expression object that was added to the products list, so that Remove can
        /// find it on the next selection. A new lambda with the same body would be a different
        /// object, and Expression equality compares references.
        /// </summary>
        private System.Linq.Expressions.Expression<System.Func<Database.DynaSearchs.ProductDynaSearchItem, bool>> _productsCustomerWhereExpression;
        private ProductCategories.ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private QualitiesDynaSearchListViewModel _requestQualitiesSearchListViewModel;
        private QualitiesDynaSearchListViewModel _productionQualitiesSearchListViewModel;
        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;

        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                // Loaded once; deleted statuses are left out, and rows added later stay hidden
                // until a new instance is created.
                if (_bomStatusComboItems is null)
                {
                    // ToDictionary runs the query before the using block ends, so all rows are
                    // read while the model is still open.
                    using (BomStatusModel model = new BomStatusModel())
                    {

                        // Entries read "Code - Description", for example code "A1" and description
                        // "Open" give "A1 - Open". ToDictionary throws if two rows share an Id.
                        _bomStatusComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _bomStatusComboItems;
            }
        }
        /// <summary>
        /// Works the same way as the BOM status lookup: rows that are not deleted, labelled "Code -
        /// Description", and loaded once.
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems is null)
                {
                    using (CertificationModel model = new CertificationModel())
                    {

                        _certificationComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _certificationComboItems;
            }
        }
        /// <summary>
        /// Uses the same load-once "Code - Description" pattern, read from the declaration model.
        /// </summary>
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems is null)
                {
                    using (DeclarationModel model = new DeclarationModel())
                    {

                        _declarationComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _declarationComboItems;
            }
        }
        /// <summary>
        /// Not-deleted flute definitions keyed by Id, loaded on first read.
        /// </summary>
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems is null)
                {
                    using (FluteDefinitionModel model = new FluteDefinitionModel())
                    {

                        // The label uses Flute instead of Description, for example "B - 3mm".
                        _fluteDefinitionsComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        /// <summary>
        /// Labels are translated through App.Resources when the dictionary is built. They are
        /// stored as plain strings, so a later change of resources does not reach this cached
        /// dictionary.
        /// </summary>
        public Dictionary<int, string> ColorsComboItems
        {
            get
            {
                if (_colorsComboItems is null)
                {
                    // Filters on the parent combo box's Description, which needs the ComboBox
                    // navigation to be loaded in the query.
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {

                        // Only items under the combo box described "PaperTypeColors"; the ComboBox
                        // navigation is included so the filter can read its Description.
                        _colorsComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted && x.ComboBox.Description == "PaperTypeColors", includes: new List<string>() { nameof(Database.ComboBoxItem.ComboBox) })
                        .Select(x => new { Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                        .ToDictionary(x => x.Id, x => x.Name);

                    }
                }

                return _colorsComboItems;
            }
        }

        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems is null)
                {
                    using (BusinessUnitModel model = new BusinessUnitModel())
                    {

                        _businessUnitsComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted)
                        .Select(x => new { Id = x.Id, Name = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _businessUnitsComboItems;
            }
        }

        /// <summary>
        /// Unlike the colors lookup, the value is the raw NameResourceKey and is not translated
        /// here. Only items under the combo box described "ObjectTypes" are included.
        /// </summary>
        public Dictionary<int, string> ObjectTypesComboItems
        {
            get
            {
                if (_objectTypesComboItems is null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {

                        _objectTypesComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted && x.ComboBox.Description == "ObjectTypes", includes: new List<string>() { nameof(Database.ComboBoxItem.ComboBox) })
                        .Select(x => new { Id = x.Id, Name = x.NameResourceKey })
                        .ToDictionary(x => x.Id, x => x.Name);

                    }
                }

                return _objectTypesComboItems;
            }
        }

        /// <summary>
        /// Holds raw NameResourceKey values for items under the "BottleCapacities" combo box,
        /// loaded once.
        /// </summary>
        public Dictionary<int, string> BottleCapacitiesComboItems
        {
            get
            {
                if (_bottleCapacitiesComboItems is null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {

                        _bottleCapacitiesComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted && x.ComboBox.Description == "BottleCapacities", includes: new List<string>() { nameof(Database.ComboBoxItem.ComboBox) })
                        .Select(x => new { Id = x.Id, Name = x.NameResourceKey })
                        .ToDictionary(x => x.Id, x => x.Name);

                    }
                }

                return _bottleCapacitiesComboItems;
            }
        }

        /// <summary>
        /// Holds raw NameResourceKey values for items under the "BottlesSchemas" combo box, loaded
        /// once.
        /// </summary>
        public Dictionary<int, string> BottlesSchemasComboItems
        {
            get
            {
                if (_bottlesSchemasComboItems is null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {

                        _bottlesSchemasComboItems = model
                        .GetEntities(predicate: x => !x.IsDeleted && x.ComboBox.Description == "BottlesSchemas", includes: new List<string>() { nameof(Database.ComboBoxItem.ComboBox) })
                        .Select(x => new { Id = x.Id, Name = x.NameResourceKey })
                        .ToDictionary(x => x.Id, x => x.Name);

                    }
                }

                return _bottlesSchemasComboItems;
            }
        }
        /// <summary>
        /// The selection callback is attached only when this getter creates the instance.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_CustomersSearchListViewModel == null)
                {
                    // Created with the Window shared from the base class, like every list here.
                    _CustomersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    // Choosing a customer narrows the product and destination lookups to that
                    // customer; clearing it removes the narrowing.
                    _CustomersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                    {
                        // The old product selection is dropped first so a product from another
                        // customer does not stay selected.
                        ProductsSearchListViewModel.SelectedModel = null;
                        // Only the customer condition added below is taken off, so the
                        // finished-goods condition and the user's own restrictions stay.
                        ProductsSearchListViewModel.DefaultWhereExpressions.Remove(_productsCustomerWhereExpression);

                        // Clearing first means the destinations list never holds conditions for
                        // two customers at once.
                        CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                        // Clear removes every default condition, so the not-deleted condition has
                        // to be added back each time.
                        CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);

                        // The check reads the property rather than the callback's customerModel
                        // argument. When no customer is selected, products keep only their type
                        // condition and destinations keep only the not-deleted condition.
                        if (CustomersSearchListViewModel.SelectedModel is not null)
                        {
                            // Ids are wrapped in commas so that matching inside a comma-separated
                            // list like ",4,12," finds 12 but not 1 or 2.
                            string customerId = "," + CustomersSearchListViewModel.SelectedModel.Id + ",";

                            // The local string is captured when the customer is picked. For Id 12
                            // the condition is Contains(",12,"), so a product matches only if 12
                            // appears in CustomerIds with a comma on each side.
                            _productsCustomerWhereExpression = x => x.CustomerIds.Contains(customerId);
                            ProductsSearchListViewModel
                                .DefaultWhereExpressions.Add(_productsCustomerWhereExpression);

                            // The lambda reads SelectedModel when the query runs, not when the
                            // customer is picked.
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == CustomersSearchListViewModel.SelectedModel.Id);
                        }
                    };
                }
                // Reaching this line the first time does not run the callback. The narrowing
                // starts only when a selection changes.
                return _CustomersSearchListViewModel;
            }
            // Replaces the cached list without attaching the selection callback.
            set => _CustomersSearchListViewModel = value;
        }

        /// <summary>
        /// Product line lookup, created on first read.
        /// </summary>
        public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
        {
            get
            {
                if (_productLinesDynaSearchList == null)
                {
                    _productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(Window);
                    // The list is for choosing existing product lines, so adding new ones from it
                    // is turned off.
                    _productLinesDynaSearchList.CanAddPermission = false;
                }
                return _productLinesDynaSearchList;
            }
        }

        /// <summary>
        /// Product search limited to the product type id found under the settings key ending in
        /// "Cutter".
        /// </summary>
        public ProductsDynaSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // Product type id read from settings; reading it only once keeps a later
                    // settings change from altering this cached list.
                    int productTypeMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    // The lambda captures the local int, so the list keeps the id that was read
                    // when it was created.
                    _cuttersSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeMaterialId);
                }
                return _cuttersSearchListViewModel;
            }
        }
        /// <summary>
        /// Built like the cutters list, but the product type id comes from the settings key ending
        /// in "Cliche".
        /// </summary>
        public ProductsDynaSearchListViewModel StereosSearchListViewModel
        {
            get
            {
                if (_stereosSearchListViewModel == null)
                {
                    _stereosSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    int productTypeMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
                    // The captured id is fixed at creation, as for cutters.
                    _stereosSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeMaterialId);
                }
                return _stereosSearchListViewModel;
            }
        }
        /// <summary>
        /// This list is also changed by the customer callback, which clears its selection and adds
        /// or removes the customer condition. Reading CustomersSearchListViewModel alone does not
        /// create it.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Restricted to finished goods so cutters and stereos stay out of the product
                    // list.
                    int productTypeMaterialId = ProductGroupProductTypes.FinishedGood;
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // This type condition stays in place through customer changes, because the
                    // callback removes only its own customer expression.
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeMaterialId);
                }
                return _productsSearchListViewModel;
            }
            // Replaces the list without the finished-goods condition. If the customer callback
            // later runs, it works on the replacement.
            set => _productsSearchListViewModel = value;
        }
        /// <summary>
        /// Product category lookup, created on first read.
        /// </summary>
        public ProductCategories.ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategories.ProductCategoriesDynaSearchListViewModel(Window);
                    // Adding from the lookup is turned off, as for product lines.
                    _productCategoriesSearchListViewModel.CanAddPermission = false;
                }
                return _productCategoriesSearchListViewModel;
            }
        }
        /// <summary>
        /// Qualities whose IsRequestedQuality flag is true.
        /// </summary>
        public QualitiesDynaSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
                    // Request and production qualities share one type and differ only in this flag
                    // condition.
                    _requestQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
                }
                return _requestQualitiesSearchListViewModel;
            }
            set => _requestQualitiesSearchListViewModel = value;
        }
        /// <summary>
        /// Qualities whose IsProductionQuality flag is true.
        /// </summary>
        public QualitiesDynaSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesDynaSearchListViewModel(Window);
                    // A quality with both flags set appears in both lists.
                    _productionQualitiesSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);

                }
                return _productionQualitiesSearchListViewModel;
            }
            // Replaces the list without the production condition.
            set => _productionQualitiesSearchListViewModel = value;
        }

        /// <summary>
        /// FEFCO box lookup, created on first read with no extra condition.
        /// </summary>
        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel is null)
                {
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(Window);
                }
                return _fefcoBoxesSearchListViewModel;
            }
        }

        /// <summary>
        /// This getter adds no condition. The not-deleted and customer conditions come from the
        /// customer callback, so before any customer selection changes, this list has no default
        /// conditions from this class.
        /// </summary>
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel is null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }
        /// <summary>
        /// Statistical group lookup, created on first read with no extra condition.
        /// </summary>
        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel is null)
                {
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Window);
                }
                return _customersStatisticalGroupsSearchListViewModel;
            }
        }



        /// <summary>
        /// Only the filter view model is passed to the base class. No lookup is loaded here, so
        /// each query runs when its property is first read.
        /// </summary>
        public BomsViewAdvancedFilterViewModel(BomsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }
    }
}
