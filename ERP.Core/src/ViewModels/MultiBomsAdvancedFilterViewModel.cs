/*
 * Drives the advanced filter for multi-BOMs by customer and product, with the chosen ids held in
 * the MultiBomFilterModel of the search view model. The customer and product search lists are
 * created on first access. The product list starts limited to finished goods, and choosing a
 * customer replaces that limit with one that keeps non-deleted products having a non-deleted
 * reference to that customer. HasValues reports whether either id is set, and ClearFields resets
 * both.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MultiBoms;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using System.ComponentModel;
using System.Linq;
using ERP.Core.ViewModels;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class MultiBomsAdvancedFilterViewModel :
     BaseAdvancedFilterViewModel<MultiBomModel, MultiBom>
    {
        private CustomersSearchListViewModel _CustomersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private MultiBomsFilterViewModel _searchViewModel;
        private DynaWindow _window;
        private DelegateCommand _clearFieldsCommand;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_CustomersSearchListViewModel == null)
                {
                    _CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // Customer selection narrows the product list; this hook is attached only when
                    // the list is created here, not when one is assigned through the setter.
                    _CustomersSearchListViewModel.OnSelectedModelChanged = OnCustomerSelected;
                }
                return _CustomersSearchListViewModel;
            }
            set
            {
                _CustomersSearchListViewModel = value;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                    // Added once, on creation; OnCustomerSelected clears all default conditions,
                    // so this limit is dropped after the first customer selection.
                    int finishedGood = ProductGroupProductTypes.FinishedGood;
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductGroup.Material.ProductTypeId == finishedGood);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }
        public MultiBomsFilterViewModel SearchViewModel
        {
            get
            {
                return _searchViewModel;
            }
            set
            {
                _searchViewModel = value;
                NotifyPropertyChanged(nameof(SearchViewModel));
            }
        }

        public DynaWindow window
        {
            get
            {
                return _window;
            }
            set
            {
                _window = value;
                NotifyPropertyChanged(nameof(window));
            }
        }
        public bool HasValues
        {
            get
            {
                // False when there is no filter model; otherwise true as soon as either CustomerId
                // or ProductId is non-null.
                if (SearchViewModel.FilterModel != null)
                {
                    MultiBomFilterModel filterModel = (SearchViewModel.FilterModel as MultiBomFilterModel);
                    if (filterModel.CustomerId != null || filterModel.ProductId != null)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        public MultiBomsAdvancedFilterViewModel(MultiBomsFilterViewModel searchViewModel)
        : base(searchViewModel)
        {
            SearchViewModel = searchViewModel;
        }

        public DelegateCommand ClearFieldsCommand
        {
            get
            {
                if (_clearFieldsCommand == null)
                {
                    _clearFieldsCommand = new DelegateCommand(
                        param =>
                        {
                            ClearFields();
                        });
                }

                return _clearFieldsCommand;
            }
        }

        /// <summary>
        /// Only the two ids are reset; the selections held by the two search lists are not touched
        /// here.
        /// </summary>
        public void ClearFields()
        {
            (SearchViewModel.FilterModel as MultiBomFilterModel).CustomerId = null;
            (SearchViewModel.FilterModel as MultiBomFilterModel).ProductId = null;
        }
        protected override void OnCurrentCulturePropertyChangedEventHandler(
          object target, PropertyChangedEventArgs args)
        {
            // When the culture changes, this raises a single notification in place of the base
            // handling.
            NotifyPropertyChanged("");
        }

        private void OnCustomerSelected(CustomerModel customerModel)
        {
            // The customerModel argument is not used; the customer is read from the search list's
            // SelectedModel, and the product selection is cleared first.
            ProductsSearchListViewModel.SelectedModel = null;
            ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
            ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
            if (CustomersSearchListViewModel.SelectedModel != null)
            {
                // The expression reads CustomersSearchListViewModel.SelectedModel when the query
                // is built, not when this line runs; with no customer selected, only the
                // non-deleted condition remains.
                ProductsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductCustomerReferences.Any(y => y.CustomerId == CustomersSearchListViewModel.SelectedModel.Entity.Id && !y.IsDeleted));
            }
        }
    }
}
