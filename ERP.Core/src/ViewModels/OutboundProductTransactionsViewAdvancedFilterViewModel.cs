/*
 * Supplies lazily built lookup data for the advanced filter of outbound product transaction views:
 * three id-to-description dictionaries for combo boxes and several search-list view models, each
 * created on first read and bound to the base class's Window. The customer search list is wired so
 * that choosing a customer resets the destination search list's selection and narrows its query to
 * that customer's non-deleted destinations. Dispose releases the search lists that were created
 * and drops the cached dictionaries. Because every getter rebuilds when its field is null, reading
 * a property after disposal creates a fresh instance.
 */
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Database;
using ERP.Database.Views;
using ERP.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<ERP.Database.Views.OutboundProductTransactionItem>
    {
        #region Campos

        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _holderDepositsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        private CustomersSearchListViewModel _invoiceCustomersSearchListViewModel;
        #endregion Campos
        #region Propiedades

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {

                // The query runs only on the first read per instance. ToDictionary materializes
                // the rows inside the using block, before the MachineModel is disposed, and it
                // needs each machine Id to be unique.
                if (_machinesComboItems == null)
                    using (var machineModel = new MachineModel())
                        
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                return _machinesComboItems;

            }
        }
        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {

                // Keeps non-deleted deposits whose DepositTypeId differs from
                // DepositModel.SubcontractorWorkDepositTypesId, so subcontractor work deposits
                // never appear as holder choices.
                if (_holderDepositsComboItems == null)
                    using (var depositModel = new DepositModel())
                        _holderDepositsComboItems = depositModel.GetEntities(x => x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId && !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                return _holderDepositsComboItems;

            }
        }
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                // The helper is asked to include external deposits, and whatever dictionary it
                // returns is cached as is. A null result leaves the field null, so the helper is
                // called again on the next read.
                if (_depositsComboItems == null)
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(allowExternalDeposits: true);
                return _depositsComboItems;
            }
        }
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {

                // The selection callback is attached only here, when the getter creates the
                // instance.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    // Runs on every customer selection change. Clearing the default where
                    // expressions before adding new ones keeps filters from earlier customers from
                    // stacking. For example, choosing the customer with Id 7 leaves two
                    // expressions, not deleted and CustomerId == 7, while clearing the selection
                    // leaves only the not deleted one.
                    _customersSearchListViewModel.OnSelectedModelChanged = (customerModel) =>
                    {
                        // Reading the destinations property here creates that search list if it
                        // does not exist yet.
                        CustomersDestinationsSearchListViewModel.SelectedModel = null;
                        CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                        CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                        if (customerModel != null)
                            CustomersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId == customerModel.Entity.Id);
                    };
                }
                return _customersSearchListViewModel;
            }
            // An instance assigned through this setter skips the getter's creation step, so it
            // carries the destination-filtering callback only if the caller attached one.
            set
            {
                _customersSearchListViewModel = value;
            }
        }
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
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }
                return _carriersSearchListViewModel;
            }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Same lazy pattern as the other search lists: one instance per filter view model,
                // created with the current Window.
                if (_productsSearchListViewModel == null) _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                return _productsSearchListViewModel;
            }
        }

        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null) _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                return _productionOrderRowsSearchListViewModel;
            }
        }

        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(Window);
                return _customersDestinationsSearchListViewModel;
            }
            // Replacing the destinations list discards the customer filter expressions that the
            // customer callback added to the previous instance.
            set
            {
                _customersDestinationsSearchListViewModel = value;
            }
        }
        /// <summary>
        /// This is a separate CustomersSearchListViewModel with no callback, so choosing an invoice
        /// customer leaves the destination search list untouched.
        /// </summary>
        public CustomersSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel == null)
                {
                    _invoiceCustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _invoiceCustomersSearchListViewModel;
            }
        }

        #endregion Propiedades
        /// <summary>
        /// Nothing is loaded here. All lookups wait until a property is first read, so building the
        /// filter costs no database queries.
        /// </summary>
        public OutboundProductTransactionsViewAdvancedFilterViewModel(OutboundProductTransactionsViewFilterViewModel filterViewModel) : base(filterViewModel)
        {

        }

        #region IDisposable Support
        /// <summary>
        /// Makes the cleanup below run at most once, even if Dispose is called repeatedly.
        /// </summary>
        private bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed before the guard is checked, so base.Dispose runs on
            // every call to this method, not just the first.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Checking the field rather than the property keeps disposal from lazily
                    // creating a search list that was never used. Once the field is non-null, the
                    // property getter simply returns that existing instance.
                    if (_customersSearchListViewModel != null)
                    {
                        CustomersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }
                    if (_invoiceCustomersSearchListViewModel != null)
                    {
                        InvoiceCustomersSearchListViewModel.Dispose();
                        _invoiceCustomersSearchListViewModel = null;
                    }
                    if (_suppliersSearchListViewModel != null)
                    {
                        SuppliersSearchListViewModel.Dispose();
                        _suppliersSearchListViewModel = null;
                    }
                    if (_carriersSearchListViewModel != null)
                    {
                        CarriersSearchListViewModel.Dispose();
                        _carriersSearchListViewModel = null;
                    }
                    if (_productsSearchListViewModel != null)
                    {
                        ProductsSearchListViewModel.Dispose();
                        _productsSearchListViewModel = null;
                    }
                    if (_customersDestinationsSearchListViewModel != null)
                    {
                        CustomersDestinationsSearchListViewModel.Dispose();
                        _customersDestinationsSearchListViewModel = null;
                    }
                   
                    // The dictionaries hold no resources. Setting them to null lets them be
                    // collected, and any later read rebuilds them.
                    _machinesComboItems = null;
                    _holderDepositsComboItems = null;
                    _depositsComboItems = null;
                }

                // Set even when disposing is false, so a later explicit Dispose skips the managed
                // cleanup.
                disposedValue = true;
            }
        }
        #endregion IDisposable Support
    }
}
