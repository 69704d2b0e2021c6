/*
 * Backs the advanced product filter. It exposes lazily created search lists for customers,
 * suppliers, product groups and product lines, cached combo box dictionaries for product
 * categories, statuses and business units, and commands for a dimension finder dialog. These read
 * or write the FilterModel of the SearchViewModel passed to the constructor, and the dimension
 * members expect it to be a ProductFilterModel. The dimension flow runs in order:
 * FindProductsByDimensionsCommand opens the dialog and stores it in window, ClearFieldsCommand
 * empties the dimension fields, and FilterByDimensionsCommand closes that dialog and runs the
 * search view model's FilterCommand.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.Products;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Runtime.CompilerServices;
using ERP.Core.ViewModels.ProductLines;

namespace ERP.Core.ViewModels
{
    public class ProductsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductModel, Product>
    {
        #region Constructors
        public ProductsAdvancedFilterViewModel(BaseFilterViewModel<ProductModel, Product> searchViewModel) : base(searchViewModel)
        {}
        #endregion

        #region Viewmodels
        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created on first read with the inherited Window, which is a separate member from
                // the lowercase window property below. A value assigned through the setter
                // replaces the cached list without raising a change notification.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Same lazy creation as the customers list; this setter also raises no
                // notification.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                    // The predicate reads this view model's ProductCategoryId rather than a copied
                    // value, so groups are limited by the category found in the filter model when
                    // the expression is evaluated. Null or 0 lets every group through. For
                    // example, category 4 keeps only groups whose ProductCategoryId is 4.
                    _productGroupsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ProductCategoryId == null || ProductCategoryId == 0 || ProductCategoryId == x.ProductCategoryId);
                }
                return _productGroupsSearchListViewModel;
            }
            set
            {
                _productGroupsSearchListViewModel = value;
                // Unlike the customers and suppliers setters, this one raises a change
                // notification.
                NotifyPropertyChanged();
            }
        }

        private ProductLinesDynaSearchListViewModel _productLinesDynaSearchList;
        public ProductLinesDynaSearchListViewModel ProductLinesDynaSearchList
        {
            get
            {
                if (_productLinesDynaSearchList == null)
                {
                    _productLinesDynaSearchList = new ProductLinesDynaSearchListViewModel(this.Window);
                    // Adding is switched off once, at creation. The property has no setter, so
                    // this instance stays for the life of the view model.
                    _productLinesDynaSearchList.CanAddPermission = false;
                }
                return _productLinesDynaSearchList;
            }
        }
        #endregion

        #region Advanced filters
        public int? ProductCategoryId
        {
            get
            {
                // Yields null when FilterModel is not a ProductFilterModel, and the product groups
                // predicate treats that as no category.
                return (this.SearchViewModel.FilterModel as ProductFilterModel)?.ProductCategoryId;
            }
        }
        #endregion
        #region comboboxItems

        private Dictionary<int, string> _productCategoryComboItems;
        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                // Loaded once and cached. Entries marked deleted are skipped, and each value joins
                // code and description, so Code A1 with Description Steel shows as A1 - Steel. The
                // model used for the query is disposed right after, and the cache is not reloaded
                // while this view model lives.
                if (_productCategoryComboItems == null)
                {
                    using (var productCategoryModel = new ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }

                }
                return _productCategoryComboItems;
            }
        }

        private Dictionary<int, string> _productStatusComboItems;
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                // Built the same way as the category items, from non-deleted product statuses, and
                // cached after the first read.
                if (_productStatusComboItems == null)
                {
                    using (var productStatusModel = new ProductStatusModel())
                    {
                        _productStatusComboItems = productStatusModel.GetEntities(x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }

                }
                return _productStatusComboItems;
            }
        }

        private Dictionary<int, string> _businessUnitsComboItems;
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                // Built the same way, from non-deleted business units.
                if (_businessUnitsComboItems == null)
                {
                    using (BusinessUnitModel businessUnitsModel = new BusinessUnitModel())
                    {
                        _businessUnitsComboItems = businessUnitsModel.GetEntities(x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = (x.Code + " - " + x.Description) }).ToDictionary(x => x.Key, x => x.Value);
                    }

                }
                return _businessUnitsComboItems;
            }
        }
        #endregion
        #region Dynamic search things
        private DynaWindow _window;
        /// <summary>
        /// Holds the dimension finder dialog. FilterByDimensions closes it, so
        /// FindProductsByDimensions must have set it first.
        /// </summary>
        public DynaWindow window
        {
            get 
            { 
                return _window;
            }
            set 
            { 
                _window = value; 
                NotifyPropertyChanged(); 
            }
        }

        /// <summary>
        /// True only when the filter model is a ProductFilterModel with at least one of the three
        /// dimensions set; Tollerance alone does not count. For example, Dimension2 = 30 with the
        /// others null gives true.
        /// </summary>
        public bool HasValues => SearchViewModel.FilterModel is ProductFilterModel productFilterModel
            && (productFilterModel.Dimension1.HasValue || productFilterModel.Dimension2.HasValue || productFilterModel.Dimension3.HasValue);


        #region Commands
        public DelegateCommand FindProductsByDimensionsCommand
        {
            get
            {
                // Each command is created on its first read and ignores the parameter it is
                // executed with.
                if(_findProductsByDimensionsCommand == null)
                {
                    _findProductsByDimensionsCommand = new DelegateCommand(param => FindProductsByDimensions());
                }
                return _findProductsByDimensionsCommand;
            }
        }

        public DelegateCommand ClearFieldsCommand
        {
            get
            {
                if(_clearFieldsCommand == null)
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
                if(_filterByDimensionsCommand == null)
                {
                    _filterByDimensionsCommand = new DelegateCommand(param => FilterByDimensions());
                }
                return _filterByDimensionsCommand;
            }
        }

        private DelegateCommand _findProductsByDimensionsCommand;
        private DelegateCommand _clearFieldsCommand;
        private DelegateCommand _filterByDimensionsCommand;

        /// <summary>
        /// Resets the three dimensions and Tollerance to null. Each line casts FilterModel again
        /// and assumes it is a ProductFilterModel.
        /// </summary>
        public void ClearFields()
        {
            (this.SearchViewModel.FilterModel as ProductFilterModel).Dimension1 = null;
            (this.SearchViewModel.FilterModel as ProductFilterModel).Dimension2 = null;
            (this.SearchViewModel.FilterModel as ProductFilterModel).Dimension3 = null;
            (this.SearchViewModel.FilterModel as ProductFilterModel).Tollerance = null;
        }

        public void FilterByDimensions()
        {
            // The dialog is closed before the search view model's filter command runs, and that
            // command gets a null parameter.
            window.Close();
            this.SearchViewModel.FilterCommand.Execute(null);
        }

        public void FindProductsByDimensions()
        {
            // A new Child wraps a ProductFinderByDimensions that receives this view model, so the
            // dialog works on the same filter model. Assigning through window raises its change
            // notification.
            window = new Child(new ProductFinderByDimensions(this)); 
            // The dialog gets fixed dimensions of 500 by 200.
            window.SetStaticDimensions(500, 200);
            // The callback passed with the dialog raises a change for HasValues, so bindings
            // re-read whether any dimension is now set.
            WindowsManager.OpenWindowDialog(window, "ProductsAdvancedFilter.Product.FinderByDimensions.Label", () => NotifyPropertyChanged(nameof(HasValues)));
        }
        #endregion

        #endregion

    }
}
