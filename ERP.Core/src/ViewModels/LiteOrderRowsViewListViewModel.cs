/*
 * Drives the lite order rows list: a list view model over LiteOrderRowItem rows that adds per-row
 * commands for BOMs, statuses, deliveries, pallets, recaps, attachments and materials, toggles for
 * closed and sync flags, importer windows and a batch print of order statuses. Each command is
 * created lazily as a DelegateCommand whose lambdas cast the command parameter and forward to a
 * paired Can/Do method, and OnValidationTickElapsed re-raises their can-execute state so buttons
 * follow the current row. Most row actions hand the ids to shared static helpers on
 * OrderRowsViewListViewModel, OrderWindowActionsViewModel and related models, and open windows
 * through WindowsManager. Database writes use either a short-lived ErpDatabaseContainer per action
 * or the inherited DbContext. Sheets-order add and edit windows get closing handlers that save the
 * order on close or ask before discarding a stored draft.
 */
#nullable enable

using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BomShippedRecap;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.LiteOrders;
using ERP.Core.UserControls.Orders;
using ERP.Core.UserControls.OrderRecap;
using ERP.Core.UserControls.OrderTransfers;
using ERP.Core.UserControls.RollCutOrders;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.LiteOrderRowsView;
using ERP.Core.ViewModels.OrderRecap;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.Orders;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using FluentValidation;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DynaConnect.WebOrd;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation.Results;
using Application = System.Windows.Application;
using ProductionOrderRowModel = ERP.Core.Models.ProductionOrderRowModel;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// List view model for LiteOrderRowItem rows; filtering, loading and export plumbing come from
    /// the generic base, and this class adds the row actions and add/edit/view windows.
    /// </summary>
    public class LiteOrderRowsViewListViewModel: BomsViews.BaseViewListViewModel<LiteOrderRowItem>
    {
        /// <summary>
        /// Backing field for FilterViewModel; the constructor also hands its current value to the
        /// export view model.
        /// </summary>
        public LiteOrderRowsViewFilterViewModel? _orderRowsViewFilterViewModel;
        private UserControl? _editableListActions;
        private UserControl? _editableListSelectableActions;
        /// <summary>
        /// Cached add menu entries; filled on the first read of AddTypes and reused afterwards.
        /// </summary>
        private List<AddType>? _addTypes;
        private DelegateCommand? _viewBomCommand;
        private DelegateCommand? _viewStatusCommand;
        private DelegateCommand? _openDeliveriesCommand;
        private DelegateCommand? _viewPalletsCommand;
        private DelegateCommand? _showProductionOrderRowRecapCommand;
        private DelegateCommand? _exportOrderStatusCommand;
        private DelegateCommand? _viewAttachmentsCommand;
        private DelegateCommand? _openProductionMaterialsCommand;
        private DelegateCommand? _openBomShippedRecapCommand;
        private DelegateCommand? _openOrderNotesSummaryCommand;
        private DelegateCommand? _manageProductionIsClosedCommand;
        private DelegateCommand? _manageSalesIsClosedCommand;
        private DelegateCommand? _manageShouldSyncCommand;
        private DelegateCommand? _openDynapackIOexpectantOrderRowsCommand;
        private DelegateCommand? _openDynaOrdOrdersCommand;
        private DelegateCommand? _openOrderTransfersCommand;
        private DelegateCommand? _printSelectedOrdersStatusCommand;
        /// <summary>
        /// Guard so the body of Dispose runs its own clean-up at most once.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Exposes BomModel's static switch through the instance so bindings on this list can read
        /// it.
        /// </summary>
        public bool ShouldSwitchWidthLengthKeys => BomModel.ShouldSwitchWidthLengthKeys;

        public override BaseViewFilterViewModel<LiteOrderRowItem> FilterViewModel
        {
            // Created on first read and cached in the field; the filter is given this view model's
            // BuildList method as a delegate.
            get { return _orderRowsViewFilterViewModel ??= new LiteOrderRowsViewFilterViewModel(BuildList); }
        }

        public override UserControl EditableListActions { get { return _editableListActions ??= new LiteOrdersEditableListActions(); } }

        /// <summary>
        /// Built with this instance, unlike EditableListActions, which is created without a
        /// reference to the view model.
        /// </summary>
        public override UserControl EditableListSelectableActions { get { return _editableListSelectableActions ??= new LiteOrdersViewListSelectableActions(this); } }

        public override List<AddType> AddTypes
        {
            get
            {
                // The list is built once per instance, so the installation checks below run only
                // on the first read.
                if (_addTypes == null)
                {
                    _addTypes = [];

                    // The checks are additive, not exclusive: an integrated factory matches this
                    // block and the sheets block, so it gets the cases, multi-BOM and sheets
                    // entries, plus roll-cut if IsRollsFactory also holds. The second argument is
                    // the key that Add switches on.
                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsBoxFactory() || InstallationUtils.IsBagsFactory() || InstallationUtils.IsFoldingCartonFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.OrderAdd.Text"), "CasesAdd", PackIconKind.PlusCircle));
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.OrderFromMultiBomAdd.Text"), "MultiBomAdd", PackIconKind.PlaylistPlus));
                    }

                    if (InstallationUtils.IsIntegratedFactory() || InstallationUtils.IsSheetsFactory())
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.SheetsOrderAdd.Text"), "SheetsAdd", PackIconKind.PlusCircleMultiple));
                    }

                    // Roll-cut ordering is offered only when the installation reports a rolls
                    // factory.
                    if (InstallationUtils.IsRollsFactory())
                        _addTypes.Add(new AddType(App.Resources.GetByKey("Views.MainWindow.Menu.Items.RollCutOrderAdd.Text"), "RollCutAdd", PackIconKind.FileWordBoxOutline));
                }

                return _addTypes;
            }
        }

        public DelegateCommand ViewBomCommand
        {
            get
            {
                // Most row commands below follow this pattern: the parameter is cast with 'as', so
                // a null or non-row parameter becomes null, the Can method returns false for it
                // and the command stays disabled.
                return _viewBomCommand ??= new DelegateCommand(param =>
                {
                    ViewBom(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanViewBom(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ViewStatusCommand
        {
            get
            {
                return _viewStatusCommand ??= new DelegateCommand(param =>
                {
                    ViewStatus(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanViewStatus(param as LiteOrderRowItem);
                });
            }
        }

         public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                return _openDeliveriesCommand ??= new DelegateCommand(param =>
                {
                    OpenDeliveries(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanOpenDeliveries(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ViewPalletsCommand
        {
            get
            {
                return _viewPalletsCommand ??= new DelegateCommand(param =>
                {
                    ViewPallets(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanViewPallets(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ShowProductionOrderRowRecapCommand
        {
            get
            {
                return _showProductionOrderRowRecapCommand ??= new DelegateCommand(param =>
                {
                    ShowProductionOrderRowRecap(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanShowProductionOrderRowRecap(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ExportOrderStatusCommand
        {
            get
            {
                return _exportOrderStatusCommand ??= new DelegateCommand(param =>
                {
                    ExportOrderStatus(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanExportOrderStatus(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ViewAttachmentsCommand
        {
            get
            {
                return _viewAttachmentsCommand ??= new DelegateCommand(param =>
                {
                    ViewAttachments(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanViewAttachments(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand OpenProductionMaterialsCommand
        {
            get
            {
                return _openProductionMaterialsCommand ??= new DelegateCommand(param =>
                {
                    OpenProductionMaterials(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanOpenProductionMaterials(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand OpenBomShippedRecapCommand
        {
            get
            {
                // This command takes an int id rather than a row: can-execute casts it to int?, so
                // a null parameter reaches CanOpenBomShippedRecap as null and disables it, and
                // execute unboxes it only once that check has passed.
                return _openBomShippedRecapCommand ??= new DelegateCommand(id =>
                {
                    OpenBomShippedRecap((int)id!);
                }, id =>
                {
                    return CanOpenBomShippedRecap((int?)id);
                });
            }
        }

        public DelegateCommand OpenOrderNotesSummaryCommand
        {
            get
            {
                // Uses direct casts instead of 'as'; a null parameter passes through the cast and
                // CanOpenOrderNotesSummary returns false for it.
                return _openOrderNotesSummaryCommand ??= new DelegateCommand(param =>
                {
                    OpenOrderNotesSummary((LiteOrderRowItem)param!);
                }, param =>
                {
                    return CanOpenOrderNotesSummary((LiteOrderRowItem)param!);
                });
            }
        }

        public DelegateCommand ManageProductionIsClosedCommand
        {
            get
            {
                return _manageProductionIsClosedCommand ??= new DelegateCommand(param =>
                {
                    ManageProductionIsClosed(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanManageProductionIsClosed(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ManageSalesIsClosedCommand
        {
            get
            {
                return _manageSalesIsClosedCommand ??= new DelegateCommand(param =>
                {
                    ManageSalesIsClosed(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanManageSalesIsClosed(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand ManageShouldSyncCommand
        {
            get
            {
                return _manageShouldSyncCommand ??= new DelegateCommand(param =>
                {
                    ManageShouldSync(param as LiteOrderRowItem);
                }, param =>
                {
                    return CanManageShouldSync(param as LiteOrderRowItem);
                });
            }
        }

        public DelegateCommand OpenDynapackIOexpectantOrderRowsCommand
        {
            get
            {
                // The parameter is ignored; availability depends only on a setting and the user
                // type.
                return _openDynapackIOexpectantOrderRowsCommand ??= new DelegateCommand(param =>
                {
                    OpenDynapackIOExpectantOrderRows();
                }, param =>
                {
                    return CanOpenDynapackIOExpectantOrderRows();
                });
            }
        }

        public DelegateCommand OpenDynaOrdOrdersCommand
        {
            get
            {
                return _openDynaOrdOrdersCommand ??= new DelegateCommand(param =>
                {
                    OpenDynaOrdOrders();
                }, param =>
                {
                    return CanOpenDynaOrdOrders();
                });
            }
        }

        public DelegateCommand OpenOrderTransfersCommand
        {
            get
            {
                return _openOrderTransfersCommand ??= new DelegateCommand(param =>
                {
                    OpenOrderTransfers();
                }, param =>
                {
                    return CanOpenOrderTransfers();
                });
            }
        }

        public DelegateCommand PrintSelectedOrdersStatusCommand
        {
            get
            {
                // The parameter is ignored; the rows to print are read from the IsSelected flags
                // in ItemsCollection.
                return _printSelectedOrdersStatusCommand ??= new DelegateCommand(param =>
                {
                    PrintSelectedOrdersStatus();
                }, param =>
                {
                    return CanPrintSelectedOrdersStatus();
                });
            }
        }

        public LiteOrderRowsViewListViewModel(bool buildList = true)
        {
            // The export view model shares the collection this list fills; the filter is passed as
            // the field currently holds it, and the FilterViewModel getter is what creates it.
            BaseViewExportViewModel = new LiteOrderRowsViewExportViewModel(ItemsCollection!, _orderRowsViewFilterViewModel);

            // With buildList false nothing is queried during construction, and the list stays
            // empty until BuildList is called.
            if (buildList)
                BuildList();
        }

        public override bool CanExport()
        {
            // && binds tighter than ||, so this reads: not loading, export permission, and either
            // not a guest or a guest sales agent on one of the two customized installations. A
            // guest who is not a sales agent cannot export on any installation.
            return !IsLoading && CanExportExcelPermission && (!SessionHandler.IsUserGuest || (CustomizedCode.IsApis() || CustomizedCode.IsCalrafen()) && SessionHandler.IsUserSalesAgent);
        }
        /// <summary>
        /// Nothing runs after the base finishes building the list; the override leaves the result
        /// as the base produced it.
        /// </summary>
        public override async Task OnBuildListCompleted(IQueryable<LiteOrderRowItem> usedQuery, CancellationToken currentCancellationToken)
        {
        }

        public override Task OnValidationTickElapsed()
        {
            // Can-execute of these commands depends on fields of the bound row, on settings and on
            // the session, none of which raise CommandManager updates themselves, so the periodic
            // tick re-raises them before handing on to the base.
            ViewBomCommand.RaiseCanExecuteChanged();
            ViewStatusCommand.RaiseCanExecuteChanged();
            OpenDeliveriesCommand.RaiseCanExecuteChanged();
            ViewPalletsCommand.RaiseCanExecuteChanged();
            ExportOrderStatusCommand.RaiseCanExecuteChanged();
            ViewAttachmentsCommand.RaiseCanExecuteChanged();
            ManageProductionIsClosedCommand.RaiseCanExecuteChanged();
            ManageSalesIsClosedCommand.RaiseCanExecuteChanged();
            ShowProductionOrderRowRecapCommand.RaiseCanExecuteChanged();
            OpenProductionMaterialsCommand.RaiseCanExecuteChanged();
            OpenBomShippedRecapCommand.RaiseCanExecuteChanged();
            OpenOrderNotesSummaryCommand.RaiseCanExecuteChanged();
            OpenOrderTransfersCommand.RaiseCanExecuteChanged();
            PrintSelectedOrdersStatusCommand.RaiseCanExecuteChanged();
            ManageShouldSyncCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public override async void Add(object param)
        {
            if (param == null)
            {
                // A null parameter falls back by installation: only the exact setting value
                // "sheetsfactory" selects SheetsAdd; any other value, including none, selects
                // CasesAdd.
                param = AppSettings.GetValue("ManufacturingInformations.FactoryType") == "sheetsfactory" ? "SheetsAdd" : "CasesAdd";
            }

            switch (param.ToString())
            {
                case "CasesAdd":
                    // Each add window starts from a new, unsaved Order wrapped in a model;
                    // SizeToContent is set to Manual so the window keeps its maximized size
                    // instead of sizing to its content.
                    var caseOrderAddWindow = new AddWindow(new CasesOrderAdd(null, new OrderModel(new Order())));
                    caseOrderAddWindow.WindowState = WindowState.Maximized;
                    caseOrderAddWindow.SizeToContent = SizeToContent.Manual;
                    WindowsManager.OpenWindow(caseOrderAddWindow, "Orders.OrderAdd.Title.Label");
                    break;
                case "RollCutAdd":
                    var rollCutOrderAddWindow = new AddWindow(new RollCutOrderAdd(null, new OrderModel(new Order())));
                    rollCutOrderAddWindow.WindowState = WindowState.Maximized;
                    rollCutOrderAddWindow.SizeToContent = SizeToContent.Manual;
                    WindowsManager.OpenWindow(rollCutOrderAddWindow, "Orders.OrderAdd.Title.Label");
                    break;
                case "MultiBomAdd":
                    // The multi-BOM add works on the list's own DbContext and opens centered at
                    // its natural size, not maximized.
                    var caseOrderFromMultiBomAdd = new CasesOrderFromMultiBomAdd(null, DbContext);
                    var casesOrderFromMultiBomWindow = new Child(caseOrderFromMultiBomAdd);
                    casesOrderFromMultiBomWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    WindowsManager.OpenWindow(casesOrderFromMultiBomWindow, "Orders.OrderAdd.Title.Label");
                    break;
                case "SheetsAdd":
                    // Sheets orders reuse a pending draft: this looks for a non-deleted order
                    // still carrying the placeholder document number. When none exists
                    // FirstOrDefault returns the default id, which IsNullOrZero treats as absent,
                    // so the add branch runs.
                    var orderId = DbContext.Orders.Where(x => x.DocumentNumber == DynaSheetsOrderModel.EmptyDocumentNumber && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

                    if (!orderId.IsNullOrZero())
                    {
                        // An existing draft opens for editing only if LockedAlert grants the lock;
                        // otherwise Add returns without opening a window.
                        var canLock = await LockHelpers.LockedAlert(orderId, "Order");

                        if (!canLock)
                            return;

                        var sheetsOrderEditWindow = new EditWindow(new DynaSheetsOrderEdit(null, orderId, false), false);
                        sheetsOrderEditWindow.WindowState = WindowState.Maximized;
                        sheetsOrderEditWindow.SizeToContent = SizeToContent.Manual;
                        // A reopened draft closes through OnEditWindowClosing, which may save it,
                        // while a new draft goes through onClosing, which may also delete it.
                        WindowsManager.OpenWindow(sheetsOrderEditWindow, "Orders.OrderEdit.Title.Label", OnEditWindowClosing);
                    }
                    else
                    {
                        var sheetsOrderAddWindow = new AddWindow(new DynaSheetsOrderAdd(null, new DynaSheetsOrderModel(new Order())));
                        sheetsOrderAddWindow.WindowState = WindowState.Maximized;
                        sheetsOrderAddWindow.SizeToContent = SizeToContent.Manual;
                        WindowsManager.OpenWindow(sheetsOrderAddWindow, "Orders.OrderAdd.Title.Label", onClosing);
                    }
                    break;
                default:
                    // Any key not listed above opens the same cases add window as CasesAdd.
                    var orderWindow = new AddWindow(new CasesOrderAdd(null, new OrderModel(new Order())));
                    orderWindow.WindowState = WindowState.Maximized;
                    orderWindow.SizeToContent = SizeToContent.Manual;
                    WindowsManager.OpenWindow(orderWindow, "Orders.OrderAdd.Title.Label");
                    break;
            }
        }

        /// <summary>
        /// Closing handler for the sheets add window: it either saves the order on close or, for a
        /// stored order still carrying the placeholder number, cancels the close and asks whether
        /// to drop it.
        /// </summary>
        public static async void onClosing(object? sender, CancelEventArgs e)
        {
            var window = sender as AddWindow;
            var context = window!.DataContext as DynaSheetsOrderAddViewModel;

            // Two cases close normally: the order has no id yet, or its number has moved away from
            // the placeholder. The else branch is a stored order still holding the placeholder
            // number, that is a draft that was never given a real number.
            if (context!.Model.Entity.Id.IsNullOrZero() || context.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber)
            {
                // Saves on close only if the user has not saved already, the number is not a
                // template still containing "###", and the model is not locked.
                if (context.Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber && !context.HasSaved
                && !context.Model.Entity.DocumentNumber.Contains("###") && !context.Model.IsLocked)
                    context.Model.Save(context.DbContext);
            }
            else
            {
                // Cancel must be set before the first await: the Closing event reads it as soon as
                // the handler returns at that await, so setting it afterwards would not stop the
                // close.
                e.Cancel = true;

                var options = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                var result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, options);

                if (result == MessageDialogResult.Affirmative)
                {
                    // The draft is deleted through a new context built from the selected
                    // connection string and disposed right after the delete.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Model.Delete(dbContext);
                    }

                    // Unsubscribing first keeps Close from re-entering this handler and showing
                    // the prompt a second time.
                    window.Closing -= onClosing;
                    window.Close();
                }
            }
        }

        public override async void Edit(LiteOrderRowItem orderRowItem)
        {
            // Only sheets orders are locked before editing; other order types open their edit
            // window without a lock check.
            if (orderRowItem.TypeId == OrderModel.SheetsOrderId)
            {
                var canLock = await LockHelpers.LockedAlert(orderRowItem.Id, "Order");

                if (!canLock)
                    return;
            }

            // The shared factory picks the edit window by TypeId; the item's Id is the same id
            // passed to the lock above.
            WindowsManager.OpenWindow(OrderRowsViewListViewModel.GetEditWindow(orderRowItem.Id, orderRowItem.TypeId), "Orders.OrderEdit.Title.Label", OnEditWindowClosing);
        }

        private async void OnEditWindowClosing(object? sender, CancelEventArgs e)
        {
            // Only sheets-order edit contexts are handled; this handler never cancels the close,
            // it can only save before the window goes.
            var window = sender as EditWindow;

            if (window!.DataContext is DynaSheetsOrderEditViewModel)
            {
                var context = window.DataContext as DynaSheetsOrderEditViewModel;

                // Same save rule as onClosing: not saved yet, no "###" in the number and not
                // locked.
                if (!context!.HasSaved && !context.Model.Entity.DocumentNumber.Contains("###") && !context.Model.IsLocked)
                    context.Model.Save(context.DbContext);
            }
        }
        
        public override void View(LiteOrderRowItem orderRowItem)
        {
            var window = OrderRowsViewListViewModel.GetViewWindow(orderRowItem.Id, orderRowItem.TypeId);

            WindowsManager.OpenWindow(window, "Orders.OrderView.Title.Label");
        }

        public override void Undock(object param)
        {
            // Hosts a new LiteOrderRowsViewList control in a maximized child window, titled with
            // the orders list menu text.
            var window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new LiteOrderRowsViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.OrdersList.Text");
        }

        #region ViewBom

        public bool CanViewBom(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            // A BomId of null or 0 disables the command, so ViewBom's BomId!.Value is reached
            // through the command only with a real id.
            return !orderRowItem.BomId.IsNullOrZero();
        }

        public void ViewBom(LiteOrderRowItem orderRowItem)
        {
            BomsViewListViewModel.OpenEditWindow(orderRowItem.BomId!.Value);
        }

        #endregion ViewBom

        #region ViewStatus

        private bool CanViewStatus(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            // HasStatus null counts as no status. Example: HasStatus true and the shared check
            // passes, enabled; HasStatus false, disabled without asking the shared check.
            if (orderRowItem.HasStatus != null)
                return orderRowItem.HasStatus.Value && OrderWindowActionsViewModel.CanViewStatus(orderRowItem.ProductionOrderRowId);

            return false;
        }

        private async Task ViewStatus(LiteOrderRowItem orderRowItem)
        {
            // The status action works on the list's DbContext and this view's Window; the row is
            // then reloaded so the list shows what the status action changed.
            OrderWindowActionsViewModel.ViewStatus(orderRowItem.ProductionOrderRowId!.Value, DbContext, Window);
            await RefreshItem(orderRowItem);
        }

        #endregion ViewStatus

        #region OpenDeliveries

        public bool CanOpenDeliveries(LiteOrderRowItem? orderRowItem)
        {
            // Only rows with a sales row id qualify, and closed sales rows are excluded; the !
            // read of SalesOrderRowIsClosed expects it to be set whenever SalesOrderRowId is.
            if (orderRowItem != null)
                if (orderRowItem.SalesOrderRowId.HasValue)
                    return !orderRowItem.SalesOrderRowIsClosed!.Value;

            return false;
        }

        private void OpenDeliveries(LiteOrderRowItem orderRowItem)
        {
            // The deliveries call gets its own context, which is disposed as soon as the call
            // returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                OrderRowsViewListViewModel.OpenDeliveries(orderRowItem.SalesOrderRowId!.Value, dbContext, Window);
            }
        }

        /// <summary>
        /// Closing handler for a deliveries window: it gathers validation errors, warnings and
        /// tolerance notes into one text, cancels the close whenever any check applies, and
        /// reissues the close only after the user confirms or when nothing needs to be shown.
        /// </summary>
        private static async void OnDeliveriesWindowClosing(object? sender, CancelEventArgs e)
        {
            var window = sender as Child;
            var salesRowItem = window!.DataContext as SalesOrderRowCollectionItemViewModel;
            var errors = string.Empty;

            // When the inner list reports errors, each delivery model is revalidated so its Errors
            // are current, and every message is prefixed with 1-based row and delivery numbers:
            // RowNumber 0 and Sequence 2 give "1.3: message".
            if (salesRowItem!.DeliveriesInnerEditableListViewModel!.HasErrors)
            {
                e.Cancel = true;
                // Raising HasErrors makes the bound view show the error state again.
                salesRowItem.DeliveriesInnerEditableListViewModel.NotifyPropertyChanged("HasErrors");

                foreach (var item in salesRowItem.DeliveriesInnerEditableListViewModel.DeliveryCollectionItemViewModels!.Select(x => x.Model))
                {
                    item.Validate();

                    foreach (var error in item.Errors)
                    {
                        // A newline is added only between entries, so the text never starts with
                        // an empty line at this point.
                        if (!string.IsNullOrEmpty(errors))
                            errors += Environment.NewLine;

                        errors += string.Format("{0}.{1}: {2}", salesRowItem.Model!.Entity.RowNumber + 1, item.Entity.Sequence + 1, error.ErrorMessage);
                    }
                }
            }

            // The row-level delivery validator runs even when the inner list had no errors, and
            // its messages join the same text.
            var salesValidationResult = salesRowItem.Model!.SalesOrderRowDeliveryValidator.Validate(salesRowItem.Model);

            if (salesValidationResult.Errors != null && salesValidationResult.Errors.Any())
            {
                e.Cancel = true;

                foreach (var error in salesValidationResult.Errors)
                {
                    if (!string.IsNullOrEmpty(errors))
                        errors += Environment.NewLine;

                    errors += error.ErrorMessage;
                }
            }

            // A non-empty text here means hard errors: the user may close and lose the changes;
            // answering No leaves the window open because Cancel was already set.
            if (!string.IsNullOrEmpty(errors))
            {
                var options = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                var result = await DialogManager.ShowMessageAsync(window, "Ci sono degli elementi non validi, le modifiche non verranno salvate. Chiudere?", errors, MessageDialogStyle.AffirmativeAndNegative, options);

                if (result == MessageDialogResult.Affirmative)
                {
                    window.Closing -= OnDeliveriesWindowClosing;
                    window.Close();
                }
            }
            else
            {
                // Warnings are checked only when there are no hard errors; they also cancel the
                // close and add their messages to the text.
                var warningValidationResult = salesRowItem.Model.SalesOrderRowDeliveryWarningValidator.Validate(salesRowItem.Model);

                if (warningValidationResult.Errors != null && warningValidationResult.Errors.Any())
                {
                    e.Cancel = true;

                    foreach (var error in warningValidationResult.Errors)
                    {
                        if (!string.IsNullOrEmpty(errors))
                            errors += Environment.NewLine;

                        errors += error.ErrorMessage;
                    }
                }

            // The close is cancelled before the tolerance queries, because the awaits that follow
            // return control to the Closing event before the result is known.
            if (ToleranceHelper.CanCheckSalesOrderRowDeliveries(salesRowItem!.Model.Entity))
            {
                e.Cancel = true;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    decimal? alreadyProduced;
                    // First check compares production against the ordered quantity; the produced
                    // amount then feeds the percentages, with a null produced amount counted as 0.
                    bool HasFlatSalesOrderRowToleranceWarning = await ToleranceHelper.HasProductionOrderRowToleranceWarning(salesRowItem.Model.Entity, salesRowItem.Model.Entity.Quantity, dbContext);
                    if (HasFlatSalesOrderRowToleranceWarning)
                    {
                        alreadyProduced = await ToleranceHelper.GetProductionOrderRowProduced(salesRowItem.Model.Entity, dbContext);
                        var flatSalesOrderRowToleranceWarning = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesRowItem.Model.Entity, alreadyProduced.GetValueOrDefault(), dbContext);
                        // Percentages are formatted with "N2", so 5 shows as 5.00 with the
                        // separators of the current culture.
                        errors += Environment.NewLine + Properties.Resources.Entities_Delivery_Properties_ProductedOutTolerance_Label + ". " + String.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, flatSalesOrderRowToleranceWarning.TolerancePercentage.ToString("N2"), flatSalesOrderRowToleranceWarning.CurrentPercentage.ToString("N2"));
                    }
                    // Second check compares what is already scheduled to send against the sales
                    // row's tolerance.
                    decimal alreadyScheduled = await ToleranceHelper.GetSalesOrderRowScheduledToSend(salesRowItem.Model.Entity, dbContext);
                    if (ToleranceHelper.HasSalesOrderRowToleranceWarning(salesRowItem.Model.Entity, alreadyScheduled, dbContext))
                    {
                        var salesOrderRowToleranceWarning = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesRowItem.Model.Entity, alreadyScheduled, dbContext);
                        errors += Environment.NewLine + Properties.Resources.Entities_Delivery_Properties_PlannedOutTolerance_Label + ". " + String.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label, salesOrderRowToleranceWarning.TolerancePercentage.ToString("N2"), salesOrderRowToleranceWarning.CurrentPercentage.ToString("N2"));
                    }
                }
            }

                // This prompt also appears when only a tolerance line was added and the validators
                // passed; the close was cancelled before the tolerance queries.
                if (!string.IsNullOrEmpty(errors))
                {
                    var options = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };

                    var result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.WarningContinue.Label"), errors, MessageDialogStyle.AffirmativeAndNegative, options);

                    // Yes unsubscribes and closes; No keeps the window open, since Cancel was set
                    // earlier in this handler.
                    if (result == MessageDialogResult.Affirmative)
                    {
                        window.Closing -= OnDeliveriesWindowClosing;
                        window.Close();
                    }
                }
                else if (e.Cancel)
                {
                    // Reached when a tolerance check cancelled the close but added no lines: the
                    // close is reissued after unsubscribing, so the window still closes without a
                    // prompt.
                    window.Closing -= OnDeliveriesWindowClosing;
                    window.Close();
                }
            }
        }

        #endregion OpenDeliveries

        #region ViewPallets

        private bool CanViewPallets(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            // Pallets are offered only when the row's HasPallets flag is set.
            return orderRowItem.HasPallets;
        }

        private void ViewPallets(LiteOrderRowItem orderRowItem)
        {
            ProductionOrderRowPalletsViewModel.OpenWindow(orderRowItem.ProductionOrderRowId!.Value);
        }

        #endregion ViewPallets

        #region ProductionOrderRowRecap

        public bool CanShowProductionOrderRowRecap(LiteOrderRowItem? orderRowItem)
        {
            // Customers and sessions without a user type cannot open the recap.
            var userType = SessionHandler.GetUserType();

            if (userType == null || userType is Customer)
                return false;

            return orderRowItem != null;
        }

        public void ShowProductionOrderRowRecap(LiteOrderRowItem? orderRowItem)
        {
            var window = new Child(new UserControls.OrderRecap.OrderRecap()
            {
                DataContext = new OrderRecapViewModel(orderRowItem!.ProductionOrderRowId, orderRowItem.SalesOrderRowId)
            })
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
            };

            // The title joins the recap label, FormattedDocumentNumber, " - ", the product label,
            // ProductCode, " : " and ProductDescription1.
            WindowsManager.OpenWindow(window, App.Resources.GetByKey("OrderRecap.OrderRecap.Title.Label") + " " + orderRowItem.FormattedDocumentNumber + " - "
            + App.Resources.GetByKey("Entities.Product.Properties.Product.Label") + " " + orderRowItem.ProductCode + " : " + orderRowItem.ProductDescription1);
        }

        #endregion ProductionOrderRowRecap

        #region ExportOrderStatus

        private bool CanExportOrderStatus(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            // The row exists but the decision rests with the shared helper, which receives the
            // production row id, possibly null.
            return OrderWindowActionsViewModel.CanExportOrderStatus(orderRowItem.ProductionOrderRowId);
        }

        private async void ExportOrderStatus(LiteOrderRowItem orderRowItem)
        {
            // Uses the application's main window as the dialog owner rather than this list's
            // Window.
            await OrderWindowActionsViewModel.ExportOrderStatusWithTemplateSelection(orderRowItem.ProductionOrderRowId!.Value, Application.Current.MainWindow as MetroWindow);
        }

        /// <summary>
        /// Static entry that needs only the item's DocumentNumber; it returns the confirmation
        /// export result unchanged, which may be null.
        /// </summary>
        public static async Task<List<string>?> WebSocketExportOrderStatus(LiteOrderRowItem item)
        {
            return await CasesOrderEditViewModel.ExportOrderConfirmationAsync(item.DocumentNumber);
        }

        public bool CanViewAttachments(LiteOrderRowItem? orderRowItem)
        {
            // Only the presence of a production row id counts here; a value of 0 still enables the
            // command, unlike the IsNullOrZero checks used by the closed-state commands.
            if (orderRowItem != null)
                return orderRowItem.ProductionOrderRowId.HasValue;

            return false;
        }

        public void ViewAttachments(LiteOrderRowItem orderRowItem)
        {
            OrderWindowActionsViewModel.ViewAttachments(orderRowItem.ProductionOrderRowId!.Value);
        }

        private bool CanOpenProductionMaterials(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            return OrderWindowActionsViewModel.CanOpenProductionMaterials(orderRowItem.ProductionOrderRowId);
        }

        private void OpenProductionMaterials(LiteOrderRowItem orderRowItem)
        {
            OrderWindowActionsViewModel.OpenProductionMaterials(orderRowItem.ProductionOrderRowId!.Value);
        }

        private bool CanOpenBomShippedRecap(int? id)
        {
            // Both null and 0 disable the command, so OpenBomShippedRecap receives a non-zero id
            // through it.
            return !id.IsNullOrZero();
        }

        private void OpenBomShippedRecap(int id)
        {
            var window = new Child(new UserControls.BomShippedRecap.BomShippedRecap(id, false));

            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Shippeds.Text");
        }

        private bool CanOpenOrderNotesSummary(LiteOrderRowItem? orderRowItem)
        {
            return orderRowItem != null;
        }

        private void OpenOrderNotesSummary(LiteOrderRowItem orderRowItem)
        {
            // A null OrderId falls back to 0 through GetValueOrDefault; the model is disposed when
            // the using block ends, after OpenWindow returns.
            using (var orderModel = new OrderModel(orderRowItem.OrderId.GetValueOrDefault(), DbContext, OrderModel.DefaultIncludes))
            {
                var window = new Child(new UserControls.CasesOrders.OrderNotesSummary(orderModel.Entity, DbContext, orderRowItem.ProductionOrderRowId, orderRowItem.SalesOrderRowId));

                WindowsManager.OpenWindow(window, "Entities.Bom.Properties.NotesSummary.Label");
            }
        }

        #endregion ExportOrderStatus

        #region Manage IsClosed

        private bool CanManageProductionIsClosed(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            // Needs a non-zero production row id and a known closed state; a null state disables
            // the toggle, so the ! reads in ManageProductionIsClosed have a value.
            if (!orderRowItem.ProductionOrderRowId.IsNullOrZero())
                return orderRowItem.ProductionOrderRowIsClosed.HasValue;

            return false;
        }

        private bool CanManageSalesIsClosed(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            if (!orderRowItem.SalesOrderRowId.IsNullOrZero())
                return orderRowItem.SalesOrderRowIsClosed.HasValue;

            return false;
        }

        private async void ManageProductionIsClosed(LiteOrderRowItem orderRowItem)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The row is loaded and tracked in this action's own context, so the later
                // SaveChangesAsync writes the change through the same context.
                var productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.Id == orderRowItem.ProductionOrderRowId).FirstAsync();

                var options = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                // The prompt names the opposite action: a closed row asks to reopen, an open row
                // asks to close.
                var message = orderRowItem.ProductionOrderRowIsClosed!.Value ? App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OpenMessage.Label") : App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.CloseMessage.Label");
                var result = await DialogManager.ShowMessageAsync(CurrentWindow, App.Resources.GetByKey("Default.Messages.Warning.Label"), message, MessageDialogStyle.AffirmativeAndNegative, options);

                if (result == MessageDialogResult.Affirmative)
                {
                    // Toggle example: false becomes true, the list is notified, and true is passed
                    // on to SetProductionOrderRowIsClosed before saving.
                    orderRowItem.ProductionOrderRowIsClosed = !orderRowItem.ProductionOrderRowIsClosed;
                    orderRowItem.NotifyPropertyChanged("ProductionOrderRowIsClosed");

                    ProductionOrderRowModel.SetProductionOrderRowIsClosed(dbContext, productionOrderRow, orderRowItem.ProductionOrderRowIsClosed.Value);

                    await dbContext.SaveChangesAsync();
                }
            }
        }

        private async void ManageSalesIsClosed(LiteOrderRowItem orderRowItem)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var salesOrderRow = await dbContext.SalesOrderRows.Where(x => x.Id == orderRowItem.SalesOrderRowId).FirstAsync();

                var options = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                var message = orderRowItem.SalesOrderRowIsClosed!.Value ? App.Resources.GetByKey("Entities.SalesOrderRow.Properties.OpenMessage.Label") : App.Resources.GetByKey("Entities.SalesOrderRow.Properties.CloseMessage.Label");
                var result = await DialogManager.ShowMessageAsync(CurrentWindow, App.Resources.GetByKey("Default.Messages.Warning.Label"), message, MessageDialogStyle.AffirmativeAndNegative, options);

                if (result == MessageDialogResult.Affirmative)
                {
                    orderRowItem.SalesOrderRowIsClosed = !orderRowItem.SalesOrderRowIsClosed;
                    orderRowItem.NotifyPropertyChanged("SalesOrderRowIsClosed");

                    // The sales side writes IsClosed on the tracked entity directly: an open row
                    // (false) becomes true and is saved as closed.
                    salesOrderRow.IsClosed = orderRowItem.SalesOrderRowIsClosed.Value;

                    await dbContext.SaveChangesAsync();
                }
            }
        }
        #endregion

        #region ManageShouldSync

        public bool CanManageShouldSync(LiteOrderRowItem? orderRowItem)
        {
            if (orderRowItem == null)
                return false;

            if (!orderRowItem.ProductionOrderRowId.IsNullOrZero())
            {
                // With a known status the toggle is allowed only for rows without one; with an
                // unknown status it is allowed. Example: HasStatus true disables it, false or null
                // enables it.
                if (orderRowItem.HasStatus.HasValue)
                    return !orderRowItem.HasStatus.Value;

                return true;
            }

            return false;
        }

        public async void ManageShouldSync(LiteOrderRowItem orderRowItem)
        {
            // The current flag is passed with null read as false; the callback handed to the
            // shared helper flips the row's own copy, leaving null as null, and notifies the list.
            await OrderRowsViewListViewModel.ManageShouldSync(orderRowItem.ProductionOrderRowId, orderRowItem.ProductionOrderRowShouldSync ?? false, CurrentWindow, () =>
            {
                orderRowItem.ProductionOrderRowShouldSync = orderRowItem.ProductionOrderRowShouldSync == null ? null : !orderRowItem.ProductionOrderRowShouldSync;
                orderRowItem.NotifyPropertyChanged("ProductionOrderRowShouldSync");
            });
        }

        #endregion ManageShouldSync

        #region DynapackIOexpectantOrderRows

        private bool CanOpenDynapackIOExpectantOrderRows()
        {
            // Needs the web app setting and an Employee session; any other user type disables the
            // importer.
            if (AppSettings.GetValue<bool>("WebApp.IsEnabled") && SessionHandler.GetUserType() is Employee)
                return true;

            return false;
        }

        private void OpenDynapackIOExpectantOrderRows()
        {
            var window = new Child(new DynapackIOExpectantOrderRowsImporter())
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
            };

            // Opens without a closing callback and passes the importer view model's closeLock as
            // the last argument.
            WindowsManager.OpenWindow(window, "DynapackIO importer", null, DynapackIOExpectantOrderRowsImporterViewModel.closeLock);
        }

        #endregion DynapackIOExpectantOrderRows

        #region OpenDynaOrdOrders

        private bool CanOpenDynaOrdOrders()
        {
            // Either of the two importer switches is enough, but only for an Employee session.
            return (WebordManager.IsDynaOrdEnabled || WebordManager.IsDyna_AI_OrdEnabled) && SessionHandler.GetUserType() is Employee;
        }

        private void OpenDynaOrdOrders()
        {
            var window = new Child(new OrdersDynaOrdImporter())
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(window, "Webord Import");
        }

        #endregion

        #region OrderTransfers

        public bool CanOpenOrderTransfers()
        {
            // Both transfer settings must be non-empty and the session must belong to an Employee.
            return !string.IsNullOrEmpty(AppSettings.GetValue("DepositInformations.FinishedGoodOrderTransfersTransactionTypeCode")) 
                && !string.IsNullOrEmpty(AppSettings.GetValue("DepositInformations.FinishedGoodOrderTransfersMachineCode"))
                && SessionHandler.GetUserType() is Employee;
        }

        private async void OpenOrderTransfers()
        {
            var window = new Child(new FinishedGoodOrderTransfers());
            // Fixed at 1350 by 750, centered, with no maximize/restore button.
            window.SetStaticDimensions(width: 1350, height: 750);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;

            // Opens as a dialog owned by this view's Window; a missing resource title becomes an
            // empty string. The callback clears both contexts before BuildList, so the rebuild
            // does not run on the contexts used before the transfers dialog.
            WindowsManager.OpenWindowDialog(window, Window!, Properties.Resources.Views_MainWindow_Menu_Items_FinishedGoodOrderTransfers_Text ?? "", () =>
            {
                DbContext = null;
                ViewsDbContext = null;

                BuildList();
            });
        }

        #endregion OrderTransfers

        #region Print selected status orders

        public bool CanPrintSelectedOrdersStatus()
        {
            // Enabled as soon as any loaded row is ticked, whether or not it has a production row.
            return ItemsCollection!.Any(x => x.IsSelected);
        }

        public async void PrintSelectedOrdersStatus()
        {
            // The progress dialog is shown on the main window, indeterminate and without a cancel
            // button.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false);

            loader.SetIndeterminate();

            try
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is turned on for this local context so navigation properties
                    // read later by the models and the exporter can load on access.
                    dbContext.Configuration.LazyLoadingEnabled = true;
                    // Example: selected rows with production row ids 12, null and 0 give [12, 0];
                    // the loop below skips 0 and builds one model for 12.
                    var productionOrderRowIds = ItemsCollection!.Where(x => x.IsSelected && x.ProductionOrderRowId.HasValue).Select(x => x.ProductionOrderRowId!.Value).ToList();
                    var productionOrderRowModels = new List<ProductionOrderRowModel>();

                    foreach (var productionOrderRowId in productionOrderRowIds.Where(x => x != 0))
                    {
                        var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId, dbContext);
                        productionOrderRowModels.Add(productionOrderRowModel);
                    }

                    var pdfExporter = new PdfExporter<ProductionOrderRow>()
                    {
                        DataSource = productionOrderRowModels
                    };

                    // The template comes from the list's own DbContext, not the local one: the
                    // first template whose type name is "OrderStatus".
                    var template = DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");
                    var pdfTemplateModel = new PdfTemplateModel(template);

                    // ExportTask returns the path of the generated file, which is then opened.
                    var generatedFilePath = await Exporter.ExportTask(pdfExporter, pdfTemplateModel);

                    // The loader closes before the PDF is opened, so the progress dialog does not
                    // cover it. After this point the catch leaves the already closed loader alone.
                    await loader.CloseAsync();
                    
                    Process.Start(generatedFilePath);

                    // Attachments are added only when this boolean setting is on; the key is used
                    // as spelled.
                    if (AppSettings.GetValue<bool>("PdfExporter.ShoulPrintBomAttachments"))
                    {
                        var attachmentPaths = new List<string>();

                        foreach (var productionOrderRowId in productionOrderRowIds.Where(x => x != 0))
                        {
                            // A second model per id is built here and disposed at the end of each
                            // iteration.
                            using (var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId, dbContext))
                            {
                                // Only printable, non-deleted attachments of each row's BOM are
                                // collected.
                                foreach (var attachment in productionOrderRowModel.BomModel.AttachmentModels!.Where(x => x.Entity.IsPrintable && !x.Entity.IsDeleted))
                                {
                                    try
                                    {
                                        attachmentPaths.Add(AttachmentModel.GetFullPath(attachment.Entity));
                                    }
                                    catch (Exception)
                                    {
                                        // A failure resolving one attachment path shows a snackbar
                                        // message and the loop continues with the rest.
                                        MainWindow.Snackbar!.MessageQueue.Enqueue(App.Resources.GetByKey("Entities.CronJob.Properties.AlarmStockFailed.Label"));
                                    }
                                }
                            }
                        }

                        // StartAll runs only when at least one path was collected.
                        if (attachmentPaths.Any())
                            attachmentPaths.StartAll();
                    }
                }
            }
            catch
            {
                // Any failure ends the action without a message; the only clean-up is closing the
                // progress dialog if it is still shown.
                if (loader.IsOpen)
                    await loader.CloseAsync();
            }
        }

        #endregion Print selected status orders

        protected override void Dispose(bool disposing)
        {
            // The base clean-up runs first on every call; the flag below limits this class's own
            // clean-up to the first call.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Drops the cached commands listed here, so their getters would build new
                    // instances if read again after disposal.
                    _openDeliveriesCommand = null;
                    _viewStatusCommand = null;
                    _viewPalletsCommand = null;
                    _exportOrderStatusCommand = null;
                    _viewAttachmentsCommand = null;
                    _manageProductionIsClosedCommand = null;
                    _manageSalesIsClosedCommand = null;
                    _showProductionOrderRowRecapCommand = null;
                    _openProductionMaterialsCommand = null;
                    _viewBomCommand = null;
                    _openDynapackIOexpectantOrderRowsCommand = null;
                    _openDynaOrdOrdersCommand = null;
                    _openOrderTransfersCommand = null;
                }

                // Set even when disposing is false, so a later call with disposing true does not
                // clear the commands.
                disposedValue = true;
            }
        }
    }
}
