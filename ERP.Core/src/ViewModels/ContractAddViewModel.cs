/*
 * Creates a new contract: the form picks a customer, a reference and a delivery destination, edits
 * the contract rows and chooses products and currencies from cached lookup lists. The entity
 * stores the destination as DestinationId, while the picker works with customer-destination row
 * ids, so CustomerDestinationId translates between the two using short-lived database contexts.
 * Changing the customer or the reference clears the destination. Saving numbers the rows, assigns
 * a counter code when none is set and writes through the model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ContractAddViewModel : BaseAddViewModel<ContractModel, Contract>
    {
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        private ContractRowsInnerEditableListViewModel _contractRowsInnerEditableListViewModel;
        public OrderRowsViewListViewModel _orderRowsViewListViewModel;

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Created on first read and reused; Dispose releases it.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // Seeded with the destination selected at first read; the filter refers to
                    // Model.CustomerId through the captured view model rather than a copied value.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(CustomerDestinationId.GetValueOrDefault(), Window);
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }


        public int CustomerId
        {
            get { return Model.CustomerId; }
            set 
            {
                Model.CustomerId = value;
                // Going through the CustomerDestinationId setter clears the entity's DestinationId
                // and raises that property's change, so a destination from the old customer does
                // not stay selected.
                CustomerDestinationId = null;
                NotifyPropertyChanged(nameof(CustomerId));
                
            }
        }

        

        public int? ReferenceId
        {
            get { return Model.Entity.ReferenceId; }
            set
            {
                Model.Entity.ReferenceId = value;
                // Both the raw destination and the picker value are cleared, and IsSales is raised
                // on the model so bindings to it re-read after the reference changes.
                Model.Entity.DestinationId = null;
                CustomerDestinationId = null;

                NotifyPropertyChanged(nameof(ReferenceId));
                Model.NotifyPropertyChanged(nameof(Model.IsSales));
            }
        }

        public int? CustomerDestinationId
        {
            get
            {
                if (Model.Entity.DestinationId.IsNullOrZero())
                {
                    return null;
                }

                // Each read opens its own context and queries without tracking, so every read by a
                // binding runs a new query.
                using (var viewModel = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The customer id is cast to int? only to reuse IsNullOrZero; with no
                    // customer, the getter returns null even when a destination is set.
                    if (((int?)Model.Entity.CustomerId).IsNullOrZero() == false)
                    {
                        // Rows are tried in order: first a non-deleted row for this customer and
                        // destination, then any non-deleted row for the destination. With customer
                        // 7 and destination 12, rows {Id 40, customer 9} and {Id 41, customer 7}
                        // give 41; if only row 40 exists, the result is 40; with neither, it is
                        // null.
                        CustomerDestination _customerDestination = viewModel.CustomersDestinations.Where(x => x.CustomerId == Model.CustomerId && x.DestinationId == Model.Entity.DestinationId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
                        if (_customerDestination != null) return _customerDestination.Id;

                        // se non ci sono match con il cliente carico un destinatario generico
                        _customerDestination = viewModel.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
                        if (_customerDestination != null) return _customerDestination.Id;
                        
                        return null;
                    }
                }

                return null;
            }
            set
            {
                if (value.IsNullOrZero() == false)
                {
                    using (var viewModel = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when no row has this id; the row's DestinationId is copied
                        // to the entity, and the getter later maps it back, possibly to another
                        // row with the same destination.
                        Model.Entity.DestinationId = viewModel.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First().DestinationId;
                    }
                }
                else
                {
                    Model.Entity.DestinationId = null;
                }

                NotifyPropertyChanged(nameof(CustomerDestinationId));
            }
        }

        public ContractRowsInnerEditableListViewModel ContractRowsInnerEditableListViewModel
        {
            get
            {
                if (_contractRowsInnerEditableListViewModel == null)
                {
                    // Reading OrderRowsViewListViewModel here creates that list first, so the rows
                    // editor and the view share one instance; the editor works on the entity's
                    // ContractRows and the shared context.
                    _contractRowsInnerEditableListViewModel = new ContractRowsInnerEditableListViewModel(Model.Entity.ContractRows, DbContext, Model.Entity, OrderRowsViewListViewModel);
                }
                return _contractRowsInnerEditableListViewModel;
            }
        }

        public OrderRowsViewListViewModel OrderRowsViewListViewModel
        {
            get
            {
                if (_orderRowsViewListViewModel == null)
                {
                    _orderRowsViewListViewModel = new OrderRowsViewListViewModel(false, false);
                }
                return _orderRowsViewListViewModel;
            }
        }

        private Dictionary<int, string> _productsComboItems = null;
        public Dictionary<int, string> ProductsComboItems
        {
            get
            {
                if (_productsComboItems == null)
                {
                    using (var viewModel = new ProductModel())
                    {
                        _productsComboItems = viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description1}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productsComboItems;
            }
        }

        private Dictionary<int, string> _currenciesComboItems = null;
        public Dictionary<int, string> CurrenciesComboItems
        {
            get
            {
                if (_currenciesComboItems == null)
                {
                    using (var viewModel = new CurrencyModel())
                    {
                        _currenciesComboItems = viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _currenciesComboItems;
            }
        }

        private Dictionary<int, string> _contractReferencesComboItems = null;
        public Dictionary<int, string> ContractReferencesComboItems
        {
            get
            {
                if (_contractReferencesComboItems == null)
                {
                    using (var viewModel = new ComboBoxItemModel())
                    {
                        // Labels come from the resource table through each item's NameResourceKey;
                        // the "ComboBox" path is passed because the filter reads the item's combo
                        // box description.
                        _contractReferencesComboItems = viewModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ContractReferences", new List<string> { "ComboBox" }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _contractReferencesComboItems;
            }
        }

        public ContractAddViewModel(IEditableListViewModel<ContractModel, Contract> editableListViewModel, ContractModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public async override Task<bool> SaveAsync()
        {
            // Rows are numbered in the collection's enumeration order and earlier numbers are
            // overwritten, so three rows become 1, 2 and 3 whatever they held before.
            int i = 1;
            foreach (var contractRow in Model.Entity.ContractRows)
            {
                contractRow.RowNumber = i;
                i++;
            }

            // The counter is fetched by the model's table id even when a code already exists; a
            // code is drawn from it only when Code is null or empty.
            var counterModel = CountersViewModel.GetCounter(Model.Table.Id);
            if(string.IsNullOrEmpty(Model.Entity.Code))
            {
                Model.Entity.Code = counterModel.GetNextAvailableCode();
            }

            // A null result from Save means failure; both outcomes post a snackbar message through
            // the window's dispatcher so it runs on the UI thread.
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });
            return false;
        }

        #region IDisposable

        private bool disposedValue;

        /// <summary>
        /// base.Dispose runs on every call, while the flag limits the customer search cleanup to
        /// the first call; going through the property creates a search list if none was read
        /// before.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;
                }
                disposedValue = true;
            }
        }

        #endregion
    }
}
