/*
 * Builds the advanced filter for contract items from two search lists, one for customers and one
 * for products. Picking a customer resets the product search and limits it to products whose
 * CustomerIds text contains that customer's id. Both lists are created on first read and share
 * this filter's Window. Dispose runs the base disposal and then releases the customer list.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class ContractsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<ContractItem>
    {
        #region ViewModels
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    // Choosing a customer clears the chosen product and its restriction, so a
                    // product from another customer never stays selected.
                    _customersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                    {
                        // The handler reads ProductsSearchListViewModel through its getter, so the
                        // products list is created here if it was never opened.
                        ProductsSearchListViewModel.SelectedModel = null;
                        ProductsSearchListViewModel.DefaultWhereExpressions.Clear();

                        // When the customer is cleared, the product search is left with no
                        // restriction.
                        if (CustomersSearchListViewModel.SelectedModel != null)
                        {
                            // The delimiters stop partial id matches. For example, customer 12
                            // becomes ",12," and so does not match a CustomerIds value of ",112,".
                            var customerId = "," + CustomersSearchListViewModel.SelectedModel.Id + ",";
                            // Each customer change clears the list first and adds at most one
                            // expression, so restrictions from earlier customers never pile up.
                            ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerIds.Contains(customerId));
                        }
                    };
                }
                return _customersSearchListViewModel;
            }
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Starts with no restriction until a customer is chosen.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }
        #endregion

        #region Constructors
        public ContractsViewAdvancedFilterViewModel(BaseViewFilterViewModel<ContractItem> filterViewModel) : base(filterViewModel)
        {
        }
        #endregion

        #region Clear VM
        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the customer search list is released here; the products list is left as
                    // is.
                    CustomersSearchListViewModel.Dispose();
                    // A later read of the property would build a new customer list rather than
                    // return the disposed one.
                    _customersSearchListViewModel = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
