/*
 * Edits one contract, loaded with its rows, their charges, its destination and its customer on the
 * shared DbContext. The window gets child list view models, combo lists and commands, and each is
 * built the first time it is read. Changing the customer or the reference clears the destination.
 * The destination is translated back and forth between a customer-destination row id and the
 * entity's DestinationId by short-lived database queries. Saving and order creation both save the
 * model on DbContext and then renumber the non-deleted rows from zero. The order and sales-catalog
 * commands act on the checked or selected rows of the inner rows list, and the validation timer
 * re-evaluates whether they can run.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Contracts;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Interfaces.Sorter;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Contracts;
using ERP.Domain.Components;
using ERP.Core.Interfaces;
using System.Data.Entity;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class ContractEditViewModel : BaseEditViewModel<ContractModel, Contract>
    {
        #region Members

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        private ContractRowsInnerEditableListViewModel _contractRowsInnerEditableListViewModel;
        /// <summary>
        /// Backing field of OrderRowsViewListViewModel. The inner rows list receives this same
        /// instance, so both show the order rows of this contract.
        /// </summary>
        public OrderRowsViewListViewModel _orderRowsViewListViewModel;
        /// <summary>
        /// These combo caches are filled once on first read and kept for the life of the view
        /// model, so later database changes do not appear in them.
        /// </summary>
        private Dictionary<int, string> _productsComboItems;
        private Dictionary<int, string> _currenciesComboItems;
        private Dictionary<int, string> _contractReferencesComboItems;
        private DelegateCommand _buildListCommand;
        private DelegateCommand _createOrderCommand;
        private DelegateCommand _viewOrderCommand;
        private DelegateCommand _openSalesCatalogCommand;

        #region IDisposable Support

        /// <summary>
        /// Guards Dispose so the customer search list is released only once.
        /// </summary>
        private bool disposedValue = false;

        #endregion IDisposable Support

        #endregion Members

        #region Properties

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Created on first access, preselecting the contract's customer id as it is at
                    // that moment.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Model.CustomerId, Window);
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
                    // Starts from the current customer-destination id, or 0 when there is none.
                    // The filter lambda captures this view model rather than a value, so
                    // Model.CustomerId is read when the filter is applied, not when it is added.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(CustomerDestinationId.GetValueOrDefault(), Window);
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }

        public ContractRowsInnerEditableListViewModel ContractRowsInnerEditableListViewModel
        {
            get
            {
                if (_contractRowsInnerEditableListViewModel == null)
                {
                    // Shares this view model's DbContext and contract entity, which is the same
                    // context that SaveAsync and CreateOrder pass to Model.Save. It also receives
                    // the order-rows list.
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
                    // Lists order rows of this customer that point to the contract either as
                    // production contract or as sales contract.
                    _orderRowsViewListViewModel = new OrderRowsViewListViewModel(false, true);
                    _orderRowsViewListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.CustomerId && (x.ProductionContractId == Model.Entity.Id || x.SalesContractId == Model.Entity.Id));
                }
                return _orderRowsViewListViewModel;
            }
        }

        public int? ReferenceId
        {
            get => Model.Entity.ReferenceId;
            set
            {
                // A new reference invalidates the destination. DestinationId is cleared here, and
                // the CustomerDestinationId setter clears it again and raises its own change
                // notification. IsSales is then re-notified on the model so its bindings read it
                // again.
                Model.Entity.ReferenceId = value;
                Model.Entity.DestinationId = null;
                CustomerDestinationId = null;
                NotifyPropertyChanged(nameof(ReferenceId));
                Model.NotifyPropertyChanged(nameof(ContractModel.IsSales));
            }
        }

        public int? CustomerDestinationId
        {
            get
            {
                // Maps DestinationId back to a customer-destination row id. It first looks for a
                // non-deleted row matching both customer and destination, then for any non-deleted
                // row with that destination, and otherwise returns null. Example: DestinationId 7
                // with no row for customer 3, but a row with Id 12 for customer 5, returns 12.
                // Each read opens a new database container.
                if (Model.Entity.DestinationId.IsNullOrZero())
                {
                    return null;
                }
                else
                {
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With CustomerId 0 no lookup runs, and the getter returns null even if a
                        // destination is set.
                        if (!new int?(Model.Entity.CustomerId).IsNullOrZero())
                        {
                            var customerDestination = db.CustomersDestinations.Where(x => x.CustomerId == Model.CustomerId && x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                            if (customerDestination != null)
                            {
                                return customerDestination.Id;
                            }
                            else
                            {
                                customerDestination = db.CustomersDestinations.Where(x => x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();

                                if (customerDestination != null)
                                {
                                    return customerDestination.Id;
                                }
                                return null;
                            }
                        }
                    }
                    return null;
                }
            }
            set
            {
                // Translates the chosen customer-destination row id into its DestinationId. First
                // throws if no row with that id exists, and the lookup ignores IsDeleted.
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        Model.Entity.DestinationId = db.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First().DestinationId;
                    }
                }
                else
                {
                    // A value of null or 0 clears the destination on the entity.
                    Model.Entity.DestinationId = null;
                }

                NotifyPropertyChanged(nameof(CustomerDestinationId));
            }
        }

        /// <summary>
        /// Property for handling the customer id
        /// </summary>
        public int CustomerId
        {
            get => Model.CustomerId;
            set
            {
                // Setting the customer clears the destination through CustomerDestinationId, so
                // that property's change notification is raised as well.
                Model.CustomerId = value;
                CustomerDestinationId = null;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public Dictionary<int, string> ProductsComboItems
        {
            get
            {
                if (_productsComboItems == null)
                {
                    using (ProductModel productModel = new ProductModel())
                    {
                        // Display text is "Code - Description1", keyed by product id, and covers
                        // only non-deleted products.
                        _productsComboItems = productModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description1 }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _productsComboItems;
            }
        }

        public Dictionary<int, string> CurrenciesComboItems
        {
            get
            {
                if (_currenciesComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                    {
                        // Display text is "Code - Description", keyed by currency id, for
                        // non-deleted currencies.
                        _currenciesComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new { Id = x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }
                return _currenciesComboItems;
            }
        }

        public Dictionary<int, string> ContractReferencesComboItems
        {
            get
            {
                if (_contractReferencesComboItems == null)
                {
                    using (ComboBoxItemModel billingTypesComboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Takes the non-deleted items of the combo box whose Description is
                        // "ContractReferences", passing ComboBox as an included navigation.
                        var contractReferencesComboBoxItems = billingTypesComboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ContractReferences", new List<string>() { nameof(ComboBoxItem.ComboBox) });
                        // Labels come from each item's resource key, so they follow the
                        // application's resource set.
                        _contractReferencesComboItems = contractReferencesComboBoxItems.Select(x => new { Id = x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _contractReferencesComboItems;
            }
        }

        public DelegateCommand BuildListCommand
        {
            get
            {
                if (_buildListCommand == null)
                {
                    // Starts BuildList without awaiting it, so the command returns before the list
                    // is rebuilt.
                    _buildListCommand = new DelegateCommand((param) =>
                    {
                        BuildList();
                    });
                }

                return _buildListCommand;
            }
        }

        public DelegateCommand CreateOrderCommand
        {
            get
            {
                if (_createOrderCommand == null)
                {
                    // Whether this command can run is re-evaluated on each validation tick through
                    // RaiseCanExecuteChanged in OnValidationTickElapsed.
                    _createOrderCommand = new DelegateCommand((param) =>
                    {
                        CreateOrder();
                    }, (param) =>
                    {
                        return CanCreatedOrder();
                    });
                }

                return _createOrderCommand;
            }
        }

        public DelegateCommand ViewOrderCommand
        {
            get
            {
                if (_viewOrderCommand == null)
                {
                    _viewOrderCommand = new DelegateCommand((param) =>
                    {
                        // The parameter is cast with as, so any object that is not an OrderRowItem
                        // reaches ViewOrder as null.
                        ViewOrder(param as OrderRowItem);
                    });
                }

                return _viewOrderCommand;
            }
        }

        public DelegateCommand OpenSalesCatalogCommand
        {
            get
            {
                if (_openSalesCatalogCommand == null)
                {
                    _openSalesCatalogCommand = new DelegateCommand((param) =>
                    {
                        OpenSalesCatalog();
                    }, (param) =>
                    {
                        return CanOpenSalesCatalog();
                    });
                }

                return _openSalesCatalogCommand;
            }
        }

        #endregion Properties

        #region Constructors

        public ContractEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<ContractModel, Contract> editableListViewModel, int contractId) : base(editableListViewModel, contractId)
        {
            // Includes rows with their charges, the destination and the customer on the base
            // DbContext. This lets CanCreatedOrder read Customer and row BOMs from the loaded
            // graph.
            Model = new ContractModel(contractId, DbContext, new List<string>() { "ContractRows.Charges", "Destination", "Customer" });
            WindowActions = new ContractWindowActions() { DataContext = this };
        }

        #endregion Constructors

        #region Methods

        public override void OnWindowSet()
        {
            base.OnWindowSet();
            // Hands the window on to the inner rows list. This reads the field directly, so it
            // needs ContractRowsInnerEditableListViewModel to have been created before the window
            // is set.
            _contractRowsInnerEditableListViewModel.Window = Window;
        }

        public override async Task<bool> SaveAsync()
        {
            // Saves through the model on the shared context, and a null result counts as failure.
            // On success the non-deleted rows are renumbered 0, 1, 2… in collection order, after
            // the save call.
            var save = Model.Save(DbContext);
            var i = 0;
            if (save != null)
            {
                foreach (var contractRow in Model.Entity.ContractRows.Where(x => !x.IsDeleted))
                {
                    contractRow.RowNumber = i;
                    i++;
                }
                // Messages are queued through the window's dispatcher, because Enqueue touches UI
                // state and this method runs as a task.
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(delegate
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public async Task BuildList()
        {
            await OrderRowsViewListViewModel.BuildList();
        }

        public override Task OnValidationTickElapsed()
        {
            // Runs on each validation tick, so both command buttons follow changes in row checks,
            // selection and saveability.
            CreateOrderCommand.RaiseCanExecuteChanged();
            OpenSalesCatalogCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// True only when all of these hold: the contract can be saved, it has a customer whose
        /// type is not the prospect type read from settings, at least one checked row is already
        /// stored, and all checked rows share the BOM type of the first checked row. Example: two
        /// checked rows with BOM types A and B give false.
        /// </summary>
        public bool CanCreatedOrder()
        {

            if (!CanSave())
            {
                return false;
            }
            var prospectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

            if (Model.Entity.Customer == null || Model.Entity.Customer.CustomerTypeId == prospectId)
            {
                return false;
            }

            if (ContractRowsInnerEditableListViewModel.ContractRowsCollectionItemViewModels.Where(x => x.IsChecked && !x.Model.Entity.IsNew).Any())
            {
                ContractRowModel firstContractRow = ContractRowsInnerEditableListViewModel.ContractRowsCollectionItemViewModels.Where(x => x.IsChecked).First().Model;
                return ContractRowsInnerEditableListViewModel.ContractRowsCollectionItemViewModels.Where(x => x.IsChecked).All(x => x.Model.BomModel.Entity.Type == firstContractRow.BomModel.Entity.Type);
            }
            return false;
        }

        public void CreateOrder()
        {
            var createOrder = true;
            // Looks up each checked row's BOM status. A status that does not allow production
            // orders sends an error naming the one-based row number and blocks the order. The loop
            // still visits every row, so each offending row is reported, and a missing status
            // reads as false.
            foreach (var contractRow in ContractRowsInnerEditableListViewModel.ContractRowsCollectionItemViewModels.Where(x => x.IsChecked).Select(x => x.Model))
            {
                var bomStatusCanCreateProductionOrder = DbContext.BomStatus.Where(x => x.Id == contractRow.BomModel.BomStatusId).Select(x => x.CanCreateProductionOrder).FirstOrDefault();

                if (!bomStatusCanCreateProductionOrder)
                {
                    createOrder = false;
                    NotificationAlert.NotificationAlertManager.Send(string.Format(App.Resources.GetByKey("Entities.Contract.TitleMessage.RowNumber.Label"), contractRow.Entity.RowNumber + 1), string.Format(App.Resources.GetByKey("Entities.Contract.Message.BomStatusNotAllowCreateProductionOrder.Label"), contractRow.BomModel.Entity.Code), NotificationType.Error);
                }
            }

            if (createOrder)
            {
                // The contract is saved and its rows renumbered before the order is built. If
                // saving returns null, the method returns without creating anything.
                var save = Model.Save(DbContext);
                if (save != null)
                {
                    var i = 0;
                    foreach (var contractRow in Model.Entity.ContractRows.Where(x => !x.IsDeleted))
                    {
                        contractRow.RowNumber = i;
                        i++;
                    }
                }
                else
                {
                    return;
                }
                // Collects the checked row models in list order to pass to order creation together
                // with the shared context and this window.
                var contractRowModels = new List<ContractRowModel>();
                foreach (var model in ContractRowsInnerEditableListViewModel.ContractRowsCollectionItemViewModels.Where(x => x.IsChecked).Select(x => x.Model))
                {
                    contractRowModels.Add(model);
                }

                ContractWindowActionsViewModel.CreateOrder(contractRowModels, DbContext, Window);
            }
        }

        public void ViewOrder(OrderRowItem Item)
        {
            // Opens the order's edit window and passes a callback that rebuilds the order-rows
            // list.
            OrderRowsViewListViewModel.OpenEditWindow(Item.Id, () =>
            {
                OrderRowsViewListViewModel.BuildList();
            });
        }

        /// <summary>
        /// Depends only on a row being selected; checked rows do not affect whether the catalog can
        /// open.
        /// </summary>
        public bool CanOpenSalesCatalog()
        {
            return ContractRowsInnerEditableListViewModel.SelectedContractRowsCollectionItemViewModel != null;
        }

        public void OpenSalesCatalog()
        {
            var contractRowModels = new List<ContractRowModel>();
            foreach (var model in ContractRowsInnerEditableListViewModel.ContractRowsCollectionItemViewModels.Where(x => x.IsChecked).Select(x => x.Model))
            {
                contractRowModels.Add(model);
            }

            // Opens the catalog for the selected row, with the contract model, the shared context
            // and this window.
            ContractWindowActionsViewModel.OpenSalesCatalog(Model, ContractRowsInnerEditableListViewModel.SelectedContractRowsCollectionItemViewModel.Model, DbContext, Window);
        }

        #region IDisposable Support

        /// <summary>
        /// Base disposal runs first. Then, only once, the customer search list is disposed and its
        /// field cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (CustomersSearchListViewModel != null)
                    {
                        CustomersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }

        #endregion IDisposable Support

        /// <summary>
        /// Duplication is always offered for contracts.
        /// </summary>
        public override bool CanDuplicate()
        {
            return true;
        }

        public override void Duplicate(ContractModel model)
        {
            // Copies the contract on the shared context. A null id reports a save error and leaves
            // this window open.
            var newId = Model.Duplicate(DbContext);
            if (newId == null)
            {
                NotificationAlert.NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
                return;
            }
            // Opens the copy in a maximized add window bound to the same contracts list, and
            // closes this edit window first.
            var window = new AddWindow(new ContractAdd(SourceEditableListViewModel as ContractsEditableListViewModel, new ContractModel(newId)), false) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            Window.Close();
            WindowsManager.OpenWindow(window, "Contracts.ContractAdd.Title.Label");
        }
        #endregion Methods
    }
}
