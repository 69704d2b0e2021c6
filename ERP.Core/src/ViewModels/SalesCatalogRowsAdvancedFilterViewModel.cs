/*
 * Backs the advanced filter of the sales catalog rows list: it supplies search-list view models
 * and id-to-text combo dictionaries for the filter controls, and a popup for filtering by sheet,
 * tool, piece, external and internal dimensions and a tolerance. The dimension values live on
 * SearchViewModel.FilterModel, which must be a SalesCatalogRowFilterModel; this class only reads,
 * clears and reports them. FindSalesCatalogRowsByDimensions opens the popup and keeps it in
 * window, and FilterByDimensions closes it and runs the search view model's FilterCommand.
 * HasValues is recomputed on each read but only announced from the popup's dialog callback.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.ViewModels.SalesCatalogRows;
using ERP.Database;
using MaterialDesignThemes.Wpf;
using System.Linq;


namespace ERP.Core.ViewModels
{
    public class SalesCatalogRowsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<SalesCatalogRowModel, SalesCatalogRow>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;
        private CustomersStatisticalGroupsSearchListViewModel _customersStatisticalGroupsSearchListViewModel;
        private Dictionary<int, string> _fluteDefinitionsComboItems;
        private Dictionary<int, string> _salesAgentsComboItems;
        private Dictionary<int, string> _productStatusComboItems;
        private SalesCatalogRowsFilterViewModel _searchViewModel;

        /// <summary>
        /// Holds the dimensions popup opened by FindSalesCatalogRowsByDimensions so
        /// FilterByDimensions can close it; it is separate from Window, which serves as owner for
        /// the search lists and as the popup's parent.
        /// </summary>
        private SolmelioWindow _window;
        private DelegateCommand _findSalesCatalogRowsByDimensionsCommand;
        private DelegateCommand _clearFieldsCommand;
        private DelegateCommand _filterByDimensionsCommand;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The handler below is attached only here, when the getter creates the
                    // instance; a view model assigned through the setter keeps whatever handler it
                    // already has.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);

                    // imposto la lambdaExpression qui
                    _customersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                    {
                        // Choosing a customer drops any destination picked earlier, since that
                        // destination may belong to a different customer.
                        this.CustomersDestinationsSearchListViewModel.SelectedModel = null;
                        // Clearing before adding keeps exactly one customer condition: picking
                        // customer Id 12 and then Id 30 leaves only x.CustomerId == 30 in the
                        // list, so destinations of customer 12 are no longer matched.
                        this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                        this.CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add((x => x.CustomerId == customerModel.Entity.Id));
                    };
                }

                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                }

                return _customersDestinationsSearchListViewModel;
            }
            set
            {
                _customersDestinationsSearchListViewModel = value;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // Both quality lists share one type and differ only by this default condition,
                    // added once at creation: this one keeps qualities with IsRequestedQuality
                    // true, the production list below keeps those with IsProductionQuality true.
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
                }

                return _requestQualitiesSearchListViewModel;
            }
            set
            {
                _requestQualitiesSearchListViewModel = value;
            }
        }

        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);
                }

                return _productionQualitiesSearchListViewModel;
            }
            set
            {
                _productionQualitiesSearchListViewModel = value;
            }
        }
        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel == null)
                {
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(Window);
                }

                return _fefcoBoxesSearchListViewModel;
            }
            set
            {
                _fefcoBoxesSearchListViewModel = value;
            }
        }

        public CustomersStatisticalGroupsSearchListViewModel CustomersStatisticalGroupsSearchListViewModel
        {
            get
            {
                if (_customersStatisticalGroupsSearchListViewModel == null)
                {
                    _customersStatisticalGroupsSearchListViewModel = new CustomersStatisticalGroupsSearchListViewModel(Window);
                }

                return _customersStatisticalGroupsSearchListViewModel;
            }
            set
            {
                _customersStatisticalGroupsSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                // Loaded on first read and cached for the life of this view model, so flute
                // definitions added or deleted later are not reflected; only records with
                // IsDeleted false are kept, keyed by Id, with Code "A" and Flute "B" giving the
                // text "A - B".
                if (_fluteDefinitionsComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the query has fully finished
                    // before the model is disposed.
                    using (FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => x.IsDeleted == false)
                                                                          .ToDictionary(x => x.Id, x => x.Code + " - " + x.Flute);
                    }
                }

                return _fluteDefinitionsComboItems;
            }
        }

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                // Same pattern as the flute combo: one load of the agents with IsDeleted false,
                // text built as Code, " - ", Description.
                if (_salesAgentsComboItems == null)
                {
                    using (SalesAgentModel salesAgentModel = new SalesAgentModel())
                    {
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => x.IsDeleted == false)
                                                                .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _salesAgentsComboItems;
            }
        }

        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    using (ProductStatusModel productStatusModel = new ProductStatusModel())
                    {
                        // The anonymous projection yields the same Id-to-text pairs as the other
                        // combos; it only separates building the text from building the
                        // dictionary.
                        _productStatusComboItems = productStatusModel.GetEntities(x => x.IsDeleted == false)
                                                                     .Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _productStatusComboItems;
            }
        }

        /// <summary>
        /// Kept here and also passed to the base constructor; its FilterModel holds the dimension
        /// values this class reads and clears, and its FilterCommand runs the search.
        /// </summary>
        public SalesCatalogRowsFilterViewModel SearchViewModel { get => _searchViewModel;
            set
            {
                _searchViewModel = value;
                NotifyPropertyChanged();
            }
        }
        public SolmelioWindow window
        {
            get => _window;
            set
            {
                _window = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True when FilterModel exists and at least one of its thirteen dimension or tolerance
        /// values is non-null; a null FilterModel gives false, while a FilterModel of another type
        /// makes the as-cast null and the member access throw. Setting those values raises no
        /// change for this property, so bindings re-read it only when the dialog callback in
        /// FindSalesCatalogRowsByDimensions notifies.
        /// </summary>
        public bool HasValues 
        {
            get 
            {
                //if anche solo uno dei valori è valorizzato
                if (SearchViewModel.FilterModel != null &&
                    ((SearchViewModel.FilterModel as SalesCatalogRowFilterModel).SheetWidth != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).SheetLength != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ToolWidth != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ToolLength != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ExternalDimension1 != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ExternalDimension2 != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ExternalDimension3 != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).InternalDimension1 != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).InternalDimension2 != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).InternalDimension3 != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).PieceWidth != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).PieceLength != null
                || (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).Tollerance != null))
                {
                    return true;
                }
                return false;
            }
        }

        public SalesCatalogRowsAdvancedFilterViewModel(SalesCatalogRowsFilterViewModel searchViewModel) : base(searchViewModel)
        {
            // Assigning through the property raises a SearchViewModel change notification for
            // bindings.
            SearchViewModel = searchViewModel;
        }


        #region commands
        public DelegateCommand FindSalesCatalogRowsByDimensionsCommand
        {
            get
            {
                if (_findSalesCatalogRowsByDimensionsCommand == null)
                {
                    // Each command is created on first read and cached, so bindings always get the
                    // same instance; the command parameter is ignored.
                    _findSalesCatalogRowsByDimensionsCommand = new DelegateCommand(param => FindSalesCatalogRowsByDimensions());
                }

                return _findSalesCatalogRowsByDimensionsCommand;
            }
        }

        public DelegateCommand ClearFieldsCommand
        {
            get
            {
                if (_clearFieldsCommand == null)
                {
                    _clearFieldsCommand = new DelegateCommand(param => ClearFields());
                }

                return _clearFieldsCommand;
            }
        }

        public DelegateCommand FilterByDimensionsCommand
        {
            get
            {
                if (_filterByDimensionsCommand == null)
                {
                    _filterByDimensionsCommand = new DelegateCommand(param => FilterByDimensions());
                }

                return _filterByDimensionsCommand;
            }
        }
        #endregion
        #region methods
        /// <summary>
        /// Nulls the same thirteen values HasValues checks, so HasValues reads false afterwards; no
        /// HasValues notification is raised here, and the cast carries the same type requirement as
        /// in HasValues.
        /// </summary>
        public void ClearFields()
        {
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).SheetWidth = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).SheetLength = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ToolWidth = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ToolLength = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ExternalDimension1 = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ExternalDimension2 = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).ExternalDimension3 = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).InternalDimension1 = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).InternalDimension2 = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).InternalDimension3 = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).PieceWidth = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).PieceLength = null;
            (SearchViewModel.FilterModel as SalesCatalogRowFilterModel).Tollerance = null;
        }

        public void FilterByDimensions()
        {
            // window must already hold the popup set by FindSalesCatalogRowsByDimensions,
            // otherwise Close is called on null; the popup is closed before the filter runs, and
            // the command gets default as its parameter.
            window.Close();
            SearchViewModel.FilterCommand.Execute(default);
        }
        public void FindSalesCatalogRowsByDimensions()
        {
            // Each call builds a new popup and Child window and overwrites window, so
            // FilterByDimensions closes the most recently opened one.
            var popUp = new SalesCatalogRowFinderByDimensions(this);
            window = new Child(popUp); ;
            window.SetStaticDimensions(500, 600);
            // Window, not window, is the parent passed here; the callback raises a HasValues
            // change, the only place this class announces that property, so anything bound to it
            // can catch values entered or cleared in the popup.
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(window, Window, "BomsAdvancedFilter.Bom.FinderByDimensions.Label", () =>
            {
                NotifyPropertyChanged("HasValues");
            });
        }
#endregion
#region Override Methods
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name tells WPF bindings that every property changed, so all values
            // of this view model are re-read after a culture switch.
            NotifyPropertyChanged(string.Empty);
        }
        #endregion
    }
}
