/*
 * Add dialog for a supplier extra cost that fills in a new entity in memory and puts it into the
 * parent's collection on save. It offers three search lists, for products, customers and customer
 * destinations, each created on first read and bound to this dialog's Window. Choosing a customer
 * enables the destination search and limits it to that customer's destinations that are not
 * deleted. Clearing the customer clears DestinationId and turns the destination search off.
 * Disposal releases whichever search lists were created.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SupplierExtraCosts
{
    public class SupplierExtraCostAddViewModel : BaseAddViewModel<SupplierExtraCostModel, SupplierExtraCost>
    {
        private bool disposedValue;

        public SupplierExtraCostAddViewModel(BaseInnerEditableListViewModel<SupplierExtraCostModel, SupplierExtraCost> innerEditableListViewModel, SupplierExtraCostModel entityModel)
            : base(innerEditableListViewModel, entityModel)
        {
        }

        #region Properties
        #region Searches

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);

                return _productsSearchListViewModel;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // The handler is attached once, here, so the destination search follows only
                // selections made through this customer list.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                    _customersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                    {
                        if (customerModel != null)
                        {
                            CustomersDestinationsSearchIsEnabled = true;
                            // The old filters are cleared first, so a new customer replaces the
                            // earlier customer filter. Example: choosing customer 5 and then
                            // customer 8 leaves only the not-deleted filter and CustomerId == 8.
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            // The lambda captures customerModel, so the filter keeps the customer
                            // chosen at the moment of selection.
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Entity.Id);
                        }
                        else
                        {
                            // The destination list is filtered by customer, so a destination
                            // picked for the previous customer would no longer match and is
                            // cleared.
                            this.Model.Entity.DestinationId = null;
                            CustomersDestinationsSearchIsEnabled = false;
                        }
                    };
                }

                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// The field starts false, so the destination search stays off until a customer is chosen;
        /// the setter notifies even when the value does not change.
        /// </summary>
        private bool _customersDestinationsSearchIsEnabled;
        public bool CustomersDestinationsSearchIsEnabled
        {
            get => _customersDestinationsSearchIsEnabled;
            set
            {
                _customersDestinationsSearchIsEnabled = value;
                NotifyPropertyChanged(nameof(CustomersDestinationsSearchIsEnabled));
            }
        }

        /// <summary>
        /// The list is created without any filter; the filters come only from the customer handler,
        /// so before a customer is chosen this list is not limited.
        /// </summary>
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);

                return _customersDestinationsSearchListViewModel;
            }
        }
        #endregion
        #endregion


        #region Methods
        /// <summary>
        /// The Contains check stops a repeated save from adding the entity to FatherCollection
        /// twice.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
        #endregion


        #region IDisposable Support
        /// <summary>
        /// Base disposal runs first; then, only on the first call and only when disposing is true,
        /// each search list is disposed and its field set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Search lists that were never read were never created, so the null checks
                    // skip them.
                    if (_productsSearchListViewModel != null)
                    {
                        _productsSearchListViewModel.Dispose();
                        _productsSearchListViewModel = null;
                    }

                    if (_customersSearchListViewModel != null)
                    {
                        _customersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }

                    if (_customersDestinationsSearchListViewModel != null)
                    {
                        _customersDestinationsSearchListViewModel.Dispose();
                        _customersDestinationsSearchListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
