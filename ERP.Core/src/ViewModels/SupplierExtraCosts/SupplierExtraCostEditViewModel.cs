/*
 * Edit dialog for a supplier extra cost that sits in a parent's collection and is tracked by the
 * inner list's DbContext. Each of its three search lists is created on first read and starts on
 * the value already stored on the entity. The product and customer lists start from ProductId and
 * CustomerId; the destination list starts from the customer destination row matching
 * DestinationId, found through a short-lived context. Picking a customer enables the destination
 * search, while clearing it disables the search and clears DestinationId. Save adds the entity to
 * FatherCollection if it is missing and refreshes ModelsList. Delete takes it out and marks it
 * removed while it is still tracked.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SupplierExtraCosts
{
    public class SupplierExtraCostEditViewModel : BaseEditViewModel<SupplierExtraCostModel, SupplierExtraCost>
    {
        private bool disposedValue;

        public SupplierExtraCostEditViewModel(BaseInnerEditableListViewModel<SupplierExtraCostModel, SupplierExtraCost> innerEditableListViewModel,
            SupplierExtraCostModel model)
            : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }

        #region Properties
        #region Searches

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // The product search starts with the entity's current ProductId selected.
                if (_productsSearchListViewModel == null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Model.Entity.ProductId, this.Window);

                return _productsSearchListViewModel;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // A null CustomerId is passed as 0. Example: a CustomerId of null gives 0, and
                    // a CustomerId of 12 gives 12.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Model.Entity.CustomerId ?? 0, this.Window);
                    // Unlike the add dialog, this handler does not change the destination list's
                    // filters; those are set once, when that list is created.
                    _customersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                    {
                        // Clearing the customer here disables the destination search and
                        // clears DestinationId.
                        if (customerModel != null)
                            CustomersDestinationsSearchIsEnabled = true;
                        else
                        {
                            CustomersDestinationsSearchIsEnabled = false;
                            Model.Entity.DestinationId = null;
                        }
                    };
                }

                return _customersSearchListViewModel;
            }
        }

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

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    CustomerDestination customerDestination = null;

                    // The destination row is looked up only when the check passes; otherwise
                    // customerDestination stays null.
                    if (!Model.Entity.DestinationId.IsNullOrZero())
                    {
                        // A separate context is opened on the selected connection string and
                        // disposed straight after, so the lookup does not go through the list's
                        // shared DbContext.
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if no row has this DestinationId. The search list is
                            // started from the row's own Id, not from DestinationId. Example:
                            // DestinationId 40 found on the row with Id 7 starts the list at 7.
                            customerDestination = dbContext.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId.Value).First();
                        }
                    }


                    // When there is no lookup, the null-conditional and coalescing operators turn
                    // a missing row into 0.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0, this.Window);
                    _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                    // The expression refers to Model.Entity.CustomerId instead of copying the
                    // value, whereas the add dialog's handler captures the chosen customer.
                    _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }

                return _customersDestinationsSearchListViewModel;
            }
        }
        #endregion
        #endregion


        #region Methods
        public override void Delete()
        {
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != EntityState.Detached)
                this.SourceInnerEditableListViewModel.DbContext.SupplierExtraCosts.Remove(this.Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        /// <summary>
        /// The Contains check means an entity already in FatherCollection is not added a second
        /// time. Either way, the list is told to refresh.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Base disposal runs first; then, only on the first call and only when disposing is true,
        /// each search list that was created is disposed and its field set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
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
