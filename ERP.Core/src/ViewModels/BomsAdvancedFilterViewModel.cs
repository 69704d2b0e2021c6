/*
 * Provides an advanced filter for bills of materials. It builds search-list view models on first
 * access for customers, cutters, finished products, materials, and requested and production
 * qualities. It also runs a dimensions dialog that edits the BomFilterModel held by the shared
 * BomsFilterViewModel. When the customer selection changes, the product list's default
 * where-expressions are rebuilt so that products follow the chosen customer. The dimensions flow
 * has an order: FindBomsByDimensions opens a child dialog bound to this instance and stores it in
 * window, and FilterByDimensions then closes that dialog and runs the search view model's
 * FilterCommand. HasValues is re-raised from the dialog callback so bindings can show whether any
 * dimension is set.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BomsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<BomModel, Bom>
    {
        private BomStatusEditableListViewModel _bomStatusEditableListViewModel;
        public BomStatusEditableListViewModel BomStatusEditableListViewModel
        {
            get
            {
                // Created on first read and then reused, so every binding shares the same
                // instance.
                if (_bomStatusEditableListViewModel == null)
                {
                    _bomStatusEditableListViewModel = new BomStatusEditableListViewModel(false);
                }
                return _bomStatusEditableListViewModel;
            }
        }
        private CustomersSearchListViewModel _CustomersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_CustomersSearchListViewModel == null)
                {
                    _CustomersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                    // Runs whenever the customer selection changes. The selected product is
                    // cleared first, so that a product belonging to the previous customer does not
                    // stay picked.
                    _CustomersSearchListViewModel.OnSelectedModelChanged = customerModel =>
                    {
                        this.ProductsSearchListViewModel.SelectedModel = null;

                        // The list is emptied before conditions are added; otherwise each customer
                        // change would add another customer condition next to the ones from
                        // earlier selections.
                        this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();

                        this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);

                        if (this.CustomersSearchListViewModel.SelectedModel != null)
                        {
                            // The lambda reaches the customer through this, so the condition uses
                            // whatever customer is selected when the product query is evaluated.
                            // It keeps only products that have a non-deleted reference to that
                            // customer.
                            this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == this.CustomersSearchListViewModel.SelectedModel.Entity.Id && y.IsDeleted == false));
                        }
                    };
                }
                return _CustomersSearchListViewModel;
            }
            set { _CustomersSearchListViewModel = value; }
        }
        /// <summary>
        /// Reacts only to the property name "SelectedModel". It rebuilds the same product
        /// conditions as the customer callback above, but leaves the selected product untouched.
        /// </summary>
        private void _onPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedModel")
            {
                this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();

                this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);

                if (this.CustomersSearchListViewModel.SelectedModel != null)
                {
                    this.ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == this.CustomersSearchListViewModel.SelectedModel.Entity.Id && y.IsDeleted == false));
                }
            }
        }

        private ProductsSearchListViewModel _cuttersSearchListViewModel;
        public ProductsSearchListViewModel CuttersSearchListViewModel
        {
            get
            {
                if (_cuttersSearchListViewModel == null)
                {
                    _cuttersSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                    // The cutter product type id is read from application settings once, when the
                    // list is first built. The list is then limited to products whose group
                    // material has that product type.
                    var productTypeMaterialId = AppSettings.GetValue<Int32>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    _cuttersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productTypeMaterialId);
                }
                return _cuttersSearchListViewModel;
            }
            set { _cuttersSearchListViewModel = value; }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Unlike the cutter list, the product type comes from a domain constant rather
                    // than from settings.
                    var productTypeMaterialId = Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == productTypeMaterialId);
                }
                return _productsSearchListViewModel;
            }
            set { _productsSearchListViewModel = value; }
        }

        private ProductsSearchListViewModel _materialProductsSearchListViewModel;
        public ProductsSearchListViewModel MaterialProductsSearchListViewModel
        {
            get
            {
                if (_materialProductsSearchListViewModel == null)
                {
                    // No default where-expression is added, so this list is limited only by
                    // whatever the paginator applies by itself.
                    _materialProductsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                }
                return _materialProductsSearchListViewModel;
            }
            set { _materialProductsSearchListViewModel = value; }
        }

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Window);

                    // Only qualities flagged as requested are offered in this list.
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality == true);
                }
                return _requestQualitiesSearchListViewModel;
            }
            set { _requestQualitiesSearchListViewModel = value; }
        } private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(this.Window);
                    // Mirrors the requested-quality list, but keeps qualities flagged for
                    // production instead.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality == true);
                }
                return _productionQualitiesSearchListViewModel;
            }
            set { _productionQualitiesSearchListViewModel = value; }
        }
        /// <summary>
        /// This is the same filter view model that the constructor hands to the base class. The
        /// dimension commands read and clear its FilterModel.
        /// </summary>
        private Boms.BomsFilterViewModel _searchViewModel;
        public Boms.BomsFilterViewModel SearchViewModel
        {
            get { return _searchViewModel; }
            set
            {
                _searchViewModel = value;

                NotifyPropertyChanged(nameof(this.SearchViewModel));
            }
        }
        /// <summary>
        /// Holds the dimensions dialog opened by FindBomsByDimensions. FilterByDimensions closes
        /// this window, so it expects FindBomsByDimensions to have run first.
        /// </summary>
        private DynaWindow _window;
        public DynaWindow window
        {
            get { return _window; }
            set
            {
                _window = value;
                NotifyPropertyChanged(nameof(this.window));
            }
        }

        /// <summary>
        /// True only when a filter model exists and at least one of the thirteen nullable dimension
        /// fields has a value. For example, with only Tollerance set to 2 the result is true, and
        /// after ClearFields it is false.
        /// </summary>
        public bool HasValues
        {
            get
            {
                if (this.SearchViewModel.FilterModel != null)
                {
                    var model = (this.SearchViewModel.FilterModel as BomFilterModel);
                    if (model.SheetWidth.HasValue
                        || model.SheetLength.HasValue
                        || model.ToolWidth.HasValue
                        || model.ToolLength.HasValue
                        || model.ExternalDimension1.HasValue
                        || model.ExternalDimension2.HasValue
                        || model.ExternalDimension3.HasValue
                        || model.InternalDimension1.HasValue
                        || model.InternalDimension2.HasValue
                        || model.InternalDimension3.HasValue
                        || model.PieceWidth.HasValue
                        || model.PieceLength.HasValue
                        || model.Tollerance.HasValue
                        )
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The filter view model goes both to the base class and to SearchViewModel, so both work
        /// on one filter model.
        /// </summary>
        public BomsAdvancedFilterViewModel(Boms.BomsFilterViewModel searchViewModel)
            : base(searchViewModel)
        {
            this.SearchViewModel = searchViewModel;
        }

        /// <summary>
        /// Like the other two commands below, it is created on first access, ignores its parameter
        /// and forwards to the matching public method.
        /// </summary>
        private DelegateCommand _findBomsByDimensionsCommand = null;
        public DelegateCommand FindBomsByDimensionsCommand
        {
            get
            {
                if (_findBomsByDimensionsCommand == null)
                    _findBomsByDimensionsCommand = new DelegateCommand((param) =>
                    {
                        FindBomsByDimensions();
                    });
                return _findBomsByDimensionsCommand;
            }
        }

        private DelegateCommand _clearFieldsCommand = null;
        public DelegateCommand ClearFieldsCommand
        {
            get
            {
                if (_clearFieldsCommand == null)
                    _clearFieldsCommand = new DelegateCommand((param) =>
                    {
                        ClearFields();
                    });
                return _clearFieldsCommand;
            }
        }
        private DelegateCommand _filterByDimensionsCommand = null;
        public DelegateCommand FilterByDimensionsCommand
        {
            get
            {
                if (_filterByDimensionsCommand == null)
                    _filterByDimensionsCommand = new DelegateCommand((param) =>
                    {
                        FilterByDimensions();
                    });
                return _filterByDimensionsCommand;
            }
        }

        /// <summary>
        /// Sets to null the same thirteen fields that HasValues checks. It raises no HasValues
        /// change itself, so the indicator refreshes only when the dialog callback in
        /// FindBomsByDimensions fires.
        /// </summary>
        public void ClearFields()
        {
            (this.SearchViewModel.FilterModel as BomFilterModel).SheetWidth = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).SheetLength = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).ToolWidth = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).ToolLength = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).ExternalDimension1 = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).ExternalDimension2 = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).ExternalDimension3 = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).InternalDimension1 = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).InternalDimension2 = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).InternalDimension3 = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).PieceWidth = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).PieceLength = null;
            (this.SearchViewModel.FilterModel as BomFilterModel).Tollerance = null;
        }
        public void FilterByDimensions()
        {
            // The dialog is closed before the filter command runs, and the command is executed
            // with a null parameter.
            window.Close();
            this.SearchViewModel.FilterCommand.Execute(null);
        }
        public void FindBomsByDimensions()
        {

            // A new child window is created on every call and replaces the previous one in window.
            // The BomFinderByDimensions control receives this instance so that it can bind to the
            // filter model and to the commands.
            this.window = new Child(new BomFinderByDimensions(this));
            window.SetStaticDimensions(500, 600);
            // The text argument is a resource key for the dialog title. The callback re-raises
            // HasValues so that bindings pick up the dimensions entered in the dialog.
            WindowsManager.OpenWindowDialog(window, "BomsAdvancedFilter.Bom.FinderByDimensions.Label", () =>
            {
                NotifyPropertyChanged(nameof(this.HasValues));
            }, null);
        }

        /// <summary>
        /// Answers a culture change with a single NotifyPropertyChanged call rather than raising
        /// each property separately.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(Object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            NotifyPropertyChanged("");
        }
    }
}
