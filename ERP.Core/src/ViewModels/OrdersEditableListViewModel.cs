/*
 * Drives the editable orders list. It builds a paginated, sortable query over orders,
 * eager-loading their production rows, sales rows, products, customers and deliveries, and wraps
 * each loaded entity in an OrderModel. For guest users, default where expressions are built once
 * from the session's user type, so a sales agent, commercial or customer sees only the orders tied
 * to them. Lazily created commands open child windows for adding and editing orders, routing
 * status, pallets, deliveries, recaps, production materials, purchase orders, transfers and PDF or
 * Excel exports. Most of these commands carry a can-execute check, and the validation tick
 * refreshes several of them. Page results come from ModelsListAsync; when ShowOrderRowsList is on,
 * they are also flattened into OrderRows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DynaConnect.WebOrd;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.OrderRecap;
using ERP.Core.UserControls.OrderRowProductionMaterials;
using ERP.Core.UserControls.Orders;
using ERP.Core.UserControls.Pallets;
using ERP.Core.UserControls.ProductionOrderRowRoutingStatus;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.RollCutOrders;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.Customers;
using ERP.Core.ViewModels.Dialogs;
using ERP.Core.ViewModels.OrderRecap;
using ERP.Core.ViewModels.OrderRowProductionMaterials;
using ERP.Core.ViewModels.Orders;
using ERP.Core.ViewModels.Pallets;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using FluentValidation.Results;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf.Converters;
using Resources = ERP.Core.Properties.Resources;
using InstallationUtils = ERP.Domain.Utilities.InstallationUtils;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The generic arguments tie the base editable list to OrderModel wrappers over Order entities.
    /// DbContext, Paginator, ModelsListAsync, SelectedModel, Window and the validation tick all
    /// come from that base and are used throughout.
    /// </summary>
    public class OrdersEditableListViewModel : BaseEditableListViewModel<OrderModel, Order>
    {
        /// <summary>
        /// Backing fields for the command properties below. Each is created on its first get and
        /// then reused, so every binding shares one instance and RaiseCanExecuteChanged in
        /// OnValidationTickElapsed reaches the same command the view is bound to.
        /// </summary>
        private DelegateCommand      _openDynaOrdOrdersCommand;
        private DelegateCommand      _createSalesOrderCommand;
        private DelegateCommand      _viewStatusCommand;
        private DelegateCommand      _viewBomAttachmentsCommand;
        private DelegateCommand      _openDeliveriesCommand;
        private DelegateCommand      _viewCustomerReferencesCommand;
        private DelegateCommand      _viewPalletsCommand;
        private DelegateCommand      _viewConsumedPalletsCommand;
        private DelegateCommand      _exportOrderStatusCommand;
        private DelegateCommand      _printSelectedOrdersStatusCommand;
        private DelegateCommand      _showProductionOrderRowRecapCommand;
        private DelegateCommand      _openProductionMaterialsCommand;
        private DelegateCommand      _openPurchaseOrderEditCommand;
        private DelegateCommand      _openOrderTransfersCommand;

        /// <summary>
        /// Both action panels are built on first read and can be replaced through their setters,
        /// which notify the view.
        /// </summary>
        private UserControl          _editableListActions;
        private UserControl          _editableListSelectableActions;
        private bool                 _showOrderRowsList;
        private List<AddType>        _addTypes;
        public  DispatcherTimer      ValidatorTimer;
        /// <summary>
        /// Flattened rows of every order on the current page. The field stays null until the first
        /// BuildAlternativeList run assigns a collection.
        /// </summary>
        private ObservableCollection<OrderRowModel> _orderRows;
        /// <summary>
        /// Cached per instance: computed on the first read from the session's user type and
        /// returned unchanged on every later read.
        /// </summary>
        private List<Expression<Func<Order, bool>>> _guestDefaultWhereExpressions;

        public DelegateCommand OpenDynaOrdOrdersCommand
        {
            get
            {
                // Enabled only while WebordManager.IsDynaOrdEnabled is true. The validation tick
                // does not refresh this command, so its state is re-read only when something else
                // raises CanExecuteChanged.
                return _openDynaOrdOrdersCommand ??= new DelegateCommand(
                    param => OpenDynaOrdOrders(),
                    param => CanOpenDynaOrdOrders());
            }
        }

        public DelegateCommand CreateSalesOrderCommand
        {
            get
            {
                // The parameter is cast with 'as', so any argument that is not an OrderModel
                // reaches both delegates as null, and CanCreateSalesOrder then returns false.
                _createSalesOrderCommand ??= new DelegateCommand(
                    param => CreateSalesOrder(param as OrderModel),
                    param => CanCreateSalesOrder(param as OrderModel));
                return _createSalesOrderCommand;
            }
        }

        public DelegateCommand ViewStatusCommand
        {
            get
            {
                // Accepts either a ProductionOrderRowModel or an OrderModel. CanViewStatus returns
                // false for anything else, including null.
                return _viewStatusCommand ??= new DelegateCommand(
                    param => ViewStatus(param),
                    param => CanViewStatus(param));
            }
        }

        public DelegateCommand ViewBomAttachmentsCommand
        {
            get
            {
                // No can-execute delegate, so the command stays enabled. ViewBomAttachments reads
                // BomModel straight from the argument, so the argument must be a
                // ProductionOrderRowModel.
                return _viewBomAttachmentsCommand ??= new DelegateCommand(
                    param => ViewBomAttachments(param as ProductionOrderRowModel));
            }
        }

        public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                // CanOpenDeliveries only rules out null. OpenDeliveries itself expects a
                // SalesOrderRowModel.
                return _openDeliveriesCommand ??= new DelegateCommand(
                    param => OpenDeliveries(param),
                    param => CanOpenDeliveries(param));
            }
        }

        public DelegateCommand ViewCustomerReferencesCommand
        {
            get
            {
                // Always enabled; the argument is passed on as an OrderModel to build the customer
                // references view model.
                _viewCustomerReferencesCommand ??= new DelegateCommand(
                    param => ViewCustomerReferences(param as OrderModel));
                return _viewCustomerReferencesCommand;
            }
        }


        public DelegateCommand ViewPalletsCommand
        {
            get
            {
                // Pallet viewing is enabled only when the order or production row has pallet
                // status models; see CanViewPallets.
                return _viewPalletsCommand ??= new(
                    param => ViewPallets(param),
                    param => CanViewPallets(param));
            }
        }

        public DelegateCommand ViewConsumedPalletsCommand
        {
            get
            {
                // Consumed pallets open in a modal dialog owned by this list's window, whereas
                // ViewPallets opens a non-modal window.
                return _viewConsumedPalletsCommand ??= new(
                    param => ViewConsumedPallets(param),
                    param => CanViewConsumedPallets(param));
            }
        }

        public DelegateCommand ExportOrderStatusCommand
        {
            get
            {
                // ExportOrderStatus returns a Task that the command lambda does not await, so the
                // export runs on after the command returns and handles its own failures in its
                // catch block.
                return _exportOrderStatusCommand ??= new(
                    param => ExportOrderStatus(param),
                    param => CanExportOrderStatus(param));
            }
        }

        public DelegateCommand PrintSelectedOrdersStatusCommand
        {
            get
            {
                // The argument is cast but not used to choose what is printed. Both delegates look
                // at which orders on the loaded page are checked.
                return _printSelectedOrdersStatusCommand ??= new DelegateCommand(
                    param => PrintSelectedOrdersStatus(param as OrderModel),
                    param => CanPrintSelectedOrdersStatus(param as OrderModel));
            }
        }

        public DelegateCommand ShowProductionOrderRowRecapCommand
        {
            get
            {
                // The argument is a List<object>. Its first element decides whether a
                // production-row recap or a sales-row recap opens.
                return _showProductionOrderRowRecapCommand ??= new(
                    param => ShowProductionOrderRowRecap(param as List<object> ),
                    param => CanShowProductionOrderRowRecap( param as List<object> ));
            }
        }

        public DelegateCommand OpenProductionMaterialsCommand
        {
            get
            {
                // Expects a list of at least two elements: index 0 a production order row and
                // index 1 a sales order row, either of which may be null.
                return _openProductionMaterialsCommand ??= new(
                    param => OpenProductionMaterials(param as List<object> ),
                    param => CanOpenProductionMaterials( param as List<object> ));
            }
        }

        public DelegateCommand OpenPurchaseOrderEditCommand
        {
            get
            {
                // The argument is unboxed with a direct cast to int, so it must be a boxed int; a
                // null or any other type throws. OpenPurchaseOrderEdit ignores an id of 0.
                return _openPurchaseOrderEditCommand ??= new(
                    param => OpenPurchaseOrderEdit((int)param));
            }
        }

        public DelegateCommand OpenOrderTransfersCommand
        {
            get
            {
                // Enabled only when both order-transfer settings are non-empty; see
                // CanOpenOrderTransfers.
                return _openOrderTransfersCommand ??= new(
                    param => OpenOrderTransfers(),
                    param => CanOpenOrderTransfers());
            }
        }

        public override UserControl EditableListActions
        {
            get
            {
                _editableListActions ??= new OrdersEditableListActions();
                return _editableListActions;
            }

            set
            {
                _editableListActions = value;
                NotifyPropertyChanged( nameof( EditableListActions ) );
            }
        }

        public override UserControl EditableListSelectableActions
        {
            get
            {
                // The selectable-actions control receives this view model, so its buttons can bind
                // to the commands declared here.
                _editableListSelectableActions ??= new OrdersEditableListSelectableActions( this );
                return _editableListSelectableActions;
            }

            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged( nameof( EditableListSelectableActions ) );
            }
        }

        public bool ShowOrderRowsList
        {
            get => _showOrderRowsList;

            set
            {
                _showOrderRowsList = value;
                // Turning the row view on clears the old rows and rebuilds them from the current
                // page. Turning it off leaves OrderRows as it was, and the change is notified in
                // both cases.
                if (_showOrderRowsList)
                {
                    // Null-conditional because OrderRows is null until a BuildAlternativeList run
                    // has finished at least once.
                    OrderRows?.Clear();
                    BuildAlternativeList();
                }

                NotifyPropertyChanged( nameof( ShowOrderRowsList ) );
            }
        }


        public override List<AddType> AddTypes
        {
            get
            {
                // The list is built once. Later reads return the same instance, so the
                // installation checks run only on the first read.
                if (_addTypes != null)
                {
                    return _addTypes;
                }

                _addTypes = new List<AddType>();

                // Case-style installations (integrated, box, bags or folding carton) get two
                // entries: a plain order add and an add from several BOMs, keyed "CasesAdd" and
                // "MultiBomAdd" for Add.
                if (InstallationUtils.IsIntegratedFactory() ||
                    InstallationUtils.IsBoxFactory() ||
                    InstallationUtils.IsBagsFactory() ||
                    InstallationUtils.IsFoldingCartonFactory())
                {
                    _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.OrderAdd.Text"), "CasesAdd",
                        MaterialDesignThemes.Wpf.PackIconKind.Factory));

                    _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.OrderFromMultiBomAdd.Text"), "MultiBomAdd",
                        MaterialDesignThemes.Wpf.PackIconKind.FactoryMulti));
                }

                // An integrated factory ends up with all three entries and a sheets-only factory
                // with just "SheetsAdd". Any other installation type gets an empty list.
                if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
                {
                    _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SheetsOrderAdd.Text"), "SheetsAdd",
                        MaterialDesignThemes.Wpf.PackIconKind.Factory));
                }

                return _addTypes;
            }
        }

        public ObservableCollection<OrderRowModel> OrderRows
        {
            get => _orderRows;
            set
            {
                _orderRows = value;
                NotifyPropertyChanged( nameof( OrderRows ) );
            }
        }

        public override List<Expression<Func<Order, bool>>> GuestDefaultWhereExpressions
        {
            get
            {
                if (_guestDefaultWhereExpressions != null)
                {
                    return _guestDefaultWhereExpressions;
                }

                // Each branch adds at most one predicate. A user type not matched by any branch
                // adds none and leaves the list empty.
                _guestDefaultWhereExpressions = new List<Expression<Func<Order, bool>>>();

                 BaseEntity entity = SessionHandler.GetUserType();
                 if (entity is null)
                 {
                     // With no session user, the predicate matches nothing, so the list shows no
                     // orders rather than all of them.
                     _guestDefaultWhereExpressions.Add(x => false);
                 } else if (entity is SalesAgent agent)
                 {
                     // An agent sees an order when any non-deleted sales row names them as first
                     // or second agent. Example: agent 7 on one live row of a three-row order sees
                     // that order; if that row is deleted, the agent no longer does.
                     _guestDefaultWhereExpressions.Add(entity => entity.SalesOrderRows.Any(y => (y.SalesAgentId == agent.Id || y.SalesAgent2Id == agent.Id) && !y.IsDeleted));
                 } else if (entity is Commercial commercial)
                 {
                     // A commercial sees the orders of every customer where they fill any of the
                     // three commercial slots: Commercial, Commercial2 or Commercial3.
                     _guestDefaultWhereExpressions.Add(entity => entity.Customer.CommercialId == commercial.Id || entity.Customer.Commercial2Id == commercial.Id || entity.Customer.Commercial3Id == commercial.Id);
                 }else if (entity is Customer customer)
                 {
                     // A customer sees only orders whose CustomerId equals their own id.
                     _guestDefaultWhereExpressions.Add(entity => entity.CustomerId == customer.Id);
                 }
                
                 return _guestDefaultWhereExpressions;
            }
        }

        public OrdersEditableListViewModel( bool shouldPaginate = true ) : base( shouldPaginate )
        {
            // The filter view model calls back into Filter, so changing filter values re-runs the
            // paginated query.
            FilterViewModel = new OrdersFilterViewModel(() => Filter() );

            // Include paths are eager-loaded with each page so that OrderModel and the row views
            // can read rows, products, BOM details, product groups, materials, customer city and
            // province, and sales-row deliveries from the loaded graph.
            var includes = new List<string>
                           {
                               $"{nameof( Order.ProductionOrderRows )}.{nameof( ProductionOrderRow.Certification )}",
                               $"{nameof( Order.ProductionOrderRows )}.{nameof( ProductionOrderRow.Order )}",
                               $"{nameof( Order.ProductionOrderRows )}.{nameof( ProductionOrderRow.Quality )}",
                               $"{nameof( Order.ProductionOrderRows )}.{nameof( ProductionOrderRow.Product )}.{nameof( Product.Boms )}.{nameof( Bom.BomDetail )}",
                               $"{nameof( Order.ProductionOrderRows )}.{nameof( ProductionOrderRow.Product )}.{nameof( Product.ProductGroup )}",
                               $"{nameof( Order.ProductionOrderRows )}.{nameof( ProductionOrderRow.Product )}.{nameof( Product.ProductGroup )}.{nameof( ProductGroup.Material )}",
                               $"{nameof( Order.SalesOrderRows )}",
                               $"{nameof( Order.SalesOrderRows )}.{nameof( SalesOrderRow.Product )}.{nameof( Product.Boms )}.{nameof( Bom.BomDetail )}",
                               $"{nameof( Order.SalesOrderRows )}.{nameof( SalesOrderRow.Product )}.{nameof( Product.ProductGroup )}",
                               $"{nameof( Order.SalesOrderRows )}.{nameof( SalesOrderRow.Product )}.{nameof( Product.ProductGroup )}.{nameof( ProductGroup.Material )}",
                               $"{nameof( Order.Customer )}",
                               $"{nameof( Order.Customer )}.{nameof( Customer.City )}",
                               $"{nameof( Order.Customer )}.{nameof( Customer.City )}.{nameof( City.Province )}",
                               $"{nameof( Order.SalesOrderRows )}.{nameof( SalesOrderRow.Deliveries )}"
                           };

            // The query is rooted at the list's DbContext.Orders and carries the include list.
            IQueryBuilder<Order> queryBuilder
                = new QueryBuilder<Order>( DbContext.Orders,
                                           null,
                                           null,
                                           null,
                                           includes);
            // An always-true predicate, so the default where list is not empty but filters nothing
            // by itself.
            queryBuilder.DefaultWhereExpressions.Add( entity => true);

            // Id sorts with priority 1 (second) while every other field uses 0 (first). That makes Id
            // the tie-breaker after the main sort field, so orders with equal keys keep a stable
            // order across pages.
            List<SortableField<Order>> sortableFields = new()
                                                        {
                                                            new SortableField<Order>( entity => entity.Customer.Name1,
                                                                                      (int) SortDirection.Asc,
                                                                                      0 ),

                                                            new SortableField<Order>( entity => entity.Date,
                                                                                      (int) SortDirection.Desc,
                                                                                      0 ),

                                                            new SortableField<Order>( entity => entity.DocumentNumber,
                                                                                      (int) SortDirection.Asc,
                                                                                      0 ),

                                                            new SortableField<Order>( entity => entity.CustomerReference,
                                                                                      (int) SortDirection.Asc,
                                                                                      0 ),

                                                            new SortableField<Order>( entity => entity.Id,
                                                                                      (int) SortDirection.Desc,
                                                                                      1 ),

                                                            new SortableField<Order>( entity => entity.ConfirmationNumber,
                                                                                      (int) SortDirection.Asc,
                                                                                      0 ),

                                                            new SortableField<Order>( entity => entity.ConfirmationPrintDateTime,
                                                                                      (int) SortDirection.Asc,
                                                                                      0 )
                                                        };

            // The sorter receives every sortable field defined above.
            Sorter<Order>     sorter    = new( sortableFields );
            // Paginator is assigned before Filter is called, so the first filtering run has a
            // query builder and sorter to work with.
            Paginator = new Paginator<Order>( queryBuilder,
                                              15,
                                              7,
                                              sorter );

            Filter();
        }

        public override void OnModelsListAsyncResult()
        {
            // Base handling runs first, so ModelsListAsync holds the new page before the row view
            // is rebuilt from it.
            base.OnModelsListAsyncResult();
            if (ShowOrderRowsList)
            {
                BuildAlternativeList();
            }
        }

        public void BuildAlternativeList()
        {
            // Runs on a thread-pool thread. Each order adds its OrderRows in page order, and an
            // order with no rows adds nothing. The new collection replaces OrderRows in one
            // assignment, raising one property change instead of many item additions.
            Task.Run( () =>
                      {
                          OrderRows = new ObservableCollection<OrderRowModel>(ModelsListAsync.Result.SelectMany( x => x.OrderRows ) );
                      } );
        }

        public override Task OnValidationTickElapsed()
        {
            // These can-execute results depend on the selection and the loaded data, which change
            // without the commands being told. Each tick re-queries them before the base tick
            // logic runs.
            OpenDeliveriesCommand.RaiseCanExecuteChanged();
            ViewStatusCommand.RaiseCanExecuteChanged();
            ViewConsumedPalletsCommand.RaiseCanExecuteChanged();
            ViewPalletsCommand.RaiseCanExecuteChanged();
            ExportOrderStatusCommand.RaiseCanExecuteChanged();
            OpenOrderTransfersCommand.RaiseCanExecuteChanged();
            CreateSalesOrderCommand.RaiseCanExecuteChanged();
            PrintSelectedOrdersStatusCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Instantiates an OrderModel based on the entity passed as a param
        /// </summary>
        public override OrderModel ModelBuilder( Order entity )
        {
            return new OrderModel( entity );
        }

        /// <summary>
        /// Opens the Order add Window
        /// </summary>
        public override async void Add(object param = null)
        {
            // With no explicit add type, the factory-type setting picks one: exactly
            // "sheetsfactory" selects SheetsAdd, and any other value, including a missing one,
            // selects CasesAdd.
            if (param == null)
            {
                param = AppSettings.GetValue("ManufacturingInformations.FactoryType") == "sheetsfactory" ?
                            "SheetsAdd" :
                            "CasesAdd";
            }

            DynaWindow window;

            // Keys other than the three named cases fall through to the default branch, which
            // opens the generic OrderAdd.
            switch (param.ToString())
            {
                case "CasesAdd":
                    window              = new AddWindow(new CasesOrderAdd(this, new OrderModel(new Order())));
                    window.WindowState = WindowState.Maximized;
                    break;
                case "MultiBomAdd":
                    window = new AddWindow(new CasesOrderFromMultiBomAdd(this, DbContext));
                    // Unlike the other add windows, the multi-BOM add uses fixed dimensions and is
                    // not maximised.
                    window.SetStaticDimensions(1000, 200);
                    break;
                case "SheetsAdd":
                    // Looks for a non-deleted order still carrying
                    // DynaSheetsOrderModel.EmptyDocumentNumber. If one exists, it is reopened for
                    // editing instead of a second one being created. FirstOrDefault on the
                    // projected ids yields 0 when there is none.
                    var orderId = DbContext.Orders
                                       .Where(x => x.DocumentNumber ==
                                                   DynaSheetsOrderModel.EmptyDocumentNumber &&
                                                   !x.IsDeleted)
                                       .Select(x => x.Id)
                                       .FirstOrDefault();

                    // An id of 0 means no such order exists. Any other id goes through the lock
                    // check before the editor opens.
                    if (!MathExtensions.IsNullOrZero(orderId))
                    {
                        // When LockedAlert returns false, the method stops here and no window
                        // opens.
                        if (!await LockHelpers.LockedAlert(orderId, nameof(Order)))
                        {
                            return;
                        }

                        window = new EditWindow(new DynaSheetsOrderEdit(null, orderId, false));
                        window.WindowState = WindowState.Maximized;
                        window.SizeToContent = SizeToContent.Manual;
                        WindowsManager.OpenWindow(window, "Orders.OrderEdit.Title.Label");
                        // Returns early because this branch opens its own edit window with the
                        // edit title. The shared tail after the switch is only for add windows.
                        return;
                    }

                    window              = new AddWindow(new DynaSheetsOrderAdd(null, new DynaSheetsOrderModel(new Order())));
                    window.WindowState = WindowState.Maximized;
                    window.SizeToContent = SizeToContent.Manual;
                    // onClosing is attached only here, so the cancel prompt applies only to newly
                    // added sheets orders.
                    WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label", onClosing);
                    return;
                default:
                    window              = new AddWindow(new OrderAdd(this, new OrderModel(new Order())));
                    window.WindowState = WindowState.Maximized;
                    break;
            }

            // Shared by the cases, multi-BOM and default branches, which all leave through break.
            window.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(window,
                                      "Orders.OrderAdd.Title.Label");
        }

        /// <summary>
        /// Closing handler for the new sheets-order window. If the order has been saved (non-zero
        /// id) but still carries the empty document number, the close is cancelled and the user is
        /// asked to abandon it. Yes deletes the order and closes the window; No leaves it open with
        /// the order intact.
        /// </summary>
        private async void onClosing(object sender, CancelEventArgs e)
        {
            var window = sender as AddWindow;
            var dynaSheetsOrderAddViewModel = window.DataContext as DynaSheetsOrderAddViewModel;

            // Orders that are still unsaved (id 0) or already numbered close normally without a
            // prompt.
            if (MathExtensions.IsNullOrZero(dynaSheetsOrderAddViewModel.Model.Entity.Id) ||
                dynaSheetsOrderAddViewModel.Model.Entity.DocumentNumber !=
                DynaSheetsOrderModel.EmptyDocumentNumber)
            {
                return;
            }

            // Set before the first await, because the Closing event reads e.Cancel as soon as this
            // async void handler yields. Setting it after the dialog would come too late to stop
            // the close.
            e.Cancel = true;

            var metroDialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text")!,
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")!
            };

            switch (await DialogManager.ShowMessageAsync(window,
                                                         App.Resources.GetByKey("Default.Messages.CancelAdd.Label")!,
                                                         "",
                                                         MessageDialogStyle.AffirmativeAndNegative,
                                                         metroDialogSettings))
            {
                case MessageDialogResult.Affirmative:
                    // The delete runs on its own short-lived context, built from the selected
                    // connection string and disposed right after.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dynaSheetsOrderAddViewModel.Model.Delete(dbContext);
                    }

                    // The handler is detached before Close. Otherwise the second Closing event
                    // would run this check again and prompt a second time.
                    window.Closing -= onClosing;
                    window.Close();
                    break;
            }
        }

        public override void Edit(OrderModel model)
        {
            OpenOrderEdit(this, model);
        }


        /// <summary>
        /// Static so callers outside this list can open an order editor. The editor type follows
        /// the order's TypeId: roll-cut orders get RollCutOrderEdit, sheets orders
        /// DynaSheetsOrderEdit, and folding-carton or any other type CasesOrderEdit. Only the
        /// sheets branch checks the lock first.
        /// </summary>
        public static async void OpenOrderEdit(OrdersEditableListViewModel ordersEditableListViewModel, OrderModel model)
        {
            DynaWindow window;
            if (model.Entity.TypeId == OrderModel.FoldingCartonBoxesOrderId)
            {
                window = new EditWindow(new CasesOrderEdit( ordersEditableListViewModel, model.Entity.Id ));
            }
            else if (model.Entity.TypeId == OrderModel.RollCutOrderId)
            {
                window = new EditWindow(new RollCutOrderEdit( null, model.Entity.Id ));
            }else if (model.Entity.TypeId == OrderModel.SheetsOrderId)
            {
                // A locked sheets order stops here and no editor opens.
                if (!await LockHelpers.LockedAlert(model.Entity.Id, nameof(Order)))
                {
                    return;
                }
                window = new EditWindow(new DynaSheetsOrderEdit(null, model.Entity.Id, false));
            }
            else
            {
                window = new EditWindow(new CasesOrderEdit( ordersEditableListViewModel, model.Entity.Id ));
            }

            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(window,
                                      "Orders.OrderEdit.Title.Label");
        }

        public override bool CanDelete( OrderModel model )
        {
            // Queries the database on every call: an order with any non-deleted routing status on
            // its production rows cannot be deleted, whatever the base check says. Both this check
            // and the base check must allow it.
            bool canDelete = !DbContext.ProductionOrderRowRoutingStatus.Any(x => x.ProductionOrderRow != null &&
                                                                            x.ProductionOrderRow.Order != null &&
                                                                            x.ProductionOrderRow.Order.Id == model.Entity.Id &&
                                                                            !x.IsDeleted);
            return canDelete && base.CanDelete( model );
        }

        /// <summary>
        /// Opens the Order delete dialog
        /// </summary>
        public override void Delete(OrderModel model)
        {
            // A null model is ignored, so no dialog opens.
            if (model is null)
            {
                return;
            }

            // The confirmation dialog's view model receives this list and the model. The deletion
            // itself runs there, not in this method.
            ShowDialog( ContentPresenterTemplate.BuildContentPresenterTemplate( new ConfirmDeletionDialog
                                                                                {
                                                                                    DataContext = new OrderDeleteViewModel( this,
                                                                                        model )
                                                                                } ), string.Empty );
        }

        public override void UndockEditableList( object param )
        {
            // After the base undock, a new maximised child window hosts a fresh OrdersEditableList
            // under the orders menu title.
            base.UndockEditableList( param );
            WindowsManager.OpenWindow( new Child( ContentPresenterTemplate.BuildContentPresenterTemplate( new OrdersEditableList() ) )
                                       {
                                           WindowState = WindowState.Maximized,
                                           SizeToContent = SizeToContent.Manual
                                       },
                                       "Views.MainWindow.Menu.Items.Orders.Text" );


        }


        private bool CanViewStatus(object model)
        {
            // Enabled only for an order or production row that has at least one routing status
            // model. Null and other types return false.
            if (model is not null)
            {
                if (model is ProductionOrderRowModel productionOrderRowModel)
                {
                    return productionOrderRowModel.ProductionOrderRowRoutingStatusModels.Any();
                }

                if (model is OrderModel orderModel)
                {
                    return orderModel.ProductionOrderRowRoutingStatusModels.Any();
                }
            }

            return false;
        }

        private void ViewStatus(object param)
        {
            // The view model and the title's document number come from whichever model type was
            // passed; for a production row, the number is read through its parent Order. Any other
            // argument leaves viewModel null and the number empty.
            ProductionOrderRowRoutingStatusViewModel viewModel = null;
            var documentNumber = string.Empty;
            if (param is ProductionOrderRowModel productionOrderRowModel)
            {
                documentNumber = productionOrderRowModel.Entity.Order.DocumentNumber;
                viewModel =  new ProductionOrderRowRoutingStatusViewModel( productionOrderRowModel );
            }

            if (param is OrderModel orderModel)
            {
                documentNumber = orderModel.Entity.DocumentNumber;
                viewModel =  new ProductionOrderRowRoutingStatusViewModel( orderModel );
            }

            var window = new Child(new ProductionOrderRowRoutingStatusViewList() { DataContext = viewModel } )
                         {
                             ShowMaxRestoreButton = false,
                             WindowStartupLocation = WindowStartupLocation.CenterScreen,
                             WindowState = WindowState.Normal
                         };
            WindowsManager.OpenWindowDialog( window, Window, Resources.Views_MainWindow_Menu_Items_ProductionOrderRowRoutingStatus_Text + " " + documentNumber );
        }

        public bool CanOpenDeliveries(object param)
        {
            // Only null is ruled out. The argument's type is not checked here.
            return param is not null;
        }

        /// <summary>
        /// Opens the Deliveries window
        /// </summary>
        private void OpenDeliveries(object param)
        {
            // A dedicated context: deliveries edited in the window are tracked on it, and the
            // close callback saves it only when validation passes.
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // The argument must be a SalesOrderRowModel, because the 'as' result is dereferenced
            // directly.
            var       currentSalesOrderRow = (param as SalesOrderRowModel).Entity;

            // The row is reloaded by id in the dedicated context, with Deliveries and Order
            // included. Edits therefore land on this copy, not on the list's own entity. First
            // throws if the row no longer exists.
            var salesOrderRow = (dbContext.SalesOrderRows.Include(nameof(SalesOrderRow.Deliveries))
                                     .Include(order => order.Order)).Where( x=> x.Id == currentSalesOrderRow.Id ).First();

            var salesOrderRowCollectionItemViewModel = new SalesOrderRowCollectionItemViewModel(new SalesOrderRowModel(salesOrderRow), Window, dbContext);
            var window = new Child( new UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.Deliveries() { DataContext = salesOrderRowCollectionItemViewModel }){
                                        SizeToContent = SizeToContent.Manual,
                                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                        WindowState = WindowState.Maximized
                                    };

            // The inner deliveries list is told the window is opening before it is shown, and is
            // told it has closed in the callback below.
            salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowOpened();
            // Title example: document "A100" with RowNumber 0 gives "...: A100.01". RowNumber is
            // zero-based, so one is added and the result is padded to two digits.
            WindowsManager.OpenWindowDialog(window,
                                            Window,
                                            Resources.Views_MainWindow_Menu_Items_Deliveries_Text + ": " + salesOrderRow.Order.DocumentNumber + "." + (salesOrderRow.RowNumber + 1).ToString("00"),
                                            () =>
                                            {
                                                salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.OnWindowClosed();

                                                // Inner-list errors skip saving entirely, and so do
                                                // delivery-validator errors on the row. Only a fully
                                                // valid row reaches SaveChanges.
                                                if (salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors)
                                                {
                                                    return;
                                                }

                                                if (!salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryValidator.Validate(salesOrderRowCollectionItemViewModel.Model).Errors.Any())
                                                {
                                                    dbContext.SaveChanges();

                                                    // Only when trips are managed: the synced production
                                                    // row matching this sales row is logged for sync.
                                                    // Nothing is logged if no such row exists or if the
                                                    // Marketed machine group has no live machines.
                                                    if (DRUtils.IsDrCorrManagingTrips)
                                                    {
                                                        // The production row is matched by the sales row's
                                                        // order id and row number, and only rows still
                                                        // flagged ShouldSync count.
                                                        var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.RowNumber == salesOrderRowCollectionItemViewModel.Model.Entity.RowNumber &&
                                                                                                                      x.ProductionOrderId == salesOrderRowCollectionItemViewModel.Model.Entity.SalesOrderId &&
                                                                                                                      !x.IsDeleted
                                                                                                                      && x.ShouldSync).FirstOrDefault();
                                                        if (productionOrderRow != null)
                                                        {
                                                            // The Marketed machine group id comes from settings.
                                                            // Only non-deleted machines in that group are
                                                            // considered.
                                                            var marketed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
                                                            var machineIds = dbContext.Machines.Where(x => x.MachineGroupId == marketed && !x.IsDeleted).Select(x => x.Id).ToList();
                                                            if (machineIds.Any())
                                                            {
                                                                // Checks the product's BOMs for routed, non-deleted
                                                                // components. Example: exactly one routed component
                                                                // on a Marketed machine writes no log. Two routed
                                                                // components, or one on another machine, write a
                                                                // SyncDataLog entry.
                                                                if (dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId).SelectMany(x => x.BomComponents.Where(x => x.BomRoutingId != null &&
                                                                                                                                                               !x.IsDeleted
                                                                                                                                                              )).Count() == 1 &&
                                                                    machineIds.Contains(dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId).SelectMany(x => x.BomComponents.Where(x => x.BomRoutingId != null &&
                                                                                                                                                                                      !x.IsDeleted
                                                                                                                                                                                     )).Select(x => x.BomRouting.MachineId).First()))
                                                                {

                                                                }
                                                                else
                                                                {
                                                                    // The log entry carries the production row id and
                                                                    // its production order id.
                                                                    SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrderRow, productionOrderRow.Id, productionOrderRow.ProductionOrderId);
                                                                }
                                                            }
                                                        }

                                                    }
                                                }
                                            },
                                            OnDeliveriesWindowClosing);
        }

        /// <summary>
        /// Warns the User if it tries to close the window without saving the informations
        /// </summary>
        private async void OnDeliveriesWindowClosing( object sender, CancelEventArgs e )
        {
            // Closing is checked in two tiers. Errors from the inner list or the delivery
            // validator cancel the close and offer to discard the changes. If there are none,
            // warnings and tolerance checks cancel the close and ask whether to continue.
            // Confirming either dialog detaches this handler and closes again.
            var window                             = sender as Child;
            var salesOrderRowCollectionItemViewModel = window.DataContext as SalesOrderRowCollectionItemViewModel;
            var errors                             = string.Empty;

            if (salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.HasErrors)
            {
                // Cancelled at once, because the awaits below come after the Closing event has
                // already read e.Cancel.
                e.Cancel = true;
                // HasErrors is re-raised so the bound view refreshes its error display; then each
                // delivery is validated to collect messages.
                salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.NotifyPropertyChanged( "HasErrors" );
                var subEntities = salesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels.Select( x => x.Model);
                foreach (DeliveryModel subEntity in subEntities)
                {
                    subEntity.Validate();
                    foreach (ValidationFailure error in subEntity.Errors)
                    {
                        if (!string.IsNullOrEmpty(errors))
                        {
                            errors += Environment.NewLine;
                        }

                        // Each message is prefixed with row and sequence, both shown one-based.
                        // Example: RowNumber 1 and Sequence 0 give "2.1: <message>".
                        errors += $"{salesOrderRowCollectionItemViewModel.Model.Entity.RowNumber + 1}.{subEntity.Entity.Sequence + 1}: {error.ErrorMessage}";
                    }
                }
            }

            // Runs whether or not the inner list had errors, so both sets of messages gather in
            // the same text, one per line.
            var validationResult = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
            if (validationResult.Errors != null && validationResult.Errors.Any())
            {
                e.Cancel = true;
                foreach (var error in validationResult.Errors)
                {
                    if (!string.IsNullOrEmpty(errors))
                    {
                        errors += Environment.NewLine;
                    }

                    errors += error.ErrorMessage;
                }
            }

            // Any error text leads to the discard dialog. Closing through Yes leaves the changes
            // unsaved, because the close callback in OpenDeliveries skips SaveChanges while these
            // errors remain.
            if (!string.IsNullOrEmpty(errors))
            {
                var dialog = new MetroDialogSettings
                             {
                                 AffirmativeButtonText = App.Resources.GetByKey( "Default.Actions.Yes.Button.Text" )!,
                                 NegativeButtonText    = App.Resources.GetByKey( "Default.Actions.No.Button.Text" )!
                             };
                switch (await DialogManager.ShowMessageAsync( window, "Ci sono degli elementi non validi, le modifiche non verranno salvate. Chiudere?", errors, MessageDialogStyle.AffirmativeAndNegative, dialog ))
                {
                    case MessageDialogResult.Affirmative:
                        window.Closing -= OnDeliveriesWindowClosing;
                        window.Close();
                        break;
                }
            }
            else
            {
                // On this branch the errors string is still empty, so it now collects only warning
                // messages.
                validationResult = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryWarningValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
                if (validationResult.Errors != null && validationResult.Errors.Any())
                {
                    e.Cancel = true;
                    foreach (var error in validationResult.Errors)
                    {
                        if (!string.IsNullOrEmpty(errors))
                        {
                            errors += Environment.NewLine;
                        }

                        errors += error.ErrorMessage;
                    }
                }

                // Tolerance checks run only when CanCheckSalesOrderRowDeliveries allows them. The
                // close is cancelled up front because awaits follow, and the handler closes the
                // window itself later if nothing needs reporting.
                if (ToleranceHelper.CanCheckSalesOrderRowDeliveries(salesOrderRowCollectionItemViewModel.Model.Entity))
                {
                    e.Cancel = true;
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // Checks the row's quantity against production tolerance. Percentages are
                    // formatted N2, so 5 and 7.25 print as "5.00" and "7.25", with the separator
                    // following the current culture.
                    if (await ToleranceHelper.HasProductionOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                               salesOrderRowCollectionItemViewModel.Model.Entity.Quantity,
                                                                               dbContext))
                    {
                        // A null produced quantity is treated as 0 when building the warning.
                        decimal? producedQuantity = await ToleranceHelper.GetProductionOrderRowProduced( salesOrderRowCollectionItemViewModel.Model.Entity , dbContext);
                        var productableQuantityWarning = ToleranceHelper.GetSalesOrderRowToleranceWarning( salesOrderRowCollectionItemViewModel.Model.Entity, producedQuantity ?? 0, dbContext );
                        errors += Environment.NewLine + Resources.Entities_Delivery_Properties_ProductedOutTolerance_Label + ". " +
                                  string.Format( Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label,
                                                 productableQuantityWarning.TolerancePercentage.ToString( "N2" ),
                                                 productableQuantityWarning.CurrentPercentage.ToString( "N2" ) );
                    }

                    // The quantity already scheduled to ship is checked against the sales-row
                    // tolerance separately from the produced quantity. Either one, or both, can
                    // add a line.
                    decimal totalScheduledQuantity = await ToleranceHelper.GetSalesOrderRowScheduledToSend( salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                                                   dbContext );

                    if (ToleranceHelper.HasSalesOrderRowToleranceWarning( salesOrderRowCollectionItemViewModel.Model.Entity, totalScheduledQuantity, dbContext ))
                    {
                        var plannedQuantityWarning = ToleranceHelper.GetSalesOrderRowToleranceWarning( salesOrderRowCollectionItemViewModel.Model.Entity, totalScheduledQuantity, dbContext );
                        errors += Environment.NewLine + Resources.Entities_Delivery_Properties_PlannedOutTolerance_Label + ". " +
                                  string.Format( Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label,
                                                 plannedQuantityWarning.TolerancePercentage.ToString( "N2" ),
                                                 plannedQuantityWarning.CurrentPercentage.ToString( "N2" ) );
                    }
                }

                // With any warning text, Yes closes the window and No keeps it open.
                if (!string.IsNullOrEmpty( errors ))
                {
                    var dialog = new MetroDialogSettings
                                 {
                                     AffirmativeButtonText = App.Resources.GetByKey( "Default.Actions.Yes.Button.Text" )!,
                                     NegativeButtonText    = App.Resources.GetByKey( "Default.Actions.No.Button.Text" )!
                                 };
                    switch (await DialogManager.ShowMessageAsync( window, App.Resources.GetByKey( "Default.Messages.WarningContinue.Label" )!, errors, MessageDialogStyle.AffirmativeAndNegative, dialog ))
                    {
                        case MessageDialogResult.Affirmative:
                            window.Closing -= OnDeliveriesWindowClosing;
                            window.Close();
                            break;
                    }
                }
                else if (e.Cancel)
                {
                    // Reached when the tolerance path cancelled the close but found nothing to
                    // report. The handler is detached first, so this Close is not cancelled again.
                    window.Closing -= OnDeliveriesWindowClosing;
                    window.Close();
                }
            }
        }

        public void ViewCustomerReferences( OrderModel orderModel )
        {
            // The view model is built with the true flag as given, and the view opens in a
            // centred, non-maximisable dialog owned by this list's window.
            var orderCustomerReferencesViewModel = new OrderCustomerReferencesViewModel( orderModel, true );
            var child = new Child( new OrderCustomerReferences() {DataContext = orderCustomerReferencesViewModel} )
                        {
                            ShowMaxRestoreButton  = false,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            WindowState           = WindowState.Normal
                        };

            // The ?? "" keeps the title non-null if the resource lookup returns null.
            WindowsManager.OpenWindowDialog( child, Window, Resources.Entities_SalesOrder_Properties_CustomerReference_Label ?? "" );
        }

        private bool CanViewPallets( object model )
        {
            // Enabled only when the order or production row has at least one pallet status model;
            // any other argument returns false.
            if (model is not null)
            {
                if (model is ProductionOrderRowModel productionOrderRowModel)
                {
                    return productionOrderRowModel.PalletStatusModels.Any();
                }

                if (model is OrderModel orderModel)
                {
                    return orderModel.PalletStatusModels.Any();
                }
            }

            return false;
        }

        private void ViewPallets( object param )
        {
            // For a single production row, the view lists that row. For an order, it lists only
            // the production rows that have pallets. The true flag here contrasts with false in
            // ViewConsumedPallets.
            IEnumerable<PalletModel> pallets = null;
            PalletStatusViewModel viewModel = null;

            if (param is ProductionOrderRowModel productionOrderRowModel)
            {
                pallets = productionOrderRowModel.PalletStatusModels;
                viewModel = new PalletStatusViewModel(pallets,
                                                      true);

                viewModel.ProductionOrderRowModels.Add(param as ProductionOrderRowModel);
            }

            if (param is OrderModel orderModel)
            {
                pallets = orderModel.PalletStatusModels;
                viewModel = new PalletStatusViewModel(pallets,
                                                      true);

                // Rows without pallets are left out. Example: an order with row A (two pallets)
                // and row B (none) lists only A.
                viewModel.ProductionOrderRowModels.AddRange((param as OrderModel).ProductionOrderRowModels.Where(x => x.PalletStatusModels.Any()));
            }

            var window = new Child( new PalletStatusViewList() { DataContext = viewModel } );
            window.SetStaticDimensions(1450, 850);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;
            WindowsManager.OpenWindow(window, Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
        }

        private bool CanViewConsumedPallets( object model )
        {
            // Enabled only when the order or production row has consumed pallet models.
            if (model is not null)
            {
                if (model is ProductionOrderRowModel productionOrderRowModel)
                {
                    return productionOrderRowModel.ConsumedPalletModels.Any();
                }

                if (model is OrderModel orderModel)
                {
                    return orderModel.ConsumedPalletModels.Any();
                }
            }

            return false;
        }

        private void ViewConsumedPallets( object param )
        {
            // Stays null for other argument types; through the command, CanViewConsumedPallets
            // rules those out.
            IEnumerable<PalletModel> pallets = null;

            if (param is ProductionOrderRowModel productionOrderRowModel)
            {
                pallets = productionOrderRowModel.ConsumedPalletModels;
            }

            if (param is OrderModel orderModel)
            {
                pallets = orderModel.ConsumedPalletModels;
            }

            var window = new Child( new PalletStatusViewList() { DataContext = new PalletStatusViewModel(pallets, false) } );
            window.SetStaticDimensions(1450, 850);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog(window, Window, Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
        }


        public void ViewBomAttachments( ProductionOrderRowModel productionOrderRowModel )
        {
            // The argument must be a ProductionOrderRowModel, because BomModel is read from it
            // directly. The window has a fixed size and opens as a dialog.
            var window = new Child(new BomMaterialsAttachments()
                                   {
                                       DataContext = new BomMaterialsAttachmentsViewModel( productionOrderRowModel.BomModel )
                                   } );
            window.SetStaticDimensions(1000,500);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog( window, Window, Resources.Entities_ProductionOrderRow_Properties_BomAttachments_Label ?? "");
        }

        private bool CanExportOrderStatus(object model)
        {
            // A single production row can always be exported. An order needs at least one
            // production row.
            if (model is not null)
            {
                if (model is ProductionOrderRowModel)
                {
                    return true;
                }

                if (model is OrderModel orderModel)
                {
                    return orderModel.ProductionOrderRowModels.Any();
                }
            }

            return false;
        }

        private async Task ExportOrderStatus( object model )
        {
            // Renders the OrderStatus PDF. For an order, a summary PDF is merged in front of it,
            // and the result is opened with Process.Start.
            PdfTemplate pdfTemplate;
            using (var pdfTemplateModel = new PdfTemplateModel())
            {
                // The template is matched by its type item's name, with that item included; the
                // first match is used.
                pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderStatus",
                                                   [
                                                        nameof( PdfTemplate.TypeIdComboBoxItem )
                                                   ]
                                                  ).FirstOrDefault();
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // An indeterminate progress dialog on the main window covers the export and merge.
                var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
                loader.SetIndeterminate();

                try
                {
                    object dataSource = null;
                    // A single row model is passed as the data source itself; for an order, its
                    // whole production-row collection is passed.
                    if (model is ProductionOrderRowModel)
                    {
                        dataSource = model;
                    }

                    if (model is OrderModel orderModel)
                    {
                        dataSource = orderModel.ProductionOrderRowModels;
                    }

                    var exporter = new PdfExporter<ProductionOrderRow>
                                   {
                                       DataSource = dataSource
                                   };
                    var formatModel = new PdfTemplateModel(pdfTemplate);
                    var filePaths = new List<string>(); 
                    var generatedFilePath = await Exporter.ExportTask(exporter, formatModel);

                    // Empty for anything but an OrderModel, or when no summary template file is
                    // found. In that case only the status PDF is opened.
                    var newfilepath = await GetOrderStatusSummaryPdfsPath(model);

                    if(!string.IsNullOrWhiteSpace(newfilepath))
                    {
                        filePaths.Add(newfilepath);
                        filePaths.Add(generatedFilePath);
                        // The summary pages come first in the merged file, followed by the status
                        // pages.
                        generatedFilePath = PdfUtils.MergeDocuments( filePaths );
                    }


                    // The loader is closed before Process.Start. The catch closes it again only if it
                    // is still open, which covers failures during the export or when opening the file.
                    await loader.CloseAsync();
                    Process.Start(generatedFilePath);
                }
                catch (Exception e)
                {
                    if (loader.IsOpen)
                    {
                        await loader.CloseAsync();
                    }
                }
            }
        }

        public async Task<string> GetOrderStatusSummaryPdfsPath(object model, PdfExporter<ProductionOrderRow> exporter = null)
        {
            // Only orders get a summary. Any other model returns an empty string, which
            // ExportOrderStatus reads as no summary.
            if (model is not OrderModel)
            {
                return string.Empty;
            }

            var newexporter = new PdfExporter<Order>
            {
                DataSource = model as OrderModel
            };

            // Finds a template file matching "OrderStatusSummary*". A blank result is returned
            // unchanged; otherwise the order is exported with that file and the new path is
            // returned.
            var filepath = await PdfTemplateHelper.GetPdfsPath(CurrentWindow, "OrderStatusSummary*");
            if(!string.IsNullOrWhiteSpace(filepath))
            {
                var newFilePath = await Exporter.ExportTask(newexporter, filepath);
                return newFilePath;
            }
            else
            {
                return filepath;
            }

        }

        private async Task<List<string>> _exportStatus(OrderModel order)
        {
            // Exports the order's production rows with the OrderStatus template and returns a
            // one-element list holding the generated path.
            var files = new List<string>();
            var rows = order.ProductionOrderRowModels.ToList();
            var exporter = new PdfExporter<ProductionOrderRow>
                           {
                               DataSource = rows
                           };

            PdfTemplate pdfTemplate;
            PdfTemplateModel formatModel;
            using (var pdfTemplateModel = new PdfTemplateModel())
            {
                pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderStatus",
                                                   [
                                                        nameof( PdfTemplate.TypeIdComboBoxItem )
                                                   ]).FirstOrDefault();
            }

            formatModel = new PdfTemplateModel(pdfTemplate);

            files.Add(await Exporter.ExportTask(exporter, formatModel));

            return files;
        }

        private async Task<List<string>> _exportSummary(OrderModel order)
        {
            // Same shape as _exportStatus, but for the whole order, with the OrderStatusSummary
            // template taken from the database instead of a file path.
            var files = new List<string>();
            var exporter = new PdfExporter<Order>
                           {
                               DataSource = order
                           };

            PdfTemplate pdfTemplate;
            PdfTemplateModel formatModel;
            using (var pdfTemplateModel = new PdfTemplateModel())
            {
                pdfTemplate = pdfTemplateModel.GetEntities(x => x.TypeIdComboBoxItem.Name == "OrderStatusSummary",
                                                           [
                                                               nameof( PdfTemplate.TypeIdComboBoxItem )
                                                           ]).FirstOrDefault();
            }

            formatModel = new PdfTemplateModel(pdfTemplate);

            files.Add(await Exporter.ExportTask(exporter, formatModel));

            return files;
        }


        #region Production Order Row recap

        public bool CanShowProductionOrderRowRecap( List<object> OrderRowModel )
        {
            // Always enabled; the recap method checks only for a null list.
            return true;
        }

        /// <summary>
        ///     Shows the order recap for the selected row
        /// </summary>
        public void ShowProductionOrderRowRecap(List<object> OrderRowModel )
        {
            // The list must be non-empty, because First() throws on an empty list. A production
            // row at index 0 opens its recap; otherwise the last element is used as the sales row.
            // The title makes the same choice: order number, product code and first description.
            if (OrderRowModel is not null)
            {
                Child window;
                if (OrderRowModel.First() is ProductionOrderRowModel productionOrderRowModel )
                {
                    var currentProductionOrderRow = OrderRowModel.First() as ProductionOrderRowModel;
                    // The flag is set on the row model passed in, because the 'as' cast returns
                    // that same object, not a copy.
                    currentProductionOrderRow.IsManagement = true;
                    window = new Child(new UserControls.OrderRecap.OrderRecap() { DataContext = new OrderRecapViewModel( currentProductionOrderRow ) });
                }
                else
                {
                    var oRecap = new UserControls.OrderRecap.OrderRecap();
                    // The sales branch reads the last element, the production branch the first.
                    // Example: with [null, salesRow], the first element is not a production row,
                    // so salesRow's recap opens.
                    oRecap.DataContext = new OrderRecapViewModel(OrderRowModel.Last() as SalesOrderRowModel);
                    window   = new Child(oRecap);
                }

                window.SizeToContent = SizeToContent.Manual;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                window.WindowState = WindowState.Maximized;

                if (OrderRowModel.First() is ProductionOrderRowModel)
                {
                    WindowsManager.OpenWindow( window, App.Resources.GetByKey( "OrderRecap.OrderRecap.Title.Label" ) + " " + (OrderRowModel.First() as ProductionOrderRowModel).OrderNumber + " - " + App.Resources.GetByKey( "Entities.Product.Properties.Product.Label" ) + " " + (OrderRowModel.First() as ProductionOrderRowModel).Product.Code + " : " + (OrderRowModel.First() as ProductionOrderRowModel).Product.Description1 );
                }
                else
                {
                    WindowsManager.OpenWindow( window, App.Resources.GetByKey( "OrderRecap.OrderRecap.Title.Label" ) + " " + (OrderRowModel.Last() as SalesOrderRowModel).OrderDocumentNumber + " - " + App.Resources.GetByKey( "Entities.Product.Properties.Product.Label" ) + " " + (OrderRowModel.Last() as SalesOrderRowModel).Entity.Product.Code + " : " + (OrderRowModel.Last() as SalesOrderRowModel).Entity.Product.Description1 );
                }
            }
        }
        #endregion

        #region PrintSelectedOrdersStatus

        public bool CanPrintSelectedOrdersStatus(OrderModel order)
        {
            // The argument is ignored. The command is enabled once the page has loaded
            // successfully and at least one order on it is checked.
            if (ModelsListAsync.IsSuccessfullyCompleted)
            {
                return ModelsListAsync.Result.Any( x => x.IsSelected );
            }

            return false;
        }

        public async void PrintSelectedOrdersStatus(OrderModel order)
        {
            // Nothing to print until the page load has completed successfully.
            if (!ModelsListAsync.IsSuccessfullyCompleted)
            {
                return;
            }

            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            try
            {

                // Production rows of every checked order are joined into one data source, in page
                // order, so a single PDF covers them all. Example: checked orders with three and
                // two rows give five rows.
                List<ProductionOrderRowModel> productionOrderRows = ModelsListAsync.Result.Where(x => x.IsSelected).SelectMany(x => x.ProductionOrderRowModels).ToList();
                var exporter = new PdfExporter<ProductionOrderRow>
                               {
                                   DataSource = productionOrderRows
                               };

                // The template is read from the list's own DbContext, matched by its type item's
                // name.
                PdfTemplate pdfTemplate = DbContext.PdfTemplates.FirstOrDefault( x => x.TypeIdComboBoxItem.Name == "OrderStatus" );
                var formatModel = new PdfTemplateModel( pdfTemplate );

                var generatedFilePath = await Exporter.ExportTask( exporter, formatModel );

                // The loader is closed before the file opens. The catch closes it only if it is
                // still open.
                await loader.CloseAsync();
                Process.Start( generatedFilePath );
            }
            catch (Exception e)
            {
                if (loader.IsOpen)
                {
                    await loader.CloseAsync();
                }
            }
        }


        #endregion
        public void OpenPurchaseOrderEdit(int id)
        {
            // Id 0 is ignored, so no window opens.
            if (id == 0)
            {
                return;
            }

            // When the editor closes, SelectedModel is told its ProductionOrderRowModels changed,
            // so bound views re-read them.
            Action closingAction = ()=>
                            {
                                SelectedModel.NotifyPropertyChanged(nameof(OrderModel.ProductionOrderRowModels));
                            };

            var window = new EditWindow(new PurchaseOrderEdit(null,id));
            window.WindowState = WindowState.Maximized;
            WindowsManager.OpenWindow(window, Resources.PurchaseOrders_PurchaseOrderEdit_Title_Label, closingAction);
        }

        private bool CanOpenProductionMaterials(List<object> list)
        {
            // Always enabled; OpenProductionMaterials reads the list by index.
            return true;
        }

        private void OpenProductionMaterials(List<object> list )
        {
            // The list needs at least two elements, since indexes 0 and 1 are read directly. The
            // title uses the production row's name when index 0 is non-null and the sales row's
            // name otherwise.
            var window = new Child( new UserControls.OrderRowProductionMaterials.OrderRowProductionMaterials() { DataContext = new OrderRowProductionMaterialsViewModel( list[0] as ProductionOrderRowModel, list[1] as SalesOrderRowModel)} );
            window.SizeToContent = SizeToContent.Manual;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Maximized;
            WindowsManager.OpenWindow( window, list[0] != null ? (list[0] as ProductionOrderRowModel).FullName : (list[1] as SalesOrderRowModel).FullName );
        }

        public bool CanOpenOrderTransfers()
        {
            // Both the transaction-type code and the machine-code settings must be non-empty;
            // either one missing disables transfers.
            return !string.IsNullOrEmpty( AppSettings.GetValue( "DepositInformations.FinishedGoodOrderTransfersTransactionTypeCode" )) && !string.IsNullOrEmpty(AppSettings.GetValue( "DepositInformations.FinishedGoodOrderTransfersMachineCode" ));
        }

        private async void OpenOrderTransfers()
        {
            // The finished-goods transfers view opens in a fixed-size, centred modal child.
            var window = new Child( new UserControls.OrderTransfers.FinishedGoodOrderTransfers());
            window.SetStaticDimensions(1350, 750);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog( window, Window, Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
        }

        public override bool IsExportEnabled
        {
            // Export availability follows the Excel export permission only.
            get { return CanExportExcelPermission; }
        }

        public override void Export()
        {
            var rowModels = new List<OrderRowModel>();

            // Materialises Paginator.QueryBuilder.Query with ToList and wraps each entity in a new
            // OrderModel.
            var querys = Paginator.QueryBuilder.Query.ToList();

            foreach (OrderModel orderModel in querys.Select(x => new OrderModel(x)))
            {
                // Each order's rows are appended in query order and handed to
                // OrdersExportViewModel.
                rowModels.AddRange(orderModel.OrderRows);
            }

            var model = new OrdersExportViewModel(rowModels);

            var window = new DynaExportWindow(model);
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        private async void CreateSalesOrder( OrderModel orderModel )
        {
            // Asks for a customer in a search list. A null or 0 result means nothing was chosen,
            // and the method stops.
            var viewModel = new CustomersSearchListViewModel(0, Window);
            int? customerId = await viewModel.SelectItem();
            if (customerId.IsNullOrZero())
            {
                return;
            }

            // OrderModel.CreateSalesOrder builds a new order from this order's id and the chosen
            // customer, and it opens in the cases add window.
            var window = new AddWindow(new CasesOrderAdd(this, new OrderModel(OrderModel.CreateSalesOrder(orderModel.Entity.Id, customerId.GetValueOrDefault()))));
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label");
        }

        private bool CanCreateSalesOrder( OrderModel orderModel )
        {
            // Null or locked orders can't get a sales order.
            if (orderModel == null || orderModel.Entity.IsLocked)
            {
                return false;
            }

            // Only non-deleted sales rows block creation. Example: an order whose only sales row
            // is deleted still qualifies.
            if (orderModel.Entity.SalesOrderRows.Where( x => !x.IsDeleted ).Any())
            {
                return false;
            }

            return true;
        }

        private bool CanOpenDynaOrdOrders()
        {
            return WebordManager.IsDynaOrdEnabled;
        }

        private void OpenDynaOrdOrders()
        {
            // The importer opens in a fixed 1000×800 non-modal child window.
            var window = new Child( new OrdersDynaOrdImporter() );
            window.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(window, "Webord Import");
        }
    }
}
