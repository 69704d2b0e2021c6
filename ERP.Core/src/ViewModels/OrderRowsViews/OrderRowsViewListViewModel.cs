/*
 * Lists order rows from the views database as a paged, editable grid, and offers the actions that
 * can be run on a row. The base list view model calls Build for each page query, then
 * OnBuildListCompleted to refresh rows already on screen, and OnValidationTickElapsed on a timer
 * so command buttons re-check whether they are enabled. The filter, the action controls, the add
 * menu entries and every command are created lazily on first read and then cached for the life of
 * the view model. Add and View open windows through WindowsManager, choosing the window from an
 * add-type key or from the row's ids.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.Orders;
using ERP.Core.UserControls.RollCutOrders;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.OrderRowsViews
{
    public partial class OrderRowsViewListViewModel : BaseViewListViewModel<OrderRowItem>
    {
        /// <summary>
        /// Backing field for FilterViewModel. The getter fills it lazily, and the constructor
        /// clears it when the advanced filter is turned off.
        /// </summary>
        public OrderRowsViewFilterViewModel _OrderRowsViewFilterViewModel;
        public bool ShouldSwitchWidthLengthKeys => BomModel.ShouldSwitchWidthLengthKeys;
        public override BaseViewFilterViewModel<OrderRowItem> FilterViewModel
        {
            get
            {
                // The filter is created only on first read while ShouldLoadAdvancedFilter is true,
                // and it receives a delegate to this view model's BuildList. While the flag is
                // false, the field stays null, so the property returns null on every read.
                if (_OrderRowsViewFilterViewModel == null && ShouldLoadAdvancedFilter)
                {
                    _OrderRowsViewFilterViewModel = new OrderRowsViewFilterViewModel(BuildList);
                }
                return _OrderRowsViewFilterViewModel;
            }
        }

        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                // Created once and reused for every later read, so all bindings share the same
                // control instance.
                if(_editableListActions == null)
                    _editableListActions = new OrdersEditableListActions();
                return _editableListActions;
            }
        }

        private UserControl _editableListSelectableActions;
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                    _editableListSelectableActions = new OrdersEditableListSelectableActions(this);
                return _editableListSelectableActions;
            }
        }

        private List<AddType> _addTypes;
        public override List<AddType> AddTypes
        {
            get 
            {
                // The list is built only on the first read and then cached. Factory-type checks
                // that return a different answer later are not reflected here.
                if(_addTypes == null)
                {
                    _addTypes = new List<AddType>();
                    // The checks are not exclusive. An integrated factory passes the first two
                    // blocks and gets the CasesAdd, MultiBomAdd and SheetsAdd entries, plus
                    // RollCutAdd if IsRollsFactory is also true. A sheets-only factory gets just
                    // SheetsAdd, and a factory matching none of the checks gets an empty list. The
                    // second constructor argument is the key that Add switches on.
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsBagsFactory() || InstallationUtils.IsFoldingCartonFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.OrderAdd.Text"), "CasesAdd", (PackIconKind)4141));
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.OrderFromMultiBomAdd.Text"), "MultiBomAdd", (PackIconKind)4475));
                    }
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SheetsOrderAdd.Text"), "SheetsAdd", (PackIconKind)3985));
                    if (InstallationUtils.IsRollsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.RollCutOrderAdd.Text"), "RollCutAdd", (PackIconKind)944));
                }
                return _addTypes;
            }
        }

        /// <summary>
        /// Every command in this class follows the same pattern: a private field is filled on the
        /// first read of the property and then returned unchanged. Commands that cast with "as"
        /// pass null to their handler when the parameter is not an OrderRowItem.
        /// </summary>
        private DelegateCommand _openLinkedMultiBomsCommand;
        public DelegateCommand OpenLinkedMultiBomsCommand
        {
            get
            {
                if (_openLinkedMultiBomsCommand == null)
                {
                    _openLinkedMultiBomsCommand = new DelegateCommand(param =>
                    {
                        OpenLinkedMultiBoms(param as OrderRowItem);
                    });
                }
                return _openLinkedMultiBomsCommand;
            }
        }

        private DelegateCommand _manageShouldSyncCommand;
        public DelegateCommand ManageShouldSyncCommand
        {
            get
            {
                if (_manageShouldSyncCommand == null)
                {
                    // The first lambda runs the action and the second is the can-execute
                    // predicate. Both convert the same parameter, so a non-OrderRowItem parameter
                    // reaches both methods as null.
                    _manageShouldSyncCommand = new DelegateCommand(param =>
                    {
                        ManageShouldSync(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanManageShouldSync(param as OrderRowItem);
                    });
                }
                return _manageShouldSyncCommand;
            }
        }

        private DelegateCommand _manageProductionIsClosedCommand;
        public DelegateCommand ManageProductionIsClosedCommand
        {
            get
            {
                if (_manageProductionIsClosedCommand == null)
                {
                    _manageProductionIsClosedCommand = new DelegateCommand(param =>
                    {
                        ManageProductionIsClosed(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanManageProductionIsClosed(param as OrderRowItem);
                    });
                }
                return _manageProductionIsClosedCommand;
            }
        }

        private DelegateCommand _manageSalesIsClosedCommand;
        public DelegateCommand ManageSalesIsClosedCommand
        {
            get
            {
                if (_manageSalesIsClosedCommand == null)
                {
                    _manageSalesIsClosedCommand = new DelegateCommand(param =>
                    {
                        ManageSalesIsClosed(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanManageSalesIsClosed(param as OrderRowItem);
                    });
                }
                return _manageSalesIsClosedCommand;
            }
        }

        private DelegateCommand _openOrderNotesSummaryCommand;
        public DelegateCommand OpenOrderNotesSummaryCommand
        {
            get
            {
                if (_openOrderNotesSummaryCommand == null)
                {
                    // This command uses a direct cast rather than "as". A null parameter still
                    // passes through as null, but a parameter of any other type throws
                    // InvalidCastException in both lambdas.
                    _openOrderNotesSummaryCommand = new DelegateCommand(param =>
                    {
                        OpenOrderNotesSummary((OrderRowItem)param);
                    },
                    param =>
                    {
                        return CanOpenOrderNotesSummary((OrderRowItem)param);
                    });
                }
                return _openOrderNotesSummaryCommand;
            }
        }

        private DelegateCommand _bomShippedRecapCommand;
        public DelegateCommand OpenBomShippedRecapCommand
        {
            get
            {
                if (_bomShippedRecapCommand == null)
                {
                    // Execute unboxes the parameter straight to int, while the predicate casts it
                    // to int?. The predicate therefore also receives a null parameter as null, and
                    // Execute requires a boxed int.
                    _bomShippedRecapCommand = new DelegateCommand(param =>
                    {
                        OpenBomShippedRecap((int)param);
                    },
                    param =>
                    {
                        return CanOpenBomShippedRecap((int?)param);
                    });
                }
                return _bomShippedRecapCommand;
            }
        }

        private DelegateCommand _viewStatusCommand;
        public DelegateCommand ViewStatusCommand
        {
            get
            {
                if (_viewStatusCommand == null)
                {
                    _viewStatusCommand = new DelegateCommand(param =>
                    {
                        ViewStatus(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanViewStatus(param as OrderRowItem);
                    });
                }
                return _viewStatusCommand;
            }
        }

        private DelegateCommand _viewAttachmentsCommand;
        public DelegateCommand ViewAttachmentsCommand
        {
            get
            {
                if (_viewAttachmentsCommand == null)
                {
                    _viewAttachmentsCommand = new DelegateCommand(param =>
                    {
                        ViewAttachments(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanViewAttachments(param as OrderRowItem);
                    });
                }
                return _viewAttachmentsCommand;
            }
        }

        private DelegateCommand _openDeliveriesCommand;
        public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                if (_openDeliveriesCommand == null)
                {
                    _openDeliveriesCommand = new DelegateCommand(param =>
                    {
                        OpenDeliveries(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanOpenDeliveries(param as OrderRowItem);
                    });
                }
                return _openDeliveriesCommand;
            }
        }

        private DelegateCommand _viewCustomerReferencesCommand;
        public DelegateCommand ViewCustomerReferencesCommand
        {
            get
            {
                if (_viewCustomerReferencesCommand == null)
                {
                    // There is no predicate here, so the command is always enabled. The parameter
                    // must be a boxed int for the unboxing to succeed.
                    _viewCustomerReferencesCommand = new DelegateCommand(param =>
                    {
                        ViewCustomerReferences((int)param);
                    });
                }
                return _viewCustomerReferencesCommand;
            }
        }

        private DelegateCommand _openFinalCommand;
        public DelegateCommand OpenFinalCommand
        {
            get
            {
                if (_openFinalCommand == null)
                {
                    _openFinalCommand = new DelegateCommand(param =>
                    {
                        OpenFinal(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanOpenFinal(param as OrderRowItem);
                    });
                }
                return _openFinalCommand;
            }
        }

        private DelegateCommand _viewPalletsCommand;
        public DelegateCommand ViewPalletsCommand
        {
            get
            {
                if (_viewPalletsCommand == null)
                {
                    _viewPalletsCommand = new DelegateCommand(param =>
                    {
                        ViewPallets(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanViewPallets(param as OrderRowItem);
                    });
                }
                return _viewPalletsCommand;
            }
        }

        private DelegateCommand _viewConsumedPalletsCommand;
        public DelegateCommand ViewConsumedPalletsCommand
        {
            get
            {
                if (_viewConsumedPalletsCommand == null)
                {
                    _viewConsumedPalletsCommand = new DelegateCommand(param =>
                    {
                        ViewConsumedPallets(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanViewConsumedPallets(param as OrderRowItem);
                    });
                }
                return _viewConsumedPalletsCommand;
            }
        }

        private DelegateCommand _exportOrderStatusCommand;
        public DelegateCommand ExportOrderStatusCommand
        {
            get
            {
                if (_exportOrderStatusCommand == null)
                {
                    _exportOrderStatusCommand = new DelegateCommand(param =>
                    {
                        ExportOrderStatus(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanExportOrderStatus(param as OrderRowItem);
                    });
                }
                return _exportOrderStatusCommand;
            }
        }

        private DelegateCommand _printSelectedOrdersStatusCommand;
        public DelegateCommand PrintSelectedOrdersStatusCommand
        {
            get
            {
                if (_printSelectedOrdersStatusCommand == null)
                {
                    // The parameter is ignored by both lambdas. The action and its check work on
                    // state held by the view model, not on a single row.
                    _printSelectedOrdersStatusCommand = new DelegateCommand(param =>
                    {
                        PrintSelectedOrdersStatus();
                    },
                    param =>
                    {
                        return CanPrintSelectedOrdersStatus();
                    });
                }
                return _printSelectedOrdersStatusCommand;
            }
        }

        private DelegateCommand _showProductionOrderRowRecapCommand;
        public DelegateCommand ShowProductionOrderRowRecapCommand
        {
            get
            {
                if (_showProductionOrderRowRecapCommand == null)
                {
                    _showProductionOrderRowRecapCommand = new DelegateCommand(param =>
                    {
                        ShowProductionOrderRowRecap(param as OrderRowItem );
                    },
                    param =>
                    {
                        return CanShowProductionOrderRowRecap(param as OrderRowItem);
                    });
                }
                return _showProductionOrderRowRecapCommand;
            }
        }

        private DelegateCommand _openProductionMaterialsCommand;
        public DelegateCommand OpenProductionMaterialsCommand
        {
            get
            {
                if (_openProductionMaterialsCommand == null)
                {
                    _openProductionMaterialsCommand = new DelegateCommand(param =>
                    {
                        OpenProductionMaterials(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanOpenProductionMaterials(param as OrderRowItem);
                    });
                }
                return _openProductionMaterialsCommand;
            }
        }

        private DelegateCommand _openOrderTransfersCommand;
        public DelegateCommand OpenOrderTransfersCommand
        {
            get
            {
                if (_openOrderTransfersCommand == null)
                {
                    _openOrderTransfersCommand = new DelegateCommand(param =>
                    {
                        OpenOrderTransfers();
                    },
                    param =>
                    {
                        return CanOpenOrderTransfers();
                    });
                }
                return _openOrderTransfersCommand;
            }
        }

        private DelegateCommand _viewBomCommand;
        public DelegateCommand ViewBomCommand
        {
            get
            {
                if (_viewBomCommand == null)
                {
                    _viewBomCommand = new DelegateCommand(param =>
                    {
                        ViewBom(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanViewBom(param as OrderRowItem);
                    });
                }
                return _viewBomCommand;
            }
        }

        private DelegateCommand _openDynapackIOexpectantORderRowsCommand;
        public DelegateCommand OpenDynapackIOexpectantORderRowsCommand
        {
            get
            {
                if (_openDynapackIOexpectantORderRowsCommand == null)
                {
                    _openDynapackIOexpectantORderRowsCommand = new DelegateCommand(param =>
                    {
                        OpenDynapackIOExpectantOrderRows();
                    },
                    param =>
                    {
                        return CanOpenDynapackIOExpectantOrderRows();
                    });
                }
                return _openDynapackIOexpectantORderRowsCommand;
            }
        }

        private DelegateCommand _openDynaOrdOrdersCommand;
        public DelegateCommand OpenDynaOrdOrdersCommand
        {
            get
            {
                if (_openDynaOrdOrdersCommand == null)
                {
                    _openDynaOrdOrdersCommand = new DelegateCommand(param =>
                    {
                        OpenDynaOrdOrders();
                    },
                    param =>
                    {
                        return CanOpenDynaOrdOrders();
                    });
                }
                return _openDynaOrdOrdersCommand;
            }
        }

        private DelegateCommand _ppenContractCommand;
        public DelegateCommand OpenContractCommand
        {
            get
            {
                if (_ppenContractCommand == null)
                {
                    _ppenContractCommand = new DelegateCommand(param =>
                    {
                        OpenContract(param as OrderRowItem);
                    },
                    param =>
                    {
                        return CanOpenContract(param as OrderRowItem);
                    });
                }
                return _ppenContractCommand;
            }
        }

        public bool ShowOrderRowsList
        {
            get;
            set;
        }

        public bool ShouldLoadAdvancedFilter { get; set; } = true;
        /// <summary>
        /// Both flags default to true. With shouldBuildList false, the list stays empty until
        /// BuildList is called later.
        /// </summary>
        public OrderRowsViewListViewModel(bool shouldLoadAdvancedFilter = true, bool shouldBuildList = true)
        {
            // The export view model receives the shared ItemsCollection and whatever value the
            // filter field holds at this moment.
            BaseViewExportViewModel = new OrderRowsViewExportViewModel(ItemsCollection, _OrderRowsViewFilterViewModel);
            ShouldLoadAdvancedFilter = shouldLoadAdvancedFilter;
            // Clearing the field means the lazy FilterViewModel getter, which now sees the flag as
            // false, keeps returning null.
            if(!ShouldLoadAdvancedFilter)
                _OrderRowsViewFilterViewModel = null;
            
            if (shouldBuildList)
                BuildList();
        }

        /// <summary>
        /// Export needs no load in progress plus the Excel export permission. Guests are allowed
        /// only in the Apis or Calrafen customisations, and only when they are also sales agents.
        /// </summary>
        public override bool CanExport()
        {
            return !IsLoading && CanExportExcelPermission && (!SessionHandler.IsUserGuest || ((CustomizedCode.IsApis() || CustomizedCode.IsCalrafen()) && SessionHandler.IsUserSalesAgent));
        }

        /// <summary>
        /// Returns a deferred query without running it, even though the method is declared async.
        /// The context is created here and not disposed, because the returned query still runs
        /// against it when it is enumerated.
        /// </summary>
        public override async Task<IQueryable<OrderRowItem>> Build(CancellationToken currentCancellationToken, System.Linq.Expressions.Expression<Func<OrderRowItem, bool>> whereExpression, int skip, int take)
        {
            ViewsDbContext viewsDbContext;
            IQueryable<OrderRowItem> query;
            viewsDbContext = new ViewsDbContext(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString);

            // The query starts from the OrderRowsEditableList view and applies the caller's where
            // expression, if any, before ordering and paging.
            query = viewsDbContext.OrderRowsEditableList;
            if (whereExpression != null)
            {
                query = query.Where(whereExpression);
            }
            // Entity Framework only accepts Skip on an ordered query, so the query is ordered by
            // the composite key before paging, and every page follows the same order.
            query = query.OrderBy(x => x.Id).ThenBy(x => x.Id2).ThenBy(x => x.Id3);
            // A value of zero or less means no paging on that side. For example, skip 50 and take
            // 25 yield rows 51 to 75 in key order, while skip 0 and take 0 return every filtered
            // row.
            if (skip > 0)
            {
                query = query.Skip(skip);
            }
            if (take > 0)
            {
                query = query.Take(take);
            }
            return query;
        }

        /// <summary>
        /// Refreshes rows that are already in ItemsCollection with fresh database values for the
        /// query that built them. It never adds or removes rows.
        /// </summary>
        public override async Task OnBuildListCompleted(IQueryable<OrderRowItem> usedQuery, CancellationToken currentCancellationToken)
        {
            // Dispatcher.Invoke runs the assignment synchronously on the window's UI thread, so
            // code bound to IsLoading observes the change from that thread.
            CurrentWindow.Dispatcher.Invoke(() => { IsLoading = true; });

            using (var dbContext = new ERP.Database.Views.ViewsDbContext(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // Enumerating the deferred query runs it against the database again. AsNoTracking
                // gives detached copies whose values are only read here.
                foreach (var orderRowItem in await usedQuery.AsNoTracking().ToListAsync(currentCancellationToken))
                {
                    // The short delay yields between rows and checks the token. A cancellation
                    // throws out of the loop before IsLoading is reset below.
                    await Task.Delay(1, currentCancellationToken);
                    // Rows are matched on the three-part key Id, Id2, Id3. A database row with no
                    // match in the collection is skipped.
                    var line = ItemsCollection.Where(x => x.Id == orderRowItem.Id && x.Id2 == orderRowItem.Id2 && x.Id3 == orderRowItem.Id3).FirstOrDefault();

                    if (line != null)
                    {
                        // Every writable property is copied by name from the fresh row to the
                        // displayed row, and each copy raises its own change notification, so
                        // bindings refresh column by column. Both objects are OrderRowItem, so the
                        // lookup by name on the displayed row finds each property.
                        foreach (PropertyInfo pi in orderRowItem.GetType().GetProperties().Where(x => x.CanWrite))
                        {
                            line.GetType().GetProperty(pi.Name).SetValue(line, orderRowItem.GetType().GetProperty(pi.Name).GetValue(orderRowItem));
                            line.NotifyPropertyChanged(pi.Name);
                        }
                    }
                }
            }

            // Reached only when the loop completes without throwing.
            CurrentWindow.Dispatcher.Invoke(() => { IsLoading = false; });
        }

        public override Task OnValidationTickElapsed()
        {
            // Reading each property also creates its command if it has not been created yet.
            // Raising CanExecuteChanged makes bound controls call the predicate again, so enabled
            // states follow selection and data changes on each timer tick.
            OpenDeliveriesCommand.RaiseCanExecuteChanged();
            ViewStatusCommand.RaiseCanExecuteChanged();
            ViewConsumedPalletsCommand.RaiseCanExecuteChanged();
            ViewPalletsCommand.RaiseCanExecuteChanged();
            ExportOrderStatusCommand.RaiseCanExecuteChanged();
            OpenOrderTransfersCommand.RaiseCanExecuteChanged();
            ViewAttachmentsCommand.RaiseCanExecuteChanged();
            ManageProductionIsClosedCommand.RaiseCanExecuteChanged();
            ManageSalesIsClosedCommand.RaiseCanExecuteChanged();
            PrintSelectedOrdersStatusCommand.RaiseCanExecuteChanged();
            ShowProductionOrderRowRecapCommand.RaiseCanExecuteChanged();
            OpenProductionMaterialsCommand.RaiseCanExecuteChanged();
            ViewBomCommand.RaiseCanExecuteChanged();
            OpenBomShippedRecapCommand.RaiseCanExecuteChanged();
            OpenOrderNotesSummaryCommand.RaiseCanExecuteChanged();
            OpenContractCommand.RaiseCanExecuteChanged();
            OpenFinalCommand.RaiseCanExecuteChanged();
            ManageShouldSyncCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// The parameter is an add-type key from AddTypes. The method is async void, so the caller
        /// cannot await it and does not see its exceptions.
        /// </summary>
        public override async void Add(object param)
        {
            // With no key, the ManufacturingInformations.FactoryType setting decides: exactly
            // "sheetsfactory" selects SheetsAdd, and any other value selects CasesAdd.
            if(param == null)
                param = AppSettings.GetValue("ManufacturingInformations.FactoryType") == "sheetsfactory" ? "SheetsAdd" : "CasesAdd";

            DynaWindow window;
            // The key is compared with ToString, so any object whose text matches a case label
            // selects that window. CasesAdd and RollCutAdd open a maximized AddWindow with manual
            // sizing over a new Order.
            switch (param.ToString())
            {
                case "CasesAdd":
                    window = new AddWindow(new CasesOrderAdd(null, new OrderModel(new Order())), false);
                    window.WindowState = System.Windows.WindowState.Maximized;

                    window.SizeToContent = System.Windows.SizeToContent.Manual;
                    WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label");
                    break;
                case "RollCutAdd":
                    window = new AddWindow(new RollCutOrderAdd(null, new OrderModel(new Order())), false);
                    window.WindowState = System.Windows.WindowState.Maximized;
                    window.SizeToContent = System.Windows.SizeToContent.Manual;
                    WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label");
                    break;
                // The multi-BOM control gets this view model's DbContext and is hosted in a
                // centered Child window rather than a maximized one.
                case "MultiBomAdd":
                    CasesOrderFromMultiBomAdd myControl = new CasesOrderFromMultiBomAdd(null, DbContext);
                    var mywindow = new Child(myControl);
                    mywindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    WindowsManager.OpenWindow(mywindow, "Orders.OrderAdd.Title.Label");
                    break;
                case "SheetsAdd":
                    // Looks for an order that is not deleted and whose document number equals
                    // DynaSheetsOrderModel.EmptyDocumentNumber. FirstOrDefault yields the default
                    // id when there is none.
                    var id = DbContext.Orders.Where(x => x.DocumentNumber == DynaSheetsOrderModel.EmptyDocumentNumber && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    // With no such order, a new sheets order is opened for adding, and onClosing
                    // runs when its window closes.
                    if (MathExtensions.IsNullOrZero(id))
                    {
                        window = new AddWindow(new DynaSheetsOrderAdd(null, new DynaSheetsOrderModel(new Order()), false), false);
                        window.WindowState = System.Windows.WindowState.Maximized;
                        window.SizeToContent = System.Windows.SizeToContent.Manual;
                        WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label", onClosing);
                    }
                    else if (await LockHelpers.LockedAlert(id, "Order"))
                    {
                        // Reached only when the awaited LockHelpers.LockedAlert returns true for
                        // the found id. In that case, the existing order opens in an edit window
                        // with OnEditWindowClosing, and otherwise no window opens.
                        window = new EditWindow(new DynaSheetsOrderEdit(null, id, false), false);
                        window.WindowState = System.Windows.WindowState.Maximized;
                        window.SizeToContent = System.Windows.SizeToContent.Manual;
                        WindowsManager.OpenWindow(window, "Orders.OrderEdit.Title.Label", OnEditWindowClosing);
                    }
                    break;
                // Any unrecognised key opens the same cases add window as CasesAdd.
                default:
                    window = new AddWindow(new CasesOrderAdd(null, new OrderModel(new Order())), false);
                    window.WindowState = System.Windows.WindowState.Maximized;
                    window.SizeToContent = System.Windows.SizeToContent.Manual;
                    WindowsManager.OpenWindow(window, "Orders.OrderAdd.Title.Label");
                    break;
            }
        }


        /// <summary>
        /// The row's Id and TypeId select the view window, and a null TypeId is passed as 0.
        /// </summary>
        public override void View(OrderRowItem orderRowItem)
        {
            WindowsManager.OpenWindow(GetViewWindow(orderRowItem.Id, orderRowItem.TypeId.GetValueOrDefault()), "Orders.OrderView.Title.Label");
        }

        private bool disposedValue;
    }
}
