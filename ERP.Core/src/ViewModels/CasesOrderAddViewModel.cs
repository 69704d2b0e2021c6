/*
 * Runs the window for adding or editing an order that holds production rows, grouped into jobs,
 * and sales rows. Two row-list view models are created lazily and given callbacks into this class.
 * When the order is locked, adding a row, deleting a row or changing a date on one side is
 * mirrored on the row with the same RowNumber on the other side. Picking a customer can seed rows
 * from the customer's default template and reprices the sales rows. Validation combines additional
 * fields, optional price checks and shipping-date lead-time checks. SaveAsync stores the saved and
 * failed orders of a possibly split save in a shared field, and AfterSave and later UI refreshes
 * read it, so SaveAsync must complete first.
 */
using DynaConnect.InkMaker;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.UserControls.OrderExpenses;
using ERP.Core.UserControls.SalesCatalogRows;
using ERP.Core.UserControls.SalesCatalogRowLots;
using ERP.Core.ViewModels.OrderExpenses;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Notification.Wpf;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Order add/edit view model. Model.Entity is the order being edited and DbContext is the
    /// context shared with the row lists, so the row lists and this class see the same tracked
    /// entities until the save.
    /// </summary>
    public class CasesOrderAddViewModel : BaseAddViewModel<OrderModel, Order>
    {
        #region Fields
        /// <summary>
        /// Created on first access of its property and cleared in Dispose. A later access after
        /// Dispose would build a new instance.
        /// </summary>
        private ProductionOrderRowsInnerEditableListViewModel _productionOrderRowsInnerEditableListViewModel;
        /// <summary>
        /// Same lazy lifetime as the production list. It is also read during validation, saving and
        /// risk refresh, so any of those can be the first to create it.
        /// </summary>
        private SalesOrderRowsInnerEditableListViewModel _salesOrderRowsInnerEditableListViewModel;
        /// <summary>
        /// Search list for the order's customer. Its SelectedModel is the source of the customer
        /// shown and the risk figures updated by _refreshCustomerRisk.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Separate search list for the invoicing customer, kept apart from the ordering customer.
        /// </summary>
        private CustomersSearchListViewModel _invoiceCustomersSearchList;
        /// <summary>
        /// Combo caches that are filled once on first read and never refreshed for the life of this
        /// view model.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _countersComboItems;
        private Dictionary<int, string> _seriesComboItems;
        private DelegateCommand _openOrderExpensesCommand;
        private DelegateCommand _openEstimateCommand;
        private DelegateCommand _openOrderNotesSummaryCommand;
        private DelegateCommand _onUpdatedFieldCommand;
        private DelegateCommand _copyReferencesCommand;
        private DelegateCommand _addProductionOrderRowCommand;
        private DelegateCommand _deleteProductionOrderRowCommand;
        private DelegateCommand _addSalesOrderRowCommand;
        private DelegateCommand _deleteSalesOrderRowCommand;
        private DelegateCommand _updateSalesCatalogRowPrice;
        private DelegateCommand _openDetailsCommand;
        (List<Order> SavedOrders, List<Order> SavingErrorOrders) savedSplittedOrders;
        /// <summary>
        /// Set by SaveAsync when the jobs are to be split and there is more than one distinct
        /// JobNumber. AfterSave then closes the window, because the current screen no longer
        /// represents a single order.
        /// </summary>
        private bool shouldCloseWindow;
        /// <summary>
        /// Cache for the Customer property. It is reloaded whenever Model.Entity.CustomerId differs
        /// from the cached Id.
        /// </summary>
        private Customer _cachedCustomer;
        /// <summary>
        /// Zero means the margin band has not been loaded yet. _validatePrices loads the structure
        /// id and the red and green margins together on the first row that needs them, then reuses
        /// them for the rest of this view model's life.
        /// </summary>
        private int _toCheckEstimateStructureId;
        private decimal _toCheckEstimateRedMargin;
        private decimal _toCheckEstimateGreenMargin;
        /// <summary>
        /// Re-entrancy guard for Export, so that a second click while an export is awaiting
        /// validation, save or PDF creation returns at once.
        /// </summary>
        private bool _isExporting;
        /// <summary>
        /// Holds the customer's stored pending-order risk without this order's rows. It is cleared
        /// when the customer changes so the next read goes back to the database.
        /// </summary>
        private decimal? _customerPendingOrderRisk;
        /// <summary>
        /// Keeps Dispose from disposing the child view models twice.
        /// </summary>
        private bool disposedValue;
        #endregion

        #region Properties
        #region ViewModels
        /// <summary>
        /// The production row list receives two callbacks. The first runs when a row field changes
        /// and forwards to UpdateField, but only for a locked order. The second runs when a
        /// production date changes and lets this class recompute the paired sales row's shipping
        /// date.
        /// </summary>
        public ProductionOrderRowsInnerEditableListViewModel ProductionOrderRowsInnerEditableListViewModel
        {
            get
            {
                if (_productionOrderRowsInnerEditableListViewModel == null)
                {
                    _productionOrderRowsInnerEditableListViewModel =
                        new ProductionOrderRowsInnerEditableListViewModel(Model.Entity, Model.Entity.ProductionOrderRows,
                            DbContext, productionOrderRowCollectionItem =>
                            {
                                // CanUpdateField is true only for a locked order with a non-null
                                // item, so field syncing between paired rows happens only for
                                // locked orders.
                                if (CanUpdateField(productionOrderRowCollectionItem))
                                {
                                    UpdateField(productionOrderRowCollectionItem);
                                }
                            }, (productionOrderRowCollectionItem, isReversed) =>
                            {
                                UpdateDateFromProduction(productionOrderRowCollectionItem, isReversed);
                            })
                        {
                            // The list needs the hosting window for its own dialogs, so it
                            // inherits whatever Window is set here at first access.
                            Window = Window
                        };
                }

                return _productionOrderRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// The sales row list receives a date-changed callback, two lookups that find the
        /// production row sharing a sales row's RowNumber, and the risk refresh, which the list can
        /// call after quantity or price edits.
        /// </summary>
        public SalesOrderRowsInnerEditableListViewModel SalesOrderRowsInnerEditableListViewModel
        {
            get
            {
                if (_salesOrderRowsInnerEditableListViewModel == null)
                {
                    _salesOrderRowsInnerEditableListViewModel =
                        new SalesOrderRowsInnerEditableListViewModel(Model.Entity, Model.Entity.SalesOrderRows, DbContext, async (salesOrderRowCollectionItem, date, chechForFix) =>
                        {
                            // The date change is forwarded only for a locked order with a non-null
                            // item, which is what CanUpdateDateFromSales checks.
                            var canUpdateDateFromSales = await CanUpdateDateFromSales(salesOrderRowCollectionItem);

                            if (canUpdateDateFromSales)
                            {
                                await UpdateDateFromSales(salesOrderRowCollectionItem, date, chechForFix);
                            }
                        },
                            salesOrderRowCollectionItem => GetProductionOrderRow(salesOrderRowCollectionItem),
                            salesOrderRowCollectionItem => GetProductionOrderRowCollectionItem(salesOrderRowCollectionItem),
                            _refreshCustomerRisk)
                        {
                            Window = Window
                        };
                }

                return _salesOrderRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Built for the current CustomerId. A default filter drops customers whose type id matches
        /// the Prospect id in the settings, so prospects cannot be picked for an order.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId, Window);
                    // The id is read when the list is first built. A settings change made
                    // afterwards does not reach this list.
                    var prospectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");
                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerTypeId != prospectId);
                    _customersSearchListViewModel.BuildOrdersCustomPopup();

                    // For tray-assembly installations, choosing a customer also starts
                    // TrayAssemblySyncCustomer.
                    if (ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly)
                    {
                        _customersSearchListViewModel.OnSelectedModelChanged = TrayAssemblySyncCustomer;
                    }
                }
                return _customersSearchListViewModel;
            }
        }

        /// <summary>
        /// Passes 0 when no invoice customer is set, so the list opens with nothing selected.
        /// </summary>
        public CustomersSearchListViewModel InvoiceCustomersSearchList
        {
            get
            {
                if (_invoiceCustomersSearchList == null)
                {
                    _invoiceCustomersSearchList = new CustomersSearchListViewModel(Model.Entity.InvoiceCustomerId ?? 0, Window);
                }
                return _invoiceCustomersSearchList;
            }
        }

        public bool IsTrayAssembly
        {
            get { return ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly; }
        }

        /// <summary>
        /// Runs as async void from the selection callback, so exceptions cannot reach the caller.
        /// Each failure is caught and shown as an error notification, followed by the inner
        /// exception's message when there is one.
        /// </summary>
        private async void TrayAssemblySyncCustomer(CustomerModel customerModel)
        {
            try
            {
                await ERP.Core.Helpers.TrayAssemblyHelper.SyncCustomer(customerModel);
            }
            catch (Exception exc)
            {
                NotificationAlertManager.Send("ERROR:", exc.Message, NotificationType.Error);
                if(exc.InnerException != null)
                    NotificationAlertManager.Send("ERROR:", exc.InnerException.Message, NotificationType.Error);
                return;
            }

            return;
        }

        #endregion

        #region ComboBoxes
        /// <summary>
        /// Lists users that are not deleted, keyed by Id. A null Username becomes an empty string
        /// so the combo never shows a null label.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        var entities = userModel.GetEntities(x => !x.isDeleted,
                            new List<string>
                            {
                            nameof(User.Role)
                            });
                        _userComboItems = entities.Select(x => new { x.Id, Username = x.Username ?? "" }).ToDictionary(x => x.Id, x => x.Username);
                    }
                }

                return _userComboItems;
            }
        }

        /// <summary>
        /// Lists counters for this order's table that have no condition field and no series, keyed
        /// by Id, with an empty string for a null description.
        /// </summary>
        public Dictionary<int, string> CountersComboItems
        {
            get
            {
                if (_countersComboItems == null)
                {
                    using (var counterModel = new CounterModel())
                    {
                        _countersComboItems = counterModel.GetEntities(x =>
                                !x.IsDeleted &&
                                x.TableId == Model.Table.Id &&
                                x.ConditionTableFieldId == null &&
                                x.SeriesId == null)
                            .Select(x => new { x.Id, Name = x.Description ?? "" })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _countersComboItems;
            }
        }

        /// <summary>
        /// True only before a document number exists and when at least two counters qualify. For
        /// example, a new order with counters 3 and 5 shows the counter choice, while a saved order
        /// with a number does not.
        /// </summary>
        public bool HasMultiCounters
        {
            get
            {
                return string.IsNullOrEmpty(Model.Entity.DocumentNumber) && CountersComboItems.Count > 1;
            }
        }

        /// <summary>
        /// Labels each series as Code, a dash, then Description, for example "A - Main".
        /// </summary>
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (var seriesModel = new SeriesModel())
                    {
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _seriesComboItems;
            }
        }

        public bool IsSeriesComboItemsVisible
        {
            get
            {
                return SeriesHelpers.HasSeries;
            }
        }

        #endregion

        #region Commands
        /// <summary>
        /// Each command below is created on first access and reused, so RaiseCanExecuteChanged
        /// calls reach the same instance the view is bound to.
        /// </summary>
        public DelegateCommand OpenOrderExpensesCommand
        {
            get
            {
                if (_openOrderExpensesCommand == null)
                {
                    // Enabled only once a customer has been picked. The CustomerId setter raises
                    // CanExecuteChanged for this reason.
                    _openOrderExpensesCommand = new DelegateCommand(
                        param => OpenOrderExpenses(),
                        param => CanOpenOrderExpenses()
                    );
                }
                return _openOrderExpensesCommand;
            }
        }

        public DelegateCommand OpenEstimateCommand
        {
            get
            {
                if (_openEstimateCommand == null)
                {
                    // The parameter is a sales or production row model. The command stays disabled
                    // unless that row's estimate id points to an estimate that is not deleted.
                    _openEstimateCommand = new DelegateCommand(
                        param => OpenEstimate(param),
                        param => CanOpenEstimate(param)
                    );
                }
                return _openEstimateCommand;
            }
        }

        public DelegateCommand OpenOrderNotesSummaryCommand
        {
            get
            {
                if (_openOrderNotesSummaryCommand == null)
                {
                    _openOrderNotesSummaryCommand = new DelegateCommand(
                        param => OpenOrderNotesSummary()
                    );
                }
                return _openOrderNotesSummaryCommand;
            }
        }

        public DelegateCommand OnUpdatedFieldCommand
        {
            get
            {
                if (_onUpdatedFieldCommand == null)
                {
                    // Bound to row field edits. Like the callback given to the production list, it
                    // only acts on locked orders.
                    _onUpdatedFieldCommand = new DelegateCommand(
                        param => UpdateField(param),
                        param => CanUpdateField(param)
                    );
                }
                return _onUpdatedFieldCommand;
            }
        }

        public DelegateCommand CopyReferencesCommand
        {
            get
            {
                if (_copyReferencesCommand == null)
                {
                    _copyReferencesCommand = new DelegateCommand(
                        param => CopyReferences()
                    );
                }
                return _copyReferencesCommand;
            }
        }

        public DelegateCommand AddProductionOrderRowCommand
        {
            get
            {
                if (_addProductionOrderRowCommand == null)
                {
                    _addProductionOrderRowCommand = new DelegateCommand(
                        param => AddProductionOrderRow(param),
                        param => CanAddProductionOrderRow(param)
                    );
                }
                return _addProductionOrderRowCommand;
            }
        }

        public DelegateCommand DeleteProductionOrderRowCommand
        {
            get
            {
                if (_deleteProductionOrderRowCommand == null)
                {
                    // The parameter is a list with either the job alone, which deletes the whole
                    // job, or the job followed by one production row model, which deletes that
                    // row.
                    _deleteProductionOrderRowCommand = new DelegateCommand(
                        param => DeleteProductionOrderRow(param as List<object>),
                        param => CanDeleteProductionOrderRow(param as List<object>)
                    );
                }
                return _deleteProductionOrderRowCommand;
            }
        }

        public DelegateCommand AddSalesOrderRowCommand
        {
            get
            {
                if (_addSalesOrderRowCommand == null)
                {
                    _addSalesOrderRowCommand = new DelegateCommand(
                        param => AddSalesOrderRow(param),
                        param => CanAddSalesOrderRow(param)
                    );
                }
                return _addSalesOrderRowCommand;
            }
        }

        public DelegateCommand DeleteSalesOrderRowCommand
        {
            get
            {
                if (_deleteSalesOrderRowCommand == null)
                {
                    // A parameter that is not a SalesOrderRowModel arrives as null after the cast.
                    _deleteSalesOrderRowCommand = new DelegateCommand(
                        param => DeleteSalesOrderRow(param as SalesOrderRowModel),
                        param => CanDeleteSalesOrderRow(param as SalesOrderRowModel)
                    );
                }
                return _deleteSalesOrderRowCommand;
            }
        }

        public DelegateCommand UpdateSalesCatalogRowPriceCommand
        {
            get
            {
                if (_updateSalesCatalogRowPrice == null)
                {
                    _updateSalesCatalogRowPrice = new DelegateCommand(
                        param => UpdateSalesCatalogRowPrice(),
                        param => CanUpdateSalesCatalogRowPrice()
                    );
                }
                return _updateSalesCatalogRowPrice;
            }
        }

        public DelegateCommand OpenDetailsCommand
        {
            get
            {
                if (_openDetailsCommand == null)
                {
                    // Enabled only with a customer and at least one sales row that has a product.
                    // It is re-evaluated on each validation tick.
                    _openDetailsCommand = new DelegateCommand(
                        async param => OpenDetails(),
                        param => CanOpenDetails()
                    );
                }
                return _openDetailsCommand;
            }
        }
        #endregion

        #region Bindings
        /// <summary>
        /// The new series is stored and announced before the compatibility check. An incompatible
        /// series is therefore kept and only produces an error notification; the save is not
        /// blocked here.
        /// </summary>
        public int? SeriesId
        {
            get
            {
                return Model.SeriesId;
            }
            set
            {
                Model.SeriesId = value;
                NotifyPropertyChanged("SeriesId");
                if (Model.SeriesId != null)
                {
                    if (!SeriesHelpers.IsSeriesCompatible(DbContext, Model.SeriesId.Value, CustomerId))
                    {
                        NotificationAlertManager.Send("", ERP.Core.Properties.Resources.Validator_ValidationRules_Custom_Orders_SeriesIsNotValidForThisDocument_Text, NotificationType.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Changing the customer clears the cached risk and may seed a first row from the
        /// customer's default template. It then posts the customer's inherited notes, reprices
        /// every sales row for the new customer and refreshes the dependent bindings.
        /// </summary>
        public int CustomerId
        {
            get
            {
                return Model.CustomerId;
            }
            set
            {
                Model.CustomerId = value;
                _customerPendingOrderRisk = null;

                var salesOrderRowsCount = Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Count();
                var productionOrderRowsCount = Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Count();

                // Template rows are seeded only while the order has no live rows, so switching
                // customers on a filled order never adds rows.
                if (salesOrderRowsCount == 0 && productionOrderRowsCount == 0)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reads the customer without tracking in a separate context. First throws
                        // if the id does not exist.
                        var currentCustomer = dbContext.Customers.AsNoTracking().Where(x => x.Id == value).First();
                        if (currentCustomer.DefaultOrderTemplateId == OrderModel.ProductionTemplateId)
                        {
                            AddProductionOrderRow("Job");
                        }
                        else if (currentCustomer.DefaultOrderTemplateId == OrderModel.SalesTemplateId)
                        {
                            AddSalesOrderRow(null);
                        }
                        else if (currentCustomer.DefaultOrderTemplateId == OrderModel.LockedTemplateId)
                        {
                            // Setting IsLocked first runs CloneOnSalesOrderRows on the still empty
                            // lists. The production job is then added with the lock already on, so
                            // AddProductionOrderRow creates the paired sales row as well.
                            IsLocked = true;
                            AddProductionOrderRow("Job");
                        }
                    }
                }

                NotificationAlertManager.SendMany(Model.GetInheritedNotes().Select(x => x.Id).ToList(), Model.EntityName, NotificationPopupTypes.Customer.ToString(), NotificationPopupAreas.WindowArea.ToString());

                // Prices depend on the customer, so every sales row recalculates after the change.
                foreach (var item in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels)
                {
                    item.SetPrice();
                }

                NotifyPropertyChanged("CustomerId");
                NotifyPropertyChanged("CanAddRows");
                // Raised because pricing and the invoice binding depend on the ordering customer,
                // even though the invoice customer value itself has not changed.
                NotifyPropertyChanged("InvoiceCustomerId");
                OpenOrderExpensesCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Stores the invoice customer and reprices each sales row, since the price calculation
        /// reads it too.
        /// </summary>
        public int? InvoiceCustomerId
        {
            get
            {
                return Model.Entity.InvoiceCustomerId;
            }
            set
            {
                Model.Entity.InvoiceCustomerId = value;

                foreach (var item in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels)
                {
                    item.SetPrice();
                }

                NotifyPropertyChanged("InvoiceCustomerId");
            }
        }

        /// <summary>
        /// Turning the lock off only clears the flag: rows are kept and no change notification is
        /// raised. Turning it on rebuilds the sales rows from the production rows, asking first if
        /// live sales rows would be lost.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return Model.Entity.IsLocked;
            }
            set
            {
                Model.Entity.IsLocked = value;
                if (Model.Entity.IsLocked)
                {
                    var salesOrderRowsCount = Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Count();
                    if (salesOrderRowsCount > 0)
                    {
                        var metroDialogSettings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                        };

                        // The dialog runs through the window's dispatcher. The setter returns
                        // before the answer, and the outcome is applied later inside the callback.
                        Window.Dispatcher.Invoke(async () =>
                        {
                            MessageDialogResult messageDialogResult = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Default.Messages.Warning.Label"), App.Resources.GetByKey("Dialogs.CaseOrderAdd.LockMessage.Text"), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                            if (messageDialogResult == MessageDialogResult.Affirmative)
                            {
                                // On confirmation the existing sales rows are replaced by copies
                                // built from the production rows.
                                CloneOnSalesOrderRows();
                            }
                            else
                            {
                                // On refusal the entity flag is reset and the binding is
                                // refreshed, so the checkbox shows unlocked again.
                                Model.Entity.IsLocked = false;
                                NotifyPropertyChanged("IsLocked");
                            }
                        });
                    }
                    else
                    {
                        // With no live sales rows there is nothing to lose, so the clone runs
                        // without asking.
                        CloneOnSalesOrderRows();
                        NotifyPropertyChanged("IsLocked");
                    }
                }
            }
        }

        public bool CanAddRows
        {
            get
            {
                // Rows can be added only after a customer is chosen. CustomerId 0 means none.
                return CustomerId != 0;
            }
        }

        public bool CanEditCustomer
        {
            get
            {
                // The customer becomes read-only as soon as any live production or sales row
                // exists, because rows are priced and seeded for that customer.
                return !Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Any() && !Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Any();
            }
        }

        public DateTime OrderDate
        {
            get
            {
                return Model.Entity.Date;
            }
            set
            {
                Model.Entity.Date = value;
                NotifyPropertyChanged("OrderDate");
            }
        }

        /// <summary>
        /// Loads the customer through a short-lived context whenever the order's CustomerId differs
        /// from the cached one. With CustomerId 0 it returns whatever was cached before, which may
        /// be null.
        /// </summary>
        private Customer Customer
        {
            get
            {
                if (Model.Entity.CustomerId != 0)
                {
                    if (_cachedCustomer == null || _cachedCustomer.Id != Model.Entity.CustomerId)
                    {
                        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            _cachedCustomer = dbContext.Customers.Where(x => x.Id == Model.Entity.CustomerId).First();
                        }
                    }
                }
                return _cachedCustomer;
            }
        }

        /// <summary>
        /// Outside shipping-date-master mode the field is always enabled. In that mode a customer
        /// whose lead time is blocking disables it. Otherwise it is enabled for locked orders, or
        /// for unlocked orders that have at least one sales row.
        /// </summary>
        public bool IsProductionDateSecureFieldEnabled
        {
            get
            {
                if (OrderLeadTimeHelper.IsShippingDateMaster)
                {
                    var isLeadTimeBlocking = false;
                    if (!new int?(Model.Entity.CustomerId).IsNullOrZero())
                    {
                        isLeadTimeBlocking = Customer.IsLeadTimeBlocking;
                    }

                    if (isLeadTimeBlocking)
                    {
                        return false;
                    }
                    else
                    {
                        return Model.Entity.IsLocked || (!Model.Entity.IsLocked && SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Any());
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// The window actions get this view model as their data context. The order type defaults to
        /// the folding carton type when typeId is 0, and the current user becomes the order's user
        /// (0 with no session).
        /// </summary>
        public CasesOrderAddViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, OrderModel entityModel, int typeId = 0, ErpDatabaseContainer dbContext = null) : base(editableListViewModel, entityModel, dbContext)
        {
            WindowActions = new CasesOrderWindowActions
            {
                DataContext = this
            };

            Model.Entity.TypeId = typeId == 0 ? OrderModel.FoldingCartonBoxesOrderId : typeId;

            Model.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;

            // With series enabled and no series set, the default comes from the logged-in
            // employee's deposit whose database connection string matches the current one, and
            // then from that deposit's series.
            if (SeriesHelpers.HasSeries && Model.Entity.SeriesId.IsNullOrZero())
            {
                var authEntity = SessionHandler.GetAuthenticationEntity();
                var currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;
                using (var authEntityModel = new AuthenticationEntityModel(authEntity))
                {
                    var employeeDeposits = (authEntityModel.PersonalInformationsEntity as Employee).EmployeeDeposits;
                    // Deposits are matched by rebuilding each one's connection string and
                    // comparing it with the selected one. If none matches, the id is 0 and the
                    // series is left empty.
                    var defaultDepositId = employeeDeposits.Where(x => DatabaseContextManager.BuildConnectionString(x.Database) == currentDb).Select(y => y.TableRecordId).FirstOrDefault();
                    if (!new int?(defaultDepositId).IsNullOrZero())
                    {
                        Model.SeriesId = DbContext.Deposits.Where(x => x.Id == defaultDepositId).Select(x => x.SeriesId).FirstOrDefault();
                    }
                }
            }

            // For an order that already has a customer, the customer notes and the BOM and product
            // notes of each production row with a product are posted from a background task, so
            // building the window does not wait on them.
            if (!new int?(Model.Entity.CustomerId).IsNullOrZero())
            {
                Task.Run(() =>
                {
                    Task.Delay(1000);
                    NotificationAlertManager.SendMany(Model.GetInheritedNotes().Select(x => x.Id).ToList(), Model.EntityName, NotificationPopupTypes.Customer.ToString(), NotificationPopupAreas.WindowArea.ToString());

                    foreach (var productionOrderRowModel in Model.ProductionOrderRowModels)
                    {
                        if (!new int?(productionOrderRowModel.Entity.ProductId).IsNullOrZero())
                        {
                            NotificationAlertManager.SendMany(productionOrderRowModel.GetInheritedNotes().Select(x => x.Id).ToList(), nameof(ProductionOrderRow), NotificationPopupTypes.Bom.ToString(), NotificationPopupAreas.WindowArea.ToString());
                            NotificationAlertManager.SendMany(productionOrderRowModel.GetInheritedNotes().Select(x => x.Id).ToList(), nameof(ProductionOrderRow), NotificationPopupTypes.Product.ToString(), NotificationPopupAreas.WindowArea.ToString());
                        }
                    }
                });
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Combines the order's own additional-field check with the checks for every production and
        /// sales row, and appends each row's failures to the order's error list. Because of the
        /// &amp;&amp; short-circuit, rows after the first failing row of the same kind are not
        /// validated and add no errors.
        /// </summary>
        public override bool AdditionalFieldsValidation()
        {
            var orderAdditionalFields = base.AdditionalFieldsValidation();
            var productionOrderRowsAdditionalFields = true;
            var salesOrderRowsAdditionalFields = true;

            foreach (var productionOrderRowCollectionItemViewModel in ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs.SelectMany(x => x.ProductionOrderRowCollectionItemViewModels))
            {
                // A row's fields are the saved, not deleted rows with its RecordId plus the added
                // rows still in the context's Local cache that point to this entity, so unsaved
                // fields are checked too.
                productionOrderRowsAdditionalFields = productionOrderRowsAdditionalFields && productionOrderRowCollectionItemViewModel.Model.ValidateAdditionalFields(DbContext.AdditionalFields.Where(x => x.RecordId == productionOrderRowCollectionItemViewModel.Model.Entity.Id && !x.IsDeleted).ToList().Concat(DbContext.AdditionalFields.Local.ToList().Where(x => x.EntityObject == productionOrderRowCollectionItemViewModel.Model.Entity)).ToList().Select(x => new AdditionalFieldModel(x)));
                // A new collection is assigned each time, made of the previous errors followed by
                // this row's errors. A null on either side counts as empty.
                Model.AdditionalFieldsErrors = new System.Collections.ObjectModel.ObservableCollection<FluentValidation.Results.ValidationFailure>((Model.AdditionalFieldsErrors as IEnumerable<FluentValidation.Results.ValidationFailure> ?? Enumerable.Empty<FluentValidation.Results.ValidationFailure>())
                    .Concat(productionOrderRowCollectionItemViewModel.Model.AdditionalFieldsErrors as IEnumerable<FluentValidation.Results.ValidationFailure> ?? Enumerable.Empty<FluentValidation.Results.ValidationFailure>()));
            }

            foreach (var salesOrderRowCollectionItemViewModel in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels)
            {
                salesOrderRowsAdditionalFields = salesOrderRowsAdditionalFields && salesOrderRowCollectionItemViewModel.Model.ValidateAdditionalFields(DbContext.AdditionalFields.Where(x => x.RecordId == salesOrderRowCollectionItemViewModel.Model.Entity.Id && !x.IsDeleted).ToList().Concat(DbContext.AdditionalFields.Local.ToList().Where(x => x.EntityObject == salesOrderRowCollectionItemViewModel.Model.Entity)).ToList().Select(x => new AdditionalFieldModel(x)));
                Model.AdditionalFieldsErrors = new System.Collections.ObjectModel.ObservableCollection<FluentValidation.Results.ValidationFailure>((Model.AdditionalFieldsErrors as IEnumerable<FluentValidation.Results.ValidationFailure> ?? Enumerable.Empty<FluentValidation.Results.ValidationFailure>())
                    .Concat(salesOrderRowCollectionItemViewModel.Model.AdditionalFieldsErrors as IEnumerable<FluentValidation.Results.ValidationFailure> ?? Enumerable.Empty<FluentValidation.Results.ValidationFailure>()));
            }

            return orderAdditionalFields && productionOrderRowsAdditionalFields && salesOrderRowsAdditionalFields;
        }

        /// <summary>
        /// After the window loads, any invalid-material text from the model is shown in a
        /// one-button warning. A failure while showing the dialog is swallowed so the base load
        /// steps still run.
        /// </summary>
        public override async void OnAfterWindowLoaded()
        {
            var boms = await Model.ShowInvalidMaterialsWarningAsync();

            if (!string.IsNullOrEmpty(boms))
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Properties.Resources.Default_Tooltips_Ok_Text
                };
                try
                {
                    var messageDialogResult = await DialogManager.ShowMessageAsync(Window, Properties.Resources.Default_Messages_Warning_Label, boms, MessageDialogStyle.Affirmative, metroDialogSettings);
                }
                catch (Exception)
                {
                }
            }

            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// If price validation is enabled in the settings it decides alone, and lead-time checks
        /// are skipped. Otherwise lead-time errors are rebuilt in shipping-date-master mode, and
        /// any other setup passes.
        /// </summary>
        public override bool CustomValidation()
        {
            if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldValidatePrices"))
            {
                return _validatePrices();
            }
            else if (OrderLeadTimeHelper.IsShippingDateMaster)
            {
                NotifyPropertyChanged(nameof(IsProductionDateSecureFieldEnabled));
                var errors = false;
                var shouldPreventSave = false;
                foreach (var productionOrderRowCollectionItemViewModel in ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs.SelectMany(x => x.ProductionOrderRowCollectionItemViewModels))
                {
                    // Production and sales rows are paired by RowNumber. In an unlocked order
                    // there may be no pair, and null is passed as the sales row.
                    var salesModelId = SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.RowNumber == productionOrderRowCollectionItemViewModel.Model.Entity.RowNumber).FirstOrDefault();

                    productionOrderRowCollectionItemViewModel.ShippingDateMasterErrors = OrderLeadTimeHelper.CheckAndGetErrors(DbContext, Model.Entity, productionOrderRowCollectionItemViewModel.Model.Entity,
                        salesModelId?.Model.Entity);

                    // In a locked order the paired sales row shows the same lead-time errors as
                    // its production row.
                    if (Model.Entity.IsLocked)
                    {
                        salesModelId.ShippingDateMasterErrors = productionOrderRowCollectionItemViewModel.ShippingDateMasterErrors;
                    }

                    errors = errors || productionOrderRowCollectionItemViewModel.ShippingDateMasterErrors.HasErrors;
                    shouldPreventSave = shouldPreventSave || productionOrderRowCollectionItemViewModel.ShippingDateMasterErrors.ShouldPreventSave;
                }

                // Unlocked sales rows are checked on their own with no production row, because
                // they are not paired.
                if (!Model.Entity.IsLocked)
                {
                    foreach (var item in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels)
                    {
                        item.ShippingDateMasterErrors = OrderLeadTimeHelper.CheckAndGetErrors(DbContext, Model.Entity, null, item.Model.Entity);
                        errors = errors || item.ShippingDateMasterErrors.HasErrors;
                        shouldPreventSave = shouldPreventSave || item.ShippingDateMasterErrors.ShouldPreventSave;
                    }
                }

                // Fails only when some row has errors and some row also asks to prevent saving.
                // For example, errors with ShouldPreventSave false give true, and the order can
                // still be saved.
                return !shouldPreventSave || !errors;
            }

            return true;
        }

        /// <summary>
        /// Validate sales order prices with price proposal algorithms and set validation errors on FE
        /// </summary>
        private bool _validatePrices()
        {
            // Uses its own context for the lookups. Results are written onto the sales row view
            // models as errors, suggested price and a colour flag.
            using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var salesOrderRowCollectionItemViewModels = SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.ToList();
                foreach (var salesOrderRow in Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).ToList())
                {
                    // Finds the view model that wraps this entity by reference. First throws if a
                    // live row has no view model.
                    var salesOrderRowCollectionItemViewModel = salesOrderRowCollectionItemViewModels.Where(x => x.Model.Entity == salesOrderRow).First();
                    var item = salesOrderRowCollectionItemViewModel.Model;

                    // Rows whose product has no BOM are skipped and keep whatever errors and flag
                    // they already had.
                    var bomId = dbContext.Boms.Where(x => x.ProductId == item.Entity.ProductId).Select(x => x.Id).FirstOrDefault();
                    if (!new int?(bomId).IsNullOrZero())
                    {
                        ProductionOrderRow productionOrderRow = null;
                        var isPurchaseFinishedGood = false;
                        // Only a locked order has a paired production row, which decides whether
                        // the row is a purchased finished good. Unlocked orders always pass false.
                        if (Model.Entity.IsLocked)
                        {
                            productionOrderRow = Model.Entity.ProductionOrderRows.Where(x => x.RowNumber == item.Entity.RowNumber).First();
                            isPurchaseFinishedGood = productionOrderRow.ProductionOrderRowRoutingsModeId == ProductionOrderRowRoutingModel.PurchaseFinishedGoodId;
                        }

                        // Delivery goes through the nearest tray-assembly supplier with a distance
                        // record for this customer, ordered by DistanceKm. When there is none,
                        // FirstOrDefault gives 0, which becomes null.
                        int? deliveryId = dbContext.Distances.Where(x => x.CustomerId == Model.Entity.CustomerId && x.Supplier.IsTrayAssembly && !x.IsDeleted).OrderBy(x => x.DistanceKm).Select(x => x.SupplierId).FirstOrDefault();
                        if ((ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(deliveryId)))
                        {
                            deliveryId = null;
                        }

                        // Estimates the price for the row's BOM on the order date and quantity,
                        // using the first live delivery's destination. It returns the estimate and
                        // sets the suggested price and per-detail results.
                        var estimateModel = item.ValidatePrice(bomId, Model.Entity.Date, item.Entity.Quantity, Model.Entity.CustomerId, item.Entity.Deliveries.Where(x => !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault(), isPurchaseFinishedGood, deliveryId ?? null, out var suggestedPrice, out var estimateDetailModels);

                        // In this installation-specific branch the per-m² price of one estimate
                        // detail is compared with a red and green margin band, instead of taking
                        // the estimate's own errors.
                        if (CustomizedCode.IsMilalor())
                        {
                            EstimateDetailModel toCheckEsitmateDetailModel;
                            // The band is read once from additional fields of the estimate
                            // structure behind the first estimate detail. A missing or unparsable
                            // value leaves 0, and a structure id of 0 makes the lookup run again
                            // on the next row.
                            if (ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(_toCheckEstimateStructureId))
                            {
                                var structureDetailId = estimateModel.Entity.EstimateDetails.First().EstimateStructureDetailId;
                                var structureId = dbContext.EstimateStructureDetails.Where(x => x.Id == structureDetailId).Select(x => x.EstimateStructureId).First();
                                var estimateStructureAdditionalFields = dbContext.AdditionalFields.AsNoTracking().Include(x => x.AdditionalFieldDefinition).Where(x => x.AdditionalFieldDefinition.Table.Name == "EstimateStructures" && !x.IsDeleted && x.RecordId == structureId).ToList();

                                if (estimateStructureAdditionalFields.Any())
                                {
                                    var estimateStructureId = estimateStructureAdditionalFields.Where(x => x.AdditionalFieldDefinition.Name == "EstimateStructureId").FirstOrDefault();
                                    var redValue = estimateStructureAdditionalFields.Where(x => x.AdditionalFieldDefinition.Name == "RedValue").FirstOrDefault();
                                    var greenValue = estimateStructureAdditionalFields.Where(x => x.AdditionalFieldDefinition.Name == "GreenValue").FirstOrDefault();

                                    int.TryParse(estimateStructureId?.Value, out _toCheckEstimateStructureId);
                                    decimal.TryParse(redValue?.Value, out _toCheckEstimateRedMargin);
                                    decimal.TryParse(greenValue?.Value, out _toCheckEstimateGreenMargin);

                                }
                            }

                            // When no detail belongs to the configured structure detail, the row
                            // gets no flag or message from this branch.
                            toCheckEsitmateDetailModel = estimateDetailModels.Where(x => x.Entity.EstimateStructureDetailId == _toCheckEstimateStructureId).FirstOrDefault();


                            if (toCheckEsitmateDetailModel != null)
                            {
                                // Yellow is the default. The green test runs first and the red
                                // test second, so red wins if both hold. For example, with red
                                // 0.50 and green 0.80, a price of 0.65 gives yellow, 0.90 gives
                                // green and 0.40 gives red.
                                var toCheckErrors = new FluentValidation.Results.ValidationFailure("Id", $"{_toCheckEstimateRedMargin:N4} € / m² < {toCheckEsitmateDetailModel.PricePerM2Unit:N4} € / m² < {_toCheckEstimateGreenMargin:N4} € / m²");
                                salesOrderRowCollectionItemViewModel.EstimateCheckType = EstimateCheckType.Yellow;
                                if (toCheckEsitmateDetailModel.PricePerM2Unit > _toCheckEstimateGreenMargin)
                                {
                                    salesOrderRowCollectionItemViewModel.EstimateCheckType = EstimateCheckType.Green;
                                    toCheckErrors = new FluentValidation.Results.ValidationFailure("Id", $"{toCheckEsitmateDetailModel.PricePerM2Unit:N4} € / m² > {_toCheckEstimateGreenMargin:N4} € / m²");
                                }
                                if (toCheckEsitmateDetailModel.PricePerM2Unit < _toCheckEstimateRedMargin)
                                {
                                    salesOrderRowCollectionItemViewModel.EstimateCheckType = EstimateCheckType.Red;
                                    toCheckErrors = new FluentValidation.Results.ValidationFailure("Id", $"{toCheckEsitmateDetailModel.PricePerM2Unit:N4} € / m² < {_toCheckEstimateRedMargin:N4} € / m²");
                                }
                                salesOrderRowCollectionItemViewModel.Errors = new List<FluentValidation.Results.ValidationFailure>() { toCheckErrors };
                            }
                        }
                        else
                        {
                            // Outside that branch the row takes the suggested price and the
                            // estimate's errors, and is flagged red if it then has errors,
                            // otherwise green.
                            salesOrderRowCollectionItemViewModel.SuggestedPrice = suggestedPrice;
                            salesOrderRowCollectionItemViewModel.Errors = new List<FluentValidation.Results.ValidationFailure>(estimateModel.Errors as IEnumerable<FluentValidation.Results.ValidationFailure> ?? Enumerable.Empty<FluentValidation.Results.ValidationFailure>());
                            salesOrderRowCollectionItemViewModel.EstimateCheckType = salesOrderRowCollectionItemViewModel.HasErrors ? EstimateCheckType.Red : EstimateCheckType.Green;
                        }
                        // The estimate model is disposed at the end of each row.
                        estimateModel.Dispose();
                    }
                }

                // In that branch the colours are informational only and the check always passes.
                if (CustomizedCode.IsMilalor())
                {
                    return true;
                }

                // Otherwise validation fails if any sales row view model has a non-empty error
                // list, including errors left from earlier runs on rows skipped above.
                return !SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Any(x => x.Errors != null && x.Errors.Any());
            }
        }

        public override async Task CancelAsync()
        {
        }

        /// <summary>
        /// Outside shipping-date-master mode, or with no customer, only the base rules apply.
        /// </summary>
        public override bool CanSave()
        {
            if (!OrderLeadTimeHelper.IsShippingDateMaster || new int?(Model.Entity.CustomerId).IsNullOrZero())
            {
                return base.CanSave();
            }
            // For a customer whose lead time is blocking, any production or sales row flagged with
            // a lead-time warning disables saving even when the base rules pass.
            if (Model.Customer.IsLeadTimeBlocking && base.CanSave())
            {
                if (SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Any(x => x.Model.HasLeadTimeWarningError.HasValue && x.Model.HasLeadTimeWarningError.Value) || ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs.Any(x => x.ProductionOrderRowCollectionItemViewModels.Any(y => y.Model.HasLeadTimeWarningError.HasValue && y.Model.HasLeadTimeWarningError.Value)))
                {
                    return false;
                }
            }
            return base.CanSave();
        }

        /// <summary>
        /// Closing handler for windows opened for orders whose split save failed. A window for an
        /// order that is not new closes normally. For a new one, the close is cancelled and the
        /// user is asked to confirm.
        /// </summary>
        private async void OnCasesOrderAddWindowClosing(object sender, CancelEventArgs e)
        {
            var window = sender as AddWindow;
            var casesOrderAddViewModel = window.DataContext as CasesOrderAddViewModel;

            if (!casesOrderAddViewModel.Model.Entity.IsNew)
                return;

            // The cancel has to be set before the await, because the closing event has finished by
            // the time the dialog answers.
            e.Cancel = true;
            bool proceed = await DialogsManager.PromptYesNoDialog(window, Properties.Resources.Dialogs_CasesOrderAdd_OrderNotSaved_Text, Properties.Resources.Entities_ProductTransactionRows_Continue_Label, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative);
            if (proceed)
            {
                // The handler is detached before closing again, so the second Close does not
                // prompt again.
                window.Closing -= OnCasesOrderAddWindowClosing;
                window.Close();
            }
        }

        /// <summary>
        /// Save flow: optional prompts, estimate generation, a background SaveMany that may split
        /// the order, and post-save integrations. It returns false when the user aborts a prompt or
        /// no order was saved. When some split orders fail, it reopens those orders and returns
        /// true.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var overrideRequirements = true;

            // For an existing order with edited requirements, the user chooses whether the save
            // overwrites them. Answering No keeps them.
            if (!Model.Entity.IsNew)
            {
                if (OrderModel.HasEditedRequirements(Model.Entity.Id))
                {
                    var metroDialogSettings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };

                    var overrideRequirementsResult = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Requirements.RequirementEdit.OverwriteRequirements.Label"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                    if (overrideRequirementsResult == MessageDialogResult.Negative)
                    {
                        overrideRequirements = false;
                    }
                }
            }
            else if (CustomizedCode.IsQuameren())
            {
                // Installation-specific duplicate check for new orders. It looks for this
                // customer's orders from the last 7 days that contain the same product with the
                // same quantity.
                var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                using (dbContext)
                {
                    // dbOrders is a query, so each Any and Where below runs again against the
                    // database.
                    var dbOrders = dbContext.Orders.Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Product)).Include(nameof(Order.ProductionOrderRows) + "." + nameof(ProductionOrderRow.Product)).Where(o => o.CustomerId == Model.Entity.CustomerId && o.IsDeleted == false && o.Date >= System.Data.Entity.DbFunctions.AddDays(DateTime.Today, -7));
                    if (dbOrders.Any())
                    {
                        var existingProducts = new Dictionary<Tuple<string, string>, List<Order>>();
                        foreach (var item in Model.SalesOrderRowModels)
                        {
                            // Only live sales rows of existing orders are compared with this
                            // order's sales rows.
                            var existingOrders = dbOrders.Where(o => o.SalesOrderRows.Any(s => s.ProductId == item.Entity.ProductId && s.Quantity == item.Entity.Quantity && s.IsDeleted == false));
                            if (existingOrders.Any())
                            {
                                foreach (var o in existingOrders)
                                {
                                    var existingOrdersKey = new Tuple<string, string>(item.Product.Code, item.Product.Description1);
                                    if (!existingProducts.ContainsKey(existingOrdersKey))
                                    {
                                        existingProducts.Add(existingOrdersKey, new List<Order>());
                                    }
                                    existingProducts[existingOrdersKey].Add(o);
                                }
                            }
                        }
                        // Production rows are compared only when this order is unlocked, and only
                        // against unlocked existing orders.
                        if (Model.IsLocked == false)
                        {
                            foreach (var item in Model.ProductionOrderRowModels)
                            {
                                var existingOrders = dbOrders.Where(o => o.IsLocked == false && o.ProductionOrderRows.Any(s => s.ProductId == item.Entity.ProductId && s.Quantity == item.Entity.Quantity));
                                if (existingOrders.Any())
                                {
                                    foreach (var o in existingOrders)
                                    {
                                        var existingOrdersKey = new Tuple<string, string>(item.Product.Code, item.Product.Description1);
                                        if (!existingProducts.ContainsKey(existingOrdersKey))
                                        {
                                            existingProducts.Add(existingOrdersKey, new List<Order>());
                                        }
                                        existingProducts[existingOrdersKey].Add(o);
                                    }
                                }
                            }
                        }
                        if (existingProducts.Count > 0)
                        {
                            var metroDialogSettings = new MetroDialogSettings()
                            {
                                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                            };
                            // The message lists, for each code and description pair, the matching
                            // orders as document number and date. For example, a product "P1 -
                            // Box" gets one tab-indented line per order found.
                            var msg = Properties.Resources.CasesOrder_Warnings_ProductsFoundInRecentOrders_text + System.Environment.NewLine;
                            foreach (var kvp in existingProducts)
                            {
                                msg += kvp.Key.Item1 + " - ";
                                msg += kvp.Key.Item2 + ":" + System.Environment.NewLine;
                                foreach (var o in kvp.Value)
                                {
                                    msg += "\t";
                                    msg += o.DocumentNumber + "-";
                                    msg += o.Date.ToShortDateString();
                                    msg += System.Environment.NewLine;
                                }
                            }
                            var result = await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Default.Messages.Warning.Label"), msg, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                            // Anything but Yes cancels the save before anything is written.
                            if (result != MessageDialogResult.Affirmative)
                            {
                                return false;
                            }
                        }
                    }
                    dbContext = null;
                }
            }

            await GenerateEstimates(Window, Model);

            // When the jobs are to be split and the rows carry more than one distinct JobNumber,
            // the window is marked to close after the save.
            var splitCount = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldOrderSplitJobs");
            if (splitCount)
            {
                if (Model.Entity.ProductionOrderRows.GroupBy(x => x.JobNumber).Count() > 1)
                    shouldCloseWindow = true;
            }

            // A progress dialog covers the save. SaveMany runs on a worker thread, and its
            // callback empties both row collections.
            ProgressDialogController estimatesLoader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false, null);
            estimatesLoader.SetIndeterminate();

            savedSplittedOrders = await Task.Run(() => Model.SaveMany(DbContext, overrideRequirements, () =>
            {
                ProductionOrderRowsInnerEditableListViewModel.ClearCollection();
                SalesOrderRowsInnerEditableListViewModel.ClearCollection();
            }));

            await estimatesLoader.CloseAsync();

            // When some split orders fail, each failed order opens in its own maximized window
            // with the unsaved-order prompt on close. The current window closes, and true is
            // returned without the remaining post-save steps.
            if (savedSplittedOrders.SavedOrders != null || savedSplittedOrders.SavingErrorOrders != null)
            {
                if (savedSplittedOrders.SavingErrorOrders != null && savedSplittedOrders.SavingErrorOrders.Any())
                {
                    NotificationAlertManager.Send("", string.Format(ERP.Core.Properties.Resources.CasesOrderAdd_SplitOrderErrors_OrdersWithSavingErrors_Text, savedSplittedOrders.SavingErrorOrders.Count) ?? "", NotificationType.Error);

                    foreach (var item in savedSplittedOrders.SavingErrorOrders)
                    {
                        var casesOrderAddView = new AddWindow(new CasesOrderAdd(null, new OrderModel(item)));
                        casesOrderAddView.WindowState = WindowState.Maximized;
                        casesOrderAddView.SizeToContent = SizeToContent.Manual;
                        WindowsManager.OpenWindow(casesOrderAddView, "Orders.OrderAdd.Title.Label", OnCasesOrderAddWindowClosing);
                    }
                    Window.Close();
                    return true;
                }
            }

            NotifyPropertyChanged(nameof(HasMultiCounters));

            // For each saved unlocked order that has only live sales rows, sales rows in the
            // looked-up measure unit whose material is of the colour product type are collected
            // and written to the external table.
            if (InkMakerManager.IsActive())
            {
                var splitOrders = savedSplittedOrders;
                if ((splitOrders.SavedOrders != null || splitOrders.SavingErrorOrders != null) &&
                    (savedSplittedOrders.SavedOrders != null && savedSplittedOrders.SavedOrders.Any()))
                {
                    foreach (var item in savedSplittedOrders.SavedOrders)
                    {
                        if (!item.IsLocked &&
                            !item.ProductionOrderRows.Any(x => !x.IsDeleted) &&
                            item.SalesOrderRows.Any(x => !x.IsDeleted))
                        {
                            var modifiedSalesRows = new List<SalesOrderRow>();

                            foreach (var salesOrderRow in item.SalesOrderRows.Where(x => !x.IsDeleted))
                            {
                                //Verifica se la riga del prodotto dell'ordine di vendita è un foglio
                                var sheetMeasureUnitId = await DbContext.MeasureUnits.Where(x => x.Type == 7).Select(x => x.Id).FirstOrDefaultAsync();
                                var productTypeId = await DbContext.Products.Where(x => x.Id == salesOrderRow.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefaultAsync();
                                if (salesOrderRow.MeasureUnitId == sheetMeasureUnitId && productTypeId == ERP.Domain.ComboBoxItems.ProductGroupProductTypes.Color)
                                {
                                    modifiedSalesRows.Add(salesOrderRow);
                                }
                            }
                            if (modifiedSalesRows.Any())
                            {
                                try
                                {
                                    // Write failures are shown as a notification and do not stop
                                    // the save.
                                    await InkMakerManager.Write_IN_Table(global::DynaConnect.InkMaker.RecordTypes.SalesOrderRow, modifiedSalesRows);
                                }
                                catch (Exception exx)
                                {
                                    NotificationAlertManager.Send("ERROR IN InkMakerManager(150)", exx.Message, NotificationType.Error);
                                }
                            }
                        }
                    }
                }
            }

            // Runs for the rows that carry an advance-invoice transaction row id. Each one gets
            // its own delivery and is saved through the shared context.
            await SetPrototypeAdvanceInvoice(SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.ToList(), DbContext);

            global::DynaConnect.DynaConnectivityHelper.Request(DbContext, SessionHandler.CurrentSession?.UserId ?? 1, "ZENRORIX#OrderExchange", Model.Entity.Id);

            var splitOrders2 = savedSplittedOrders;
            // Success means at least one saved order list exists and its last entry is not null.
            // Anything else shows the save-error snackbar and returns false.
            if ((splitOrders2.SavedOrders != null || splitOrders2.SavingErrorOrders != null) && (savedSplittedOrders.SavedOrders != null && savedSplittedOrders.SavedOrders.LastOrDefault() != null))
            {
                // Export and clear-requirement states depend on the saved order, so the commands
                // and the job flags are refreshed.
                foreach (var fix in ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs)
                {
                    foreach (var item in fix.ProductionOrderRowCollectionItemViewModels)
                    {
                        item.ExportOrderStatusCommand.RaiseCanExecuteChanged();
                    }
                    fix.NotifyPropertyChanged(nameof(ProductionOrderJob.CanClearRequirements));
                }

                ExportCommand.RaiseCanExecuteChanged();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(Properties.Resources.Default_Messages_Save_Label);
                });

                // When linked production orders are reported, the user can have them managed. Each
                // resulting order then opens in its own window, 200 ms apart.
                var ids = await Model.CheckLinkedProductionOrders(DbContext);
                var doc = ids;

                if (!string.IsNullOrEmpty(doc))
                {
                    var metroDialogSettings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };

                    var result = await DialogManager.ShowMessageAsync(Window, Properties.Resources.Entities_Bom_Properties_Addons_Label, doc, MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                    if (result == MessageDialogResult.Affirmative)
                    {
                        var models = await Model.ManageLinkedProductionOrders(DbContext);

                        foreach (var item in models)
                        {
                            await Task.Delay(200);

                            var msg = new CasesOrderAdd(SourceEditableListViewModel as OrdersEditableListViewModel, item);
                            var casesOrderAddView = new AddWindow(msg);
                            casesOrderAddView.WindowState = WindowState.Maximized;
                            casesOrderAddView.SizeToContent = SizeToContent.Manual;
                            WindowsManager.OpenWindow(casesOrderAddView, "Orders.OrderAdd.Title.Label");
                        }
                    }
                }

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(Properties.Resources.Default_Messages_SaveError_Snackbar);
                });
                return false;
            }
        }

        /// <summary>
        /// Installation-specific and otherwise a no-op. It collects the live sales rows without an
        /// estimate, and for unlocked orders also the live production rows without one, then asks
        /// the helper to set estimate ids for them.
        /// </summary>
        public static async Task GenerateEstimates(DynaWindow window, OrderModel model)
        {
            if (!CustomizedCode.IsLandebex())
            {
                return;
            }

            ProgressDialogController estimatesLoader = await DialogManager.ShowProgressAsync(window, string.Empty, "Preparo generazione preventivi...", false, null);
            estimatesLoader.SetIndeterminate();

            var toCheckEstimatesList = new List<(int? SupplierId, SalesOrderRow SalesOrderRow, ProductionOrderRow ProductionOrderRow)>();

            foreach (var salesOrderRow in model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
            {
                if (ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(salesOrderRow.EstimateId))
                {
                    ProductionOrderRow productionOrderRow = null;
                    // The supplier is the destination of the row's earliest live delivery, or 0
                    // when there is none.
                    var supplierId = salesOrderRow.Deliveries.Where(x => !x.IsDeleted).OrderBy(x => x.ShippingDate).Select(x => x.DestinationId).FirstOrDefault();

                    if (model.Entity.IsLocked)
                    {
                        // In a locked order each sales row is sent with its production row of the
                        // same RowNumber. First throws if that pair is missing.
                        productionOrderRow = model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted && x.RowNumber == salesOrderRow.RowNumber).First();
                    }

                    toCheckEstimatesList.Add((supplierId, salesOrderRow, productionOrderRow));
                }
            }
            if (!model.Entity.IsLocked)
            {
                foreach (var productionOrderRows in model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber))
                {
                    if (ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(productionOrderRows.EstimateId))
                    {
                        // Unlocked production rows go alone, with no supplier and no sales row.
                        toCheckEstimatesList.Add((null, null, productionOrderRows));
                    }
                }
            }

            if (toCheckEstimatesList.Any())
            {
                await EstimateHubHelper.SetEstimateIds(model.Entity.Date, model.Entity.CustomerId, CostModel.CostAId, model.Entity.SeriesId, toCheckEstimatesList);
            }

            await estimatesLoader.CloseAsync();
        }

        /// <summary>
        /// Handles only the items that have an advance-invoice transaction row id, using each
        /// item's first delivery destination. That delivery must exist and have a destination, or
        /// First and Value throw.
        /// </summary>
        public static async Task SetPrototypeAdvanceInvoice(List<SalesOrderRowCollectionItemViewModel> items, ErpDatabaseContainer dbContext)
        {
            if (items.Any(x => !ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(x.AdvanceInvoiceProductTransactionRowId)))
            {
                foreach (var item in items.Where(x => !ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(x.AdvanceInvoiceProductTransactionRowId)))
                {
                    await SetPrototypeAdvanceInvoice(item.AdvanceInvoiceProductTransactionRowId.Value, item.Model.Entity.Id, item.ProductId, item.DeliveriesInnerEditableListViewModel.ModelsList.First().Entity.DestinationId.Value, dbContext);
                }
            }
        }

        /// <summary>
        /// Moves the transaction row onto the configured advance-invoice product, keeps the real
        /// product as its linked product, and attaches a new one-unit delivery dated on the
        /// transaction's document date and priced at its invoice value per unit.
        /// </summary>
        public static async Task SetPrototypeAdvanceInvoice(int advanceInvoiceProductTransactionRowId, int salesOrderRowId, int productId, int destinationId, ErpDatabaseContainer dbContext)
        {
            ProductTransactionRow productTransactionRow = await dbContext.ProductTransactionRows.Where(x => x.Id == advanceInvoiceProductTransactionRowId).Include(nameof(ProductTransactionRow.ProductTransaction)).FirstAsync();

            var advanceInvoiceProductCode = AppSettings.GetValue<string>("DepositInformations.AdvanceInvoiceAdvancedProcedureProductCode");
            var advanceInvoiceProductGroup = DynaTransactionTypeModel.OnlyInvoiceProductGroup;
            // The product must match the configured code within the invoice-only product group.
            // FirstAsync throws if none exists.
            var advanceInvoiceProductId = await dbContext.Products.Where(x => !x.IsDeleted && x.Code == advanceInvoiceProductCode && x.ProductGroup.Code == advanceInvoiceProductGroup).Select(x => x.Id).FirstAsync();
            productTransactionRow.ProductId = advanceInvoiceProductId;

            productTransactionRow.LinkedProductId = productId;

            var delivery = new Delivery
            {
                SalesOrderRowId = salesOrderRowId,
                ShippingQuantity = 1,
                ShippingDate = productTransactionRow.ProductTransaction.DocumentDate,
                DestinationId = destinationId,
                TransactionTypeId = productTransactionRow.ProductTransaction.TransactionTypeId,
                DeliveryModeId = DeliveryModeModel.GetDefault()
            };

            // The next sequence is the highest among the row's live deliveries plus one. For
            // example, sequences 1 and 3 give 4, and no deliveries give 1.
            delivery.Sequence = await dbContext.Deliveries.Where(x => x.SalesOrderRowId == salesOrderRowId && x.IsDeleted == false).Select(x => x.Sequence).DefaultIfEmpty(0).MaxAsync() + 1;
            delivery.Price = productTransactionRow.InvoiceValuePerUnit;
            delivery.OriginalDate = productTransactionRow.ProductTransaction.DocumentDate;
            var deliveryModel = delivery;

            productTransactionRow.Delivery = deliveryModel;

            dbContext.Deliveries.Add(deliveryModel);

            // Saves every pending change tracked by the given context, not only this delivery.
            await dbContext.SaveChangesAsync();
        }

        /// <summary>
        /// A value set in CustomCanUserSaveAndNew overrides the default of allowing save-and-new.
        /// </summary>
        public override bool CanUserSaveAndNew => CustomCanUserSaveAndNew ?? true;

        /// <summary>
        /// Builds an empty order screen. It reuses the current window while it is active, otherwise
        /// it opens a new maximized window. It then moves the new view model and content into that
        /// window.
        /// </summary>
        public override void CreateNew()
        {
            var editableListViewModel = SourceEditableListViewModel as OrdersEditableListViewModel;
            var casesOrderAdd = new CasesOrderAdd(editableListViewModel, new OrderModel(new Order()));
            var windowEntityType = Window as AddWindow;
            if (!windowEntityType.IsActive)
            {
                windowEntityType = new AddWindow
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };
                WindowsManager.OpenWindow(windowEntityType, Window.Title);
            }
            // The new view model's Window is repointed so its dialogs open on the window that now
            // hosts it.
            windowEntityType.DataContext = casesOrderAdd.DataContext;
            if (windowEntityType.DataContext != null)
            {
                (windowEntityType.DataContext as ERP.Core.ViewModels.Base.BaseViewModel).Window = windowEntityType;
            }

            windowEntityType.contentControl.Content = casesOrderAdd;

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveNew.Snackbar"));
            });
        }

        /// <summary>
        /// After the base steps, each saved order gets sales catalog handling. If SaveAsync marked
        /// the order as split, the window then closes if it is still active.
        /// </summary>
        public override async void AfterSave()
        {
            base.AfterSave();

            var splitOrders = savedSplittedOrders;

            if (splitOrders.SavedOrders != null || splitOrders.SavingErrorOrders != null)
            {
                if (savedSplittedOrders.SavedOrders != null && savedSplittedOrders.SavedOrders.Any())
                {
                    foreach (var order in savedSplittedOrders.SavedOrders)
                    {
                        var orderModel = new OrderModel(order);
                        _salesOrderRowsSalesCatalogRowManagement(orderModel);
                    }

                    if (shouldCloseWindow)
                    {
                        Window.Dispatcher.Invoke(() =>
                        {
                            if (Window.IsActive)
                            {
                                Window.Close();
                            }
                        });
                    }
                }
            }
        }

        #region Custom Methods
        public bool IsManageSheetCatalogFromOrder
        {
            get { return AppSettings.GetValue<bool>("ManufacturingInformations.ManageSheetCatalogFromOrder"); }
        }

        /// <summary>
        /// Enabled only when the sheet catalog is managed from orders and the order has a live
        /// sales row.
        /// </summary>
        public bool CanUpdateSalesCatalogRowPrice()
        {
            if (IsManageSheetCatalogFromOrder)
            {
                return Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Count() > 0;
            }
            return false;
        }

        /// <summary>
        /// For each live sales row it looks up the newest catalog row for this customer, currency
        /// and product that is valid on the order date, comparing dates only. A lot with a
        /// different price opens the lot editor; with no catalog row, a new one is built and opened
        /// for editing.
        /// </summary>
        public void UpdateSalesCatalogRowPrice()
        {
            foreach (var salesOrderRow in Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted))
            {
                var savedSalesCatalogRow = DbContext.SalesCatalogRows.Include("SalesCatalogRowLots")
                    .Where(x => x.CustomerId == Model.Entity.CustomerId && x.CurrencyId == salesOrderRow.CurrencyId &&
                    DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(Model.Entity.Date) &&
                    DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(Model.Entity.Date) &&
                    !x.IsDeleted && x.ProductId == salesOrderRow.ProductId)
                    .OrderByDescending(x => x.Id).FirstOrDefault();

                if (savedSalesCatalogRow != null)
                {
                    var openModalIfPricesAreNotEqual = true;
                    // Takes the first lot with quantity at least the row's, in stored order. No
                    // match leaves null, which also opens the editor.
                    var savedSalesCatalogRowSalesCatalogRowLot = savedSalesCatalogRow.SalesCatalogRowLots.FirstOrDefault(x => x.Quantity >= salesOrderRow.Quantity);
                    if (savedSalesCatalogRowSalesCatalogRowLot != null && savedSalesCatalogRowSalesCatalogRowLot.Price == salesOrderRow.Price)
                    {
                        openModalIfPricesAreNotEqual = false;
                    }

                    if (openModalIfPricesAreNotEqual)
                    {
                        this.Window.Dispatcher.Invoke(() => WindowsManager.OpenWindowDialog(new AddWindow(new OrderSalesCatalogRowLot(SalesCatalogRowModel.AddOrUpdateSalesCatalogRowLot(salesOrderRow, savedSalesCatalogRow, DbContext), DbContext)), Window, Properties.Resources.Views_MainWindow_Menu_Items_SalesCatalogRowLots_Text));
                    }
                }
                else
                {
                    this.Window.Dispatcher.Invoke(() => WindowsManager.OpenWindowDialog(new EditWindow(new SalesCatalogRowEdit(new SalesCatalogRowsEditableListViewModel(true),
                    ((SalesCatalogRowModel.BuildSalesCatalogRowFromOrder(Model, salesOrderRow, DbContext).Entity).Id)
                    )), Window, Properties.Resources.SalesCatalogRows_SalesCatalogRowEdit_Title_Label));
                }
            }
        }

        /// <summary>
        /// Same catalog check as UpdateSalesCatalogRowPrice but for a saved order, using its own
        /// context. Only lots that are not deleted are used, and the lot choice follows a setting.
        /// </summary>
        private void _salesOrderRowsSalesCatalogRowManagement(OrderModel orderModel)
        {
            if (IsManageSheetCatalogFromOrder)
            {
                if (orderModel.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Any())
                {
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        foreach (var salesOrderRow in orderModel.Entity.SalesOrderRows.Where(x => !x.IsDeleted))
                        {
                            var savedSalesCatalogRow = dbContext.SalesCatalogRows.Include("SalesCatalogRowLots")
                                                            .Where(x => x.CustomerId == orderModel.Entity.CustomerId && x.CurrencyId == salesOrderRow.CurrencyId &&
                                                            DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(orderModel.Entity.Date) &&
                                                            DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(orderModel.Entity.Date) &&
                                                            !x.IsDeleted && x.ProductId == salesOrderRow.ProductId)
                                                            .OrderByDescending(x => x.Id).FirstOrDefault();

                            if (savedSalesCatalogRow != null)
                            {
                                var shouldHandleSalesCatalogRowLotsQuantityFromTo = AppSettings.GetValue<bool>("SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo");
                                SalesCatalogRowLot savedSalesCatalogRowSalesCatalogRowLot;
                                if (shouldHandleSalesCatalogRowLotsQuantityFromTo == false)
                                {
                                    // Default mode picks the smallest lot at or above the row
                                    // quantity. From-to mode picks the largest lot at or below it.
                                    // For example, with lots 100, 500 and 1000 and quantity 300,
                                    // the first gives 500 and the second gives 100.
                                    savedSalesCatalogRowSalesCatalogRowLot = savedSalesCatalogRow.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList().OrderBy(x => x.Quantity).FirstOrDefault(x => x.Quantity >= salesOrderRow.Quantity);
                                }
                                else
                                {
                                    savedSalesCatalogRowSalesCatalogRowLot = savedSalesCatalogRow.SalesCatalogRowLots.Where(x => !x.IsDeleted).ToList().OrderByDescending(x => x.Quantity).FirstOrDefault(x => x.Quantity <= salesOrderRow.Quantity);
                                }

                                var openModalIfPricesAreNotEqual = true;
                                if (savedSalesCatalogRowSalesCatalogRowLot != null && savedSalesCatalogRowSalesCatalogRowLot.Price == salesOrderRow.Price)
                                {
                                    openModalIfPricesAreNotEqual = false;
                                }

                                if (openModalIfPricesAreNotEqual)
                                {
                                    this.Window.Dispatcher.Invoke(() => WindowsManager.OpenWindowDialog(new AddWindow(new OrderSalesCatalogRowLot(SalesCatalogRowModel.AddOrUpdateSalesCatalogRowLot(salesOrderRow, savedSalesCatalogRow, dbContext), dbContext)), Window, Properties.Resources.Views_MainWindow_Menu_Items_SalesCatalogRowLots_Text));
                                }
                            }
                            else
                            {
                                this.Window.Dispatcher.Invoke(() => WindowsManager.OpenWindowDialog(new EditWindow(new SalesCatalogRowEdit(new SalesCatalogRowsEditableListViewModel(true),
                                ((SalesCatalogRowModel.BuildSalesCatalogRowFromOrder(salesOrderRow, dbContext).Entity).Id)
                                )), Window, Properties.Resources.SalesCatalogRows_SalesCatalogRowEdit_Title_Label));
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// On each validation tick both commands recheck their state, so CanOpenEstimate queries
        /// the database on every tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            OpenDetailsCommand.RaiseCanExecuteChanged();
            OpenEstimateCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public bool CanOpenDetails()
        {
            if (CustomerId != 0)
            {
                return SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Any(x => x.Model.Entity.ProductId != 0);
            }
            return false;
        }

        /// <summary>
        /// Shows a recap of the current sales rows, built on the live sales list view model, in a
        /// centered child window.
        /// </summary>
        public async Task OpenDetails()
        {
            Child caseOrderRecap = new Child(new CasesOrderRecap()
            {
                DataContext = new CasesOrderRecapViewModel(SalesOrderRowsInnerEditableListViewModel)
            });
            caseOrderRecap.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            caseOrderRecap.SizeToContent = SizeToContent.WidthAndHeight;
            WindowsManager.OpenWindow(caseOrderRecap, Window, Properties.Resources.Entities_CasesOrderRecap_Title_Text);
        }

        public bool CanOpenOrderExpenses()
        {
            return CustomerId != 0;
        }

        /// <summary>
        /// Opens the order's expenses in a modal 600 by 450 child window, working on the same
        /// context and order id.
        /// </summary>
        public async Task OpenOrderExpenses()
        {
            Child orderExpenses = new Child(new OrderExpensesEditableList()
            {
                DataContext = new OrderExpensesInnerEditableListViewModel(Model.Entity.OrderExpenses, DbContext, Model.Entity.Id)
            });

            orderExpenses.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            orderExpenses.SetStaticDimensions(600, 450);

            WindowsManager.OpenWindowDialog(orderExpenses, Window, Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_Expense);
        }

        /// <summary>
        /// True only when the row model has an estimate id that points to an estimate that is not
        /// deleted. Each check opens a short-lived context.
        /// </summary>
        private bool CanOpenEstimate(object param)
        {
            if (param != null)
            {
                if (param is SalesOrderRowModel)
                {
                    if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero((param as SalesOrderRowModel).Entity.EstimateId))
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            int? estimateId = (param as SalesOrderRowModel).Entity.EstimateId;
                            if (dbContext.Estimates.Any(x => x.Id == estimateId && !x.IsDeleted))
                            {
                                return true;
                            }
                        }
                    }
                }

                if (param is ProductionOrderRowModel)
                {
                    if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero((param as ProductionOrderRowModel).Entity.EstimateId))
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            int? estimateId = (param as ProductionOrderRowModel).Entity.EstimateId;
                            if (dbContext.Estimates.Any(x => x.Id == estimateId && !x.IsDeleted))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Any non-null parameter that is not a sales row model is cast to a production row model.
        /// The estimate id must have a value, which CanOpenEstimate ensures when the command is
        /// used.
        /// </summary>
        private void OpenEstimate(object param)
        {
            if (param != null)
            {
                ViewWindow viewEstimate = new ViewWindow();
                if (param is SalesOrderRowModel)
                {
                    viewEstimate = new ViewWindow(new EstimateView((param as SalesOrderRowModel).Entity.EstimateId.Value), false);
                }
                else
                {
                    viewEstimate = new ViewWindow(new EstimateView((param as ProductionOrderRowModel).Entity.EstimateId.Value), false);
                }
                viewEstimate.ShowMaxRestoreButton = false;
                WindowsManager.OpenWindowDialog(viewEstimate, Window, Properties.Resources.Estimates_EstimateView_Title_Label);
            }
        }

        private void OpenOrderNotesSummary()
        {
            var editableList = new Child(new OrderNotesSummary(Model.Entity, DbContext));
            WindowsManager.OpenWindow(editableList, "Entities.Bom.Properties.NotesSummary.Label");
        }

        /// <summary>
        /// Outside folding carton installations, only a string parameter, such as "Job", is
        /// accepted.
        /// </summary>
        private bool CanAddProductionOrderRow(object param)
        {
            if (!Domain.Utilities.InstallationUtils.IsFoldingCartonFactory() && !(param is string))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// In a locked order a sales row is added with each production row. The last production
        /// entity and last sales model are treated as the new pair, get the same RowNumber and a
        /// shipping date from the production row, and the sales list's next number is set to follow
        /// it.
        /// </summary>
        private void AddProductionOrderRow(object param)
        {
            ProductionOrderRowsInnerEditableListViewModel.Add(param);

            if (Model.Entity.IsLocked)
            {
                SalesOrderRowsInnerEditableListViewModel.Add(param);
                var productionOrderRow = Model.Entity.ProductionOrderRows.Last();
                var salesOrderRow = SalesOrderRowsInnerEditableListViewModel.ModelsList.Last();
                salesOrderRow.Entity.RowNumber = productionOrderRow.RowNumber;
                salesOrderRow.ShippingDate = SalesOrderRowModel.CalculateShippingDate(productionOrderRow, Model.Entity.CustomerId);

                foreach (var collectionItemViewModel in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels)
                {
                    collectionItemViewModel.Model.NotifyPropertyChanged(nameof(ProductionOrderRow.RowNumber));
                }

                SalesOrderRowsInnerEditableListViewModel.NextRowNumber = salesOrderRow.Entity.RowNumber + 1;
            }

            NotifyPropertyChanged(nameof(CanEditCustomer));
        }

        /// <summary>
        /// A null parameter enables the command. Otherwise the first element must be the job, and
        /// its CanClearRequirements decides.
        /// </summary>
        private bool CanDeleteProductionOrderRow(List<object> param)
        {
            if (param == null)
            {
                return true;
            }

            return ((ProductionOrderJob)param[0]).CanClearRequirements;
        }

        private void DeleteProductionOrderRow(List<object> param)
        {
            // Row numbers are gathered before deleting, since the job's rows are gone afterwards.
            // A single-element list means the whole job, and two elements mean just the given row.
            var rowNumbers = new List<int>();
            if (param.Count() == 1)
            {
                rowNumbers = (param[0] as ProductionOrderJob).ProductionOrderRowCollectionItemViewModels.Select(x => x.Model.Entity.RowNumber).ToList();
            }
            else
            {
                rowNumbers.Add((param[1] as ProductionOrderRowModel).Entity.RowNumber);
            }

            ProductionOrderRowsInnerEditableListViewModel.DeleteRowOrJob(param);

            // In a locked order the sales rows with those row numbers are deleted too, and the
            // customer risk is recalculated.
            if (Model.Entity.IsLocked)
            {
                foreach (var model in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Where(x => rowNumbers.Contains(x.Model.Entity.RowNumber)).ToList())
                {
                    SalesOrderRowsInnerEditableListViewModel.Delete(model.Model);
                }
                _refreshCustomerRisk();
            }

            NotifyPropertyChanged(nameof(CanEditCustomer));
        }

        private bool CanAddSalesOrderRow(object param)
        {
            return true;
        }

        /// <summary>
        /// In a locked order the same parameter is also passed to the production list so a paired
        /// row is created.
        /// </summary>
        private void AddSalesOrderRow(object param)
        {
            SalesOrderRowsInnerEditableListViewModel.Add(param);

            if (Model.Entity.IsLocked)
            {
                ProductionOrderRowsInnerEditableListViewModel.Add(param);
            }

            NotifyPropertyChanged(nameof(CanEditCustomer));
        }

        private bool CanDeleteSalesOrderRow(SalesOrderRowModel salesOrderRowModel)
        {
            return true;
        }

        /// <summary>
        /// In a locked order, the job holding the production row with the same RowNumber is found
        /// and a two-element parameter is built, so DeleteRowOrJob removes only that row. First
        /// throws if there is no paired row.
        /// </summary>
        private void DeleteSalesOrderRow(SalesOrderRowModel salesOrderRowModel)
        {
            SalesOrderRowsInnerEditableListViewModel.Delete(salesOrderRowModel);

            if (Model.Entity.IsLocked)
            {
                var productionOrderRowJob = ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs.Where(x => x.ProductionOrderRowCollectionItemViewModels.Any(a => a.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber)).First();
                var param = new List<object>();
                param.Add(productionOrderRowJob);
                param.Add(productionOrderRowJob.ProductionOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber).First().Model);
                ProductionOrderRowsInnerEditableListViewModel.DeleteRowOrJob(param);
            }

            NotifyPropertyChanged(nameof(CanEditCustomer));
            _refreshCustomerRisk();
        }

        private bool CanUpdateField(object param)
        {
            return Model.Entity.IsLocked && param != null;
        }

        private void UpdateField(object rowCollectionItemViewModel)
        {
            Models.OrderModel.UpdateField(rowCollectionItemViewModel, ProductionOrderRowsInnerEditableListViewModel, SalesOrderRowsInnerEditableListViewModel, Model.Entity.CustomerId);
        }

        /// <summary>
        /// Same rule as CanUpdateField, wrapped in a Task so the sales list's async callback can
        /// await it.
        /// </summary>
        private async Task<bool> CanUpdateDateFromSales(object param)
        {
            return Model.Entity.IsLocked && param != null;
        }

        /// <summary>
        /// Reacts to a sales date change in a locked order. Rows with a routing status are left
        /// alone. Otherwise the production date is either copied or recomputed backwards from the
        /// minimum shipping date, and the user may be asked to accept a suggested shipping date.
        /// </summary>
        private async Task UpdateDateFromSales(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel, DateTime date, bool checkforDateFix)
        {
            var salesOrderRowModel = salesOrderRowCollectionItemViewModel.Model;
            // First throws when the locked order has no production row sharing this RowNumber.
            var productionOrderRowJob = ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs.Where(x => x.ProductionOrderRowCollectionItemViewModels.Any(a => a.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber)).First();
            var productionOrderRowCollectionItemViewModel = productionOrderRowJob.ProductionOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber).First();

            if (productionOrderRowCollectionItemViewModel != null && productionOrderRowCollectionItemViewModel.Model.HasProductionOrderRowRoutingStatus)
            {
                return;
            }

            // Outside shipping-date-master mode, when the setting allows it, the new shipping date
            // becomes the production date as is.
            if (!OrderLeadTimeHelper.IsShippingDateMaster && SalesOrderRowModel.ShouldUpdateProductionDateFromShipping)
            {
                productionOrderRowCollectionItemViewModel.Model.Entity.ProductionDate = date;
                productionOrderRowCollectionItemViewModel.NotifyPropertyChanged(nameof(ProductionOrderRowModel.ProductionDate));
                NotifyPropertyChanged("productionOrderRowCollectionItemViewModel");
            }

            if (OrderLeadTimeHelper.IsShippingDateMaster)
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    (DateTime? MinimumSalesOrderDate, var MinimumFormatSizeYRM, var MinimumFormatSizeXRM) = OrderLeadTimeHelper.GetMinimumShippingDate(dbContext, Model.Entity, salesOrderRowCollectionItemViewModel.Model.Entity, productionOrderRowCollectionItemViewModel.Model.Entity);
                    if (MinimumSalesOrderDate.HasValue)
                    {
                        // The delay is taken with a negated Y format size, so the production date
                        // falls before the minimum shipping date. It is then rounded up to whole
                        // days and moved to a valid date without jumping forward.
                        var oldOrderLeadTimeDelay = OrderLeadTimeHelper.GetValidDelay(MinimumSalesOrderDate.Value, -1 * (MinimumFormatSizeYRM.GetValueOrDefault(0)), dbContext);

                        productionOrderRowCollectionItemViewModel.ProductionDate = OrderLeadTimeHelper.GetValidDate(MinimumSalesOrderDate.Value.AddDays((Int32)Math.Ceiling(oldOrderLeadTimeDelay)), dbContext, shouldUseNextAvailable: false);

                        ShippingDateMasterErrors shippingDateMasterErrors =
                        productionOrderRowCollectionItemViewModel.ShippingDateMasterErrors =
                           OrderLeadTimeHelper.CheckAndGetErrors
                            (dbContext, Model.Entity, productionOrderRowCollectionItemViewModel.Model.Entity, salesOrderRowModel.Entity);

                        // For a multi-BOM order whose master product is on this row, every other
                        // sales row silently takes the new production date as its shipping date.
                        if (!Model.Entity.MultiBomId.IsNullOrZero() && salesOrderRowCollectionItemViewModel.Model.Entity.ProductId == Model.Entity.MultiBomProductId)
                        {
                            var salesOrderRowCollectionItemViewModels = SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.ProductId != Model.Entity.MultiBomProductId);
                            foreach (var item in salesOrderRowCollectionItemViewModels)
                            {
                                item.SilentShippingDate = productionOrderRowCollectionItemViewModel.ProductionDate;
                            }
                        }

                        // Only a machine-load error with a date fix requested leads further. With
                        // alternative routings the production date editor opens; otherwise a
                        // suggested shipping date is offered.
                        if (shippingDateMasterErrors.HasErrors && checkforDateFix && shippingDateMasterErrors.MachineLoadError != null)
                        {
                            if (OrderLeadTimeHelper.HasAnyAlternativeRoutings(dbContext, productionOrderRowCollectionItemViewModel.Model.Entity))
                            {
                                ProductionOrderRowsInnerEditableListViewModel
                                    .OpenProductionDateEditor(productionOrderRowCollectionItemViewModel, IsProductionDateSecureFieldEnabled);
                            }
                            else
                            {
                                MetroDialogSettings metroDialogSettings = new MetroDialogSettings()
                                {
                                    AffirmativeButtonText = ERP.Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                                    NegativeButtonText = ERP.Core.Properties.Resources.Default_Actions_No_Button_Text
                                };

                                // The suggested shipping date is the production date plus the
                                // forward delay, rounded up to whole days.
                                var newDelay = OrderLeadTimeHelper.GetValidDelay(productionOrderRowCollectionItemViewModel.ProductionDate, MinimumFormatSizeYRM.GetValueOrDefault(0), dbContext);
                                var newShippingDate = productionOrderRowCollectionItemViewModel.ProductionDate.AddDays((Int32)Math.Ceiling(newDelay));

                                MessageDialogResult messageDialogResult = await DialogManager.ShowMessageAsync(Window, ERP.Core.Properties.Resources.Default_Messages_Warning_Label, string.Format("Non esistono cicli storici disponibili. Confermare la data di spedizione consigliata da sistema ({0:dd/MM/yyyy})?", newShippingDate), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                                if (messageDialogResult == MessageDialogResult.Affirmative)
                                {
                                    // For products to assemble, the first live unused delivery
                                    // also moves. A new delivery keeps the moved date as its
                                    // original date, and a missing delivery is reported.
                                    if (productionOrderRowCollectionItemViewModel.Model.Entity.IsProductToAssembly.GetValueOrDefault())
                                    {
                                        var delivery = productionOrderRowCollectionItemViewModel.Model.Entity.Deliveries.Where(x => !x.IsDeleted && !x.IsUsed.GetValueOrDefault()).FirstOrDefault();
                                        if (delivery != null)
                                        {
                                            delivery.ShippingDate = OrderLeadTimeHelper.GetValidDate(newShippingDate, dbContext, shouldUseNextAvailable: true);
                                            if (delivery.IsNew)
                                            {
                                                delivery.OriginalDate = delivery.ShippingDate;
                                            }
                                        }
                                        else
                                        {
                                            NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, ERP.Core.Properties.Resources.Entities_TrayAssembly_Warnings_MissingDelivery, NotificationType.Error);
                                        }
                                    }
                                    salesOrderRowCollectionItemViewModel.Model.ShippingDate = OrderLeadTimeHelper.GetValidDate(newShippingDate, dbContext, shouldUseNextAvailable: true);
                                    salesOrderRowCollectionItemViewModel.NotifyPropertyChanged(nameof(SalesOrderRowModel.ShippingDate));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In shipping-date-master mode with machine load enabled, this keeps the sales row with
        /// the same RowNumber in step with a production date change. Reversed goes from shipping to
        /// production date; otherwise it goes from production to shipping date.
        /// </summary>
        public void UpdateDateFromProduction(ProductionOrderRowCollectionItemViewModel productionOrderRowCollectionItemViewModel, bool isReversed)
        {
            if (OrderLeadTimeHelper.IsShippingDateMaster && ERP.Domain.Utilities.DRUtils.IsMachineLoadEnabled)
            {
                var salesOrderRowCollectionItemViewModel = SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.RowNumber == productionOrderRowCollectionItemViewModel.Model.Entity.RowNumber).FirstOrDefault();
                if (salesOrderRowCollectionItemViewModel != null)
                {
                    if (isReversed)
                    {
                        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            (DateTime? MinimumSalesOrderDate, var MinimumFormatSizeYRM, var MinimumFormatSizeXRM) = OrderLeadTimeHelper.GetMinimumShippingDate(dbContext, Model.Entity, salesOrderRowCollectionItemViewModel.Model.Entity, productionOrderRowCollectionItemViewModel.Model.Entity);
                            if (MinimumSalesOrderDate.HasValue)
                            {
                                // Same backward step as UpdateDateFromSales: the minimum shipping
                                // date minus the rounded delay gives the production date.
                                var oldOrderLeadTimeDelay = OrderLeadTimeHelper.GetValidDelay(MinimumSalesOrderDate.Value, -1 * (MinimumFormatSizeYRM.GetValueOrDefault(0)), dbContext);
                                var oldProductionDate = OrderLeadTimeHelper.GetValidDate(MinimumSalesOrderDate.Value.AddDays((Int32)Math.Ceiling(oldOrderLeadTimeDelay)), dbContext, shouldUseNextAvailable: false);

                                productionOrderRowCollectionItemViewModel.Model.Entity.ProductionDate = OrderLeadTimeHelper.GetValidDate(oldProductionDate, dbContext, shouldUseNextAvailable: false);
                                productionOrderRowCollectionItemViewModel.NotifyPropertyChanged(nameof(ProductionOrderRowModel.ProductionDate));

                                if (!Model.Entity.MultiBomId.IsNullOrZero() && salesOrderRowCollectionItemViewModel.Model.Entity.ProductId == Model.Entity.MultiBomProductId)
                                {
                                    var salesOrderRowCollectionItemViewModels = SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.ProductId != Model.Entity.MultiBomProductId);
                                    foreach (var item in salesOrderRowCollectionItemViewModels)
                                    {
                                        item.SilentShippingDate = productionOrderRowCollectionItemViewModel.ProductionDate;
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            (DateTime? MinimumSalesOrderDate, var MinimumFormatSizeYRM, var MinimumFormatSizeXRM) = OrderLeadTimeHelper.GetMinimumShippingDate(dbContext, Model.Entity, salesOrderRowCollectionItemViewModel.Model.Entity, productionOrderRowCollectionItemViewModel.Model.Entity);
                            // Forward step: the delay for the current production date is added,
                            // rounded up to whole days, and moved to the next valid date.
                            var oldOrderLeadTimeDelay = OrderLeadTimeHelper.GetValidDelay(productionOrderRowCollectionItemViewModel.ProductionDate, MinimumFormatSizeYRM.GetValueOrDefault(0), dbContext);
                            var oldShippingDate = OrderLeadTimeHelper.GetValidDate(productionOrderRowCollectionItemViewModel.ProductionDate.AddDays((Int32)Math.Ceiling(oldOrderLeadTimeDelay)), dbContext, shouldUseNextAvailable: true);

                            if (productionOrderRowCollectionItemViewModel.Model.Entity.IsProductToAssembly.GetValueOrDefault())
                            {
                                var delivery = productionOrderRowCollectionItemViewModel.Model.Entity.Deliveries.Where(x => !x.IsDeleted && !x.IsUsed.GetValueOrDefault()).FirstOrDefault();
                                if (delivery != null)
                                {
                                    delivery.ShippingDate = OrderLeadTimeHelper.GetValidDate(oldShippingDate, dbContext, shouldUseNextAvailable: true);
                                    if (delivery.IsNew)
                                    {
                                        delivery.OriginalDate = delivery.ShippingDate;
                                    }
                                }
                                else
                                {
                                    NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_Warning_Label, ERP.Core.Properties.Resources.Entities_TrayAssembly_Warnings_MissingDelivery, NotificationType.Error);
                                }
                            }
                            salesOrderRowCollectionItemViewModel.Model.ShippingDate = OrderLeadTimeHelper.GetValidDate(oldShippingDate, dbContext, shouldUseNextAvailable: true);

                            salesOrderRowCollectionItemViewModel.NotifyPropertyChanged(nameof(SalesOrderRowModel.ShippingDate));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the production entity paired with the sales row by RowNumber, or null when no
        /// job holds such a row.
        /// </summary>
        private ProductionOrderRow GetProductionOrderRow(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
            var productionOrderRowCollectionItemViewModel = GetProductionOrderRowCollectionItem(salesOrderRowCollectionItemViewModel);
            if (productionOrderRowCollectionItemViewModel != null)
            {
                return productionOrderRowCollectionItemViewModel.Model.Entity;
            }

            return null;
        }

        private ProductionOrderRowCollectionItemViewModel GetProductionOrderRowCollectionItem(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel)
        {
            var salesOrderRowModel = salesOrderRowCollectionItemViewModel.Model;
            var productionOrderRowJob = ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs.Where(x => x.ProductionOrderRowCollectionItemViewModels.Any(a => a.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber)).FirstOrDefault();
            if (productionOrderRowJob != null)
            {
                var productionOrderRowCollectionItemViewModel = productionOrderRowJob.ProductionOrderRowCollectionItemViewModels.Where(x => x.Model.Entity.RowNumber == salesOrderRowModel.Entity.RowNumber).First();
                return productionOrderRowCollectionItemViewModel;
            }

            return null;
        }

        /// <summary>
        /// Copies the order's customer reference, date and row onto every production row, every
        /// sales row and each delivery without a linked document. Deliveries that already have a
        /// document keep their values.
        /// </summary>
        private void CopyReferences()
        {
            foreach (var item in ProductionOrderRowsInnerEditableListViewModel.ProductionOrderJobs)
            {
                foreach (var x in item.ProductionOrderRowCollectionItemViewModels)
                {
                    x.Model.Entity.CustomerReference = Model.Entity.CustomerReference;
                    x.Model.Entity.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                    x.Model.Entity.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
                }
            }

            foreach (var orderRow in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels)
            {
                orderRow.Model.Entity.CustomerReference = Model.Entity.CustomerReference;
                orderRow.Model.Entity.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                orderRow.Model.Entity.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;

                foreach (var x in orderRow.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels)
                {
                    if (!x.Model.HasLinkedDocument)
                    {
                        x.Model.Entity.CustomerReference = Model.Entity.CustomerReference;
                        x.Model.Entity.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                        x.Model.Entity.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
                    }
                }
            }
        }

        /// <summary>
        /// Export needs a saved order with at least one live sales row.
        /// </summary>
        public override bool CanExport()
        {
            if (!Model.Entity.IsNew)
            {
                return Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Any();
            }

            return false;
        }

        /// <summary>
        /// Stops the three validator timers so validation does not run while exporting. It
        /// validates, saves, creates the confirmation PDF and offers an email, then restarts the
        /// timers and clears the guard on every exit path.
        /// </summary>
        public override async Task Export()
        {
            if (_isExporting)
            {
                return;
            }

            _isExporting = true;
            ValidatorTimer.Stop();
            SalesOrderRowsInnerEditableListViewModel.ValidatorTimer.Stop();
            ProductionOrderRowsInnerEditableListViewModel.ValidatorTimer.Stop();

            try
            {
                var isValidated = await Validate();
                if (!isValidated)
                {
                    ValidatorTimer.Start();
                    SalesOrderRowsInnerEditableListViewModel.ValidatorTimer.Start();
                    ProductionOrderRowsInnerEditableListViewModel.ValidatorTimer.Start();
                    _isExporting = false;
                    return;
                }

                await SaveAsync();

                var result = await OrderConfirmationHelper.ExportOrderConfirmationPDF(Model, this.Window, DbContext);
                ValidatorTimer.Start();
                SalesOrderRowsInnerEditableListViewModel.ValidatorTimer.Start();
                ProductionOrderRowsInnerEditableListViewModel.ValidatorTimer.Start();

                // A result of two empty strings means nothing was produced. Otherwise an email is
                // offered when the first item, the attachment path, is not blank.
                if (result != (string.Empty, string.Empty))
                {
                    if (!string.IsNullOrWhiteSpace(result.Item1))
                    {
                        await _sendEmail(result.Item1, result.Item2);
                    }
                }

                _isExporting = false;
            }
            catch (Exception ex)
            {
                _isExporting = false;
                ValidatorTimer.Start();
                SalesOrderRowsInnerEditableListViewModel.ValidatorTimer.Start();
                ProductionOrderRowsInnerEditableListViewModel.ValidatorTimer.Start();
                NotificationAlertManager.Send("", ex.Message, NotificationType.Error);
                return;
            }
        }

        /// <summary>
        /// Builds the confirmation email for the exported file and opens it in a modal mail window.
        /// A null model opens nothing, and a failure only shows the save-error message.
        /// </summary>
        private async Task _sendEmail(string attachmentPath, string type)
        {
            try
            {
                var model = await OrderConfirmationHelper.BuildConfirmationEmail(Model, attachmentPath, type);

                if (model != null)
                {
                    WindowsManager.OpenWindowDialog(new MailWindow(model), Window, Properties.Resources.Emails_EmailSend_Title_Label);
                }
            }
            catch (Exception)
            {
                NotificationAlertManager.Send("", ERP.Core.Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
            }
        }

        /// <summary>
        /// Read once from the database without tracking, then kept until the customer changes.
        /// Later changes to the customer's stored risk are not picked up until the screen is
        /// reopened. A null result is read again on the next access.
        /// </summary>
        private decimal? CustomerPendingOrderRisk
        {
            get
            {
                if (_customerPendingOrderRisk == null)
                {
                    _customerPendingOrderRisk = DbContext.Customers.AsNoTracking().FirstOrDefault(x => x.Id == CustomersSearchListViewModel.SelectedModel.Entity.Id).PendingOrdersRisk;
                }
                return _customerPendingOrderRisk;
            }
        }

        /// <summary>
        /// For customers whose risk info is checked, the shown pending-order risk becomes the
        /// stored risk plus quantity times unit price of each sales row. For example, 1000 plus
        /// rows of 10 × 5 and 2 × 20 gives 1090. With no rows the stored value is restored.
        /// </summary>
        private async void _refreshCustomerRisk()
        {
            if (CustomersSearchListViewModel.SelectedModel != null && CustomersSearchListViewModel.SelectedModel.ShouldCheckRiskInfos)
            {
                if (SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Any())
                {
                    CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk = CustomerPendingOrderRisk ?? 0;
                    // The stored value is assigned first, so repeated refreshes do not add the
                    // order's rows twice.
                    CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk = CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk + SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.Sum(x => x.Quantity * x.Model.PricePerUnit);
                }
                else if (CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk != CustomerPendingOrderRisk)
                {
                    CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk = CustomerPendingOrderRisk;
                }

                CustomersSearchListViewModel.NotifyPropertyChanged("SelectedModel");
            }
        }

        /// <summary>
        /// Deletes every sales row, then creates one per production model with the same RowNumber,
        /// quantity and product and a shipping date computed from the production row, which keeps
        /// the locked pairing by RowNumber.
        /// </summary>
        public void CloneOnSalesOrderRows()
        {
            foreach (var salesOrderRow in SalesOrderRowsInnerEditableListViewModel.SalesOrderRowCollectionItemViewModels.ToList())
            {
                SalesOrderRowsInnerEditableListViewModel.Delete(salesOrderRow.Model);
            }

            foreach (var item in ProductionOrderRowsInnerEditableListViewModel.ModelsList)
            {
                var salesOrderRow = new SalesOrderRow { RowNumber = item.Entity.RowNumber };
                var newSalesOrderRow = new SalesOrderRowModel(salesOrderRow);
                newSalesOrderRow.Quantity = item.Entity.Quantity;
                newSalesOrderRow.ShippingDate = SalesOrderRowModel.CalculateShippingDate(item.Entity, Model.Entity.CustomerId);
                newSalesOrderRow.ProductId = item.ProductId;

                // The price comes from the customer's catalog lot for this product and quantity on
                // the order date. A zero result leaves the new row's price unset.
                var salesOrderRowLotPrice = ERP.Domain.Helpers.SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(Model.Entity.CustomerId, null, newSalesOrderRow.Entity.CurrencyId.GetValueOrDefault(), newSalesOrderRow.ProductId, newSalesOrderRow.Quantity, out SalesCatalogRow salesCatalogRow, Model.Entity.Date, Model.Entity.Date);
                if (!ERP.Domain.Utilities.MathExtensions.MathExtensions.IsNullOrZero(new decimal?(salesOrderRowLotPrice)))
                {
                    newSalesOrderRow.Entity.Price = salesOrderRowLotPrice;
                }

                SalesOrderRowsInnerEditableListViewModel.Add(newSalesOrderRow);
            }

            NotifyPropertyChanged(nameof(CanEditCustomer));
        }

        #endregion
        #region IDisposable

        /// <summary>
        /// Runs the base disposal first, then disposes the customer search and both row lists once
        /// and clears their fields.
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
                    ProductionOrderRowsInnerEditableListViewModel.Dispose();
                    _productionOrderRowsInnerEditableListViewModel = null;
                    SalesOrderRowsInnerEditableListViewModel.Dispose();
                    _salesOrderRowsInnerEditableListViewModel = null;
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
