/*
 * Runs a WPF list of purchase requests or consumption requests, chosen once by the constructor
 * flag, on top of a shared base list view model. Each action is a lazily built DelegateCommand
 * whose CanExecute reads the current row selection, often with per-row database checks. Those
 * checks are re-polled on the validation tick because selecting rows raises no command
 * notifications. The actions turn selected rows into purchase orders or quotes, reject them,
 * assign suppliers or users, build a consumption stock movement, or export PDFs. After each change
 * the code drops DbContext and ViewsDbContext and calls BuildList, and every rebuild clears the
 * selection through OnBuildListStarted. Static helpers open the edit, bulk-edit and view windows
 * and run the PDF export with attachment, so other screens can reuse them.
 */
using DynaConnect.Output;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.UserControls.RequirementsView;
using ERP.Core.ViewModels.DynaProductTransactions;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.Users;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using ERP.Domain.Windows;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ZetaLongPaths;
using Control = System.Windows.Controls.Control;
using Path = System.IO.Path;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using UserControl = System.Windows.Controls.UserControl;

namespace ERP.Core.ViewModels.PurchaseRequestsView
{
    /// <summary>
    /// The rows are PurchaseRequestItem objects. ItemsCollection, DefaultWhereExpressions,
    /// BuildList, Window and the DbContext/ViewsDbContext pair are not declared in this class, yet
    /// every action below relies on them; the contexts are replaced by assigning null before a
    /// reload.
    /// </summary>
    public class PurchaseRequestsViewListViewModel : BomsViews.BaseViewListViewModel<PurchaseRequestItem>
    {
        #region Fields

        /// <summary>
        /// Public backing field for FilterViewModel. It stays null until that property is first
        /// read, and from then on the same filter instance is kept for the life of this view model.
        /// </summary>
        public PurchaseRequestsViewFilterViewModel _purchaseRequestsViewFilterViewModel;
        /// <summary>
        /// Cached actions control. Which concrete control it holds is decided once, by IsConsume,
        /// at the first read of EditableListSelectableActions.
        /// </summary>
        private UserControl _editableListSelectableActions;
        /// <summary>
        /// Each command field is filled on the first read of its property and then reused.
        /// OnValidationTickElapsed therefore raises CanExecuteChanged on the same instance the view
        /// bound to; a new instance would leave the bound one stale.
        /// </summary>
        private DelegateCommand _queuePurchaseOrdersCommand;
        private DelegateCommand _createPurchaseOrdersCommand;
        private DelegateCommand _rejectRequestsCommand;
        private DelegateCommand _viewOrderCommand;
        private DelegateCommand _viewBomCommand;
        private DelegateCommand _queuePurchaseQuotesCommand;
        private DelegateCommand _createPurchaseQuotesCommand;
        private DelegateCommand _assignSupplierCommand;
        private DelegateCommand _recalculateSuppliersCommand;
        private DelegateCommand _exportPdfCommand;
        private DelegateCommand _exportSelectedItemsPdfCommand;
        private DelegateCommand _createConsumeCommand;
        private DelegateCommand _assignToUserCommand;
        private DelegateCommand _openNotesCommand;

        /// <summary>
        /// Backing value for IsCreatingConsume, the guard that stops CreateConsume from running
        /// twice at once.
        /// </summary>
        private bool _isCreatingConsume;

        /// <summary>
        /// Null means the note-usage query has not run yet; AnyNoteUsage fills it on first read and
        /// keeps the result.
        /// </summary>
        private bool? _anyNoteUsage;

        /// <summary>
        /// Filled on the first read of AddTypes with the two add modes that Add switches on.
        /// </summary>
        private List<AddType> _addTypes;

        #endregion

        #region Properties

        public override BaseViewFilterViewModel<PurchaseRequestItem> FilterViewModel
        {
            get
            {
                // IsConsume is passed by value, so the filter keeps whatever mode was set when
                // this getter first ran. BuildList is passed as a callback so the filter can
                // trigger a reload of this list.
                if (_purchaseRequestsViewFilterViewModel == null)
                    _purchaseRequestsViewFilterViewModel = new PurchaseRequestsViewFilterViewModel(BuildList, IsConsume);

                return _purchaseRequestsViewFilterViewModel;
            }
        }

        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    // Consume lists get their own actions control. Both controls receive this view
                    // model as their argument.
                    if (IsConsume)
                    {
                        _editableListSelectableActions = new UserControls.PurchaseRequestsView.ConsumePurchaseRequestsViewEditableListActions(this);
                    }
                    else
                    {
                        _editableListSelectableActions = new UserControls.PurchaseRequestsView.PurchaseRequestsViewEditableListActions(this);

                    }
                }

                return _editableListSelectableActions;
            }
        }

        public DelegateCommand QueuePurchaseOrdersCommand
        {
            get
            {
                // QueuePurchaseOrders adds the rows to an existing order chosen by the user, while
                // CreatePurchaseOrders makes new orders. Their CanExecute checks differ only in
                // the supplier-terms grouping that queuing adds.
                if (_queuePurchaseOrdersCommand == null)
                    _queuePurchaseOrdersCommand = new DelegateCommand(param => QueuePurchaseOrders(), param => CanQueuePurchaseOrders());
                return _queuePurchaseOrdersCommand;
            }
        }

        public DelegateCommand CreatePurchaseOrdersCommand
        {
            get
            {
                if (_createPurchaseOrdersCommand == null)
                    _createPurchaseOrdersCommand = new DelegateCommand(param => CreatePurchaseOrders(), param => CanCreatePurchaseOrders());
                return _createPurchaseOrdersCommand;
            }
        }

        public DelegateCommand RejectRequestsCommand
        {
            get
            {
                if (_rejectRequestsCommand == null)
                    _rejectRequestsCommand = new DelegateCommand(param => RejectRequests(), param => CanRejectRequests());
                return _rejectRequestsCommand;
            }
        }

        public DelegateCommand ViewOrderCommand
        {
            get
            {
                // The row comes in as the command parameter. Anything that is not a
                // PurchaseRequestItem becomes null, and CanViewOrder then returns false, so
                // ViewOrder never runs on a null row.
                if (_viewOrderCommand == null)
                    _viewOrderCommand = new DelegateCommand(param => ViewOrder(param as PurchaseRequestItem), param => CanViewOrder(param as PurchaseRequestItem));
                return _viewOrderCommand;
            }
        }

        public DelegateCommand ViewBomCommand
        {
            get
            {
                // Same parameter handling as ViewOrderCommand. CanViewBom rejects a null row, so
                // ViewBom can read ProductId without a null check.
                if (_viewBomCommand == null)
                    _viewBomCommand = new DelegateCommand(param => ViewBom(param as PurchaseRequestItem), param => CanViewBom(param as PurchaseRequestItem));
                return _viewBomCommand;
            }
        }

        public DelegateCommand QueuePurchaseQuotesCommand
        {
            get
            {
                if (_queuePurchaseQuotesCommand == null)
                    _queuePurchaseQuotesCommand = new DelegateCommand(
                        param => QueuePurchaseQuotes(),
                        param => CanQueuePurchaseQuotes()
                    );

                return _queuePurchaseQuotesCommand;
            }
        }

        public DelegateCommand CreatePurchaseQuotesCommand
        {
            get
            {
                if (_createPurchaseQuotesCommand == null)
                    _createPurchaseQuotesCommand = new DelegateCommand(param => CreatePurchaseQuotes(),
                        param => CanCreatePurchaseQuotes());
                return _createPurchaseQuotesCommand;
            }
        }

        public DelegateCommand AssignSupplierCommand
        {
            get
            {
                // Supplier assignment and recalculation share the same availability rule; see
                // CanAssignSupplier and CanRecalculateSuppliers.
                if (_assignSupplierCommand == null)
                    _assignSupplierCommand = new DelegateCommand(param => AssignSupplier(), param => CanAssignSupplier());
                return _assignSupplierCommand;
            }
        }

        public DelegateCommand RecalculateSuppliersCommand
        {
            get
            {
                if (_recalculateSuppliersCommand == null)
                    _recalculateSuppliersCommand = new DelegateCommand(param => RecalculateSuppliers(),
                        param => CanRecalculateSuppliers());
                return _recalculateSuppliersCommand;
            }
        }

        public DelegateCommand ExportPdfCommand
        {
            get
            {
                if (_exportPdfCommand == null)
                    _exportPdfCommand = new DelegateCommand(param => ExportPdf(param as PurchaseRequestItem), param => CanExportPdf());
                return _exportPdfCommand;
            }
        }

        public DelegateCommand ExportSelectedItemsPdfCommand
        {
            get
            {
                if (_exportSelectedItemsPdfCommand == null)
                    _exportSelectedItemsPdfCommand = new DelegateCommand(param => ExportSelectedItemsPdf(), param => CanExportSelectedItemsPdf());
                return _exportSelectedItemsPdfCommand;
            }
        }

        public DelegateCommand CreateConsumeCommand
        {
            get
            {
                if (_createConsumeCommand == null)
                    _createConsumeCommand = new DelegateCommand(param => CreateConsume(), param => CanCreateConsume());
                return _createConsumeCommand;
            }
        }

        public DelegateCommand AssignToUserCommand
        {
            get
            {
                if (_assignToUserCommand == null)
                    _assignToUserCommand = new DelegateCommand(param => AssignToUser(), param => CustomizedCode.IsObnora());
                return _assignToUserCommand;
            }
        }

        public DelegateCommand OpenNotesCommand
        {
            get
            {
                if (_openNotesCommand == null)
                    _openNotesCommand = new DelegateCommand(param => OpenNotes(param as PurchaseRequestItem), param => CanOpenNotes(param as PurchaseRequestItem));

                return _openNotesCommand;
            }
        }

        public bool CanViewBom(PurchaseRequestItem purchaseRequestItem)
        {
            // Both a row and a non-null, non-zero ProductId are needed, because ViewBom passes
            // that ProductId straight to the BOM links control.
            return purchaseRequestItem != null && !MathExtensions.IsNullOrZero(purchaseRequestItem.ProductId);
        }

        public void ViewBom(PurchaseRequestItem purchaseRequestItem)
        {
            // Wraps the BOM links control for the row's product in a Child window. The empty
            // object initializer sets no extra properties.
            var child = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new UserControls.PurchaseRequestsView.PurchaseRequestsViewBomLinks(
                    purchaseRequestItem.ProductId))
            {
            };

            // The window gets fixed dimensions instead of sizing to its content.
            child.SetStaticDimensions(1200, 600);
            WindowsManager.OpenWindow(child, "Entities.Default.Properties.Summary.Label");
        }

        public bool CanViewOrder(PurchaseRequestItem purchaseRequestItem)
        {
            // A null row, a null ProductionOrderId and a zero ProductionOrderId all give false.
            // ViewOrder depends on this because it reads .Value with no check of its own.
            return purchaseRequestItem == null
                ? false
                : purchaseRequestItem.ProductionOrderId != null &&
                  !purchaseRequestItem.ProductionOrderId.IsNullOrZero();
        }

        /// <summary>
        /// Opens the view content of the selected item and passes its Id to the respective details control.
        /// </summary>
        /// <param name="purchaseRequestItem">The item which's id is passed to the respective details control.</param>
        public void ViewOrder(PurchaseRequestItem purchaseRequestItem)
        {
            // .Value would throw on a null id; the command only reaches this call after
            // CanViewOrder has passed.
            OrderRowsViewListViewModel.OpenEditWindow(purchaseRequestItem.ProductionOrderId.Value);
        }

        #region QueuePurchaseOrders

        private bool CanQueuePurchaseOrders()
        {
            // Enabled only when the selected rows that have a supplier share exactly one
            // combination of supplier, payment, transport, carriage, deadline, currency and
            // deposit, because the target order is filtered on those same seven values. Example:
            // two rows with the same supplier but different currency form two groups, so the count
            // is 2 and the command is disabled.
            if (ItemsCollection.Any(x => x.IsSelected) && 
                ItemsCollection.Where(x => x.SupplierId != null && x.IsSelected).GroupBy(at => new { at.SupplierId, at.PaymentMethodId, at.TransportTypeId, at.CarriageTypeId, at.DeadlineId, at.CurrencyId, at.DepositId}).ToList().Count() == 1)
            {
                // Each selected row is checked with database calls, so the cost of this check
                // grows with the selection on every validation tick.
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    // Rows without a supplier are left out of the grouping above, but they still
                    // have to pass both model checks here. A single failing row disables the
                    // command.
                    var flag =
                        PurchaseRequestModel.CanCreatePurchaseOrder(item.Id) &&
                        !PurchaseRequestModel.IsUnavailable(item.Id);

                    if (!flag) return false;
                }

                return true;
            }

            return false;
        }

        private async void QueuePurchaseOrders()
        {
            // Validation runs on the ids of all selected rows, with Window as the owner of any
            // prompts. It is awaited, so nothing is changed until it finishes.
            var result = await PurchaseValidationHelper.ManageValidation<PurchaseRequest>(Window, ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList());

            // Any validation result needing more than a confirmation aborts the whole batch; one
            // error notification is sent per result, including results that only needed
            // confirmation.
            if (!result.All(x => x.RequiredActionType == RequiredActionType.Confirm))
            {
                // Each error notification is titled with "#" followed by the entity id. Its text
                // comes from a resource keyed by "ValidationActionType." plus the result's action
                // type.
                foreach (var item in result)
                    NotificationAlertManager.Send(
                        string.Format("#{0}", item.EntityId),
                        Properties.Resources.ResourceManager.GetString("ValidationActionType." + item.ValidationActionType),
                        Notification.Wpf.NotificationType.Error);
                return;
            }

            // The search window is created before the filters are added; the Filter call below
            // then applies them.
            var purchaseOrdersSearchListViewModel = new PurchaseOrdersSearchListViewModel(Window);
            purchaseOrdersSearchListViewModel.SearchListWindow = purchaseOrdersSearchListViewModel.GetSearchListWindow();

            // Takes the values of the first selected row that has a supplier; the CanExecute
            // grouping makes them equal for all supplier rows. A null value becomes 0, so the order
            // search then matches orders whose field is 0.
            var firstSupplierId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.SupplierId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            // Each of these lookups repeats the same selection and takes its own field. They stay
            // consistent only because CanQueuePurchaseOrders allowed exactly one group.
            var firstPaymentMethodId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.PaymentMethodId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            var firstTransportTypeId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.TransportTypeId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            var firstCarriageTypeId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.CarriageTypeId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            var firstDeadlineId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.DeadlineId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            var firstCurrencyId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.CurrencyId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            var firstDepositId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.DepositId)
                .DefaultIfEmpty(0)
                .First() ?? 0;

            // One default filter is added per grouping field, so the order search is narrowed to
            // orders with the same supplier terms as the selected rows.
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.SupplierId == firstSupplierId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.PaymentMethodId == firstPaymentMethodId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.TransportTypeId == firstTransportTypeId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.CarriageTypeId == firstCarriageTypeId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.DeadlineId == firstDeadlineId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.CurrencyId == firstCurrencyId);
            purchaseOrdersSearchListViewModel.Paginator.QueryBuilder
                .DefaultWhereExpressions.Add(x => x.DepositId == firstDepositId);

            // Filtering before the dialog opens means the list already shows only matching orders
            // when it appears.
            purchaseOrdersSearchListViewModel.Filter();

            // The callback reads the order picked in the search list. When nothing was picked, no
            // request is queued and the list is not reloaded.
            WindowsManager.OpenWindowDialog(purchaseOrdersSearchListViewModel.SearchListWindow, Window,
                "Cerca Fornitore",
                () =>
                {
                    var purchaseOrder = purchaseOrdersSearchListViewModel.SelectedModel?.Entity;
                    if (purchaseOrder != null)
                    {
                        // Both branches currently do the same thing: attach the requests to the
                        // chosen order, reload the list and open the order for editing.
                        if (purchaseOrder.PurchaseOrderReason.IsSubcontractorWork)
                        {
                            // Passing an existing order id adds the requests to that order.
                            // CreatePurchaseOrders calls the same method without an id to create
                            // new orders. The selection is read here, before BuildList clears it.
                            PurchaseRequestModel.CreateOrQueuePurchaseOrders(
                          ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext,
                          purchaseOrder.Id);
                            // Setting both contexts to null before BuildList makes the reload read
                            // fresh data instead of cached entities; this pattern follows every
                            // change in this class.
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();

                            // The chosen order opens maximized for editing, marked as coming from
                            // a purchase request. Closing it reloads this list again, so changes
                            // made in the order show up.
                            WindowsManager.OpenWindow(
                                new EditWindow(new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrder.Id, isFromPurchaseRequest: true))
                                {
                                    WindowState = WindowState.Maximized,
                                    SizeToContent = SizeToContent.Manual
                                },
                                "PurchaseOrders.PurchaseOrderEdit.Title.Label",
                                () =>
                                {
                                    DbContext = null;
                                    ViewsDbContext = null;
                                    BuildList();
                                });
                        }
                        else
                        {
                            PurchaseRequestModel.CreateOrQueuePurchaseOrders(
                ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext,
                purchaseOrder.Id);
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                            WindowsManager.OpenWindow(
                        new EditWindow(new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrder.Id, isFromPurchaseRequest: true))
                        {
                            WindowState = WindowState.Maximized,
                            SizeToContent = SizeToContent.Manual
                        },
                        "PurchaseOrders.PurchaseOrderEdit.Title.Label",
                        () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                        }

                    }
                });
        }

        #endregion

        #region CreatePurchaseOrders

        /// <summary>
        /// Unlike queuing, there is no supplier grouping, so rows with different suppliers or terms
        /// can be turned into orders together. An empty selection gives false.
        /// </summary>
        private bool CanCreatePurchaseOrders()
        {
            if (ItemsCollection.Any(x => x.IsSelected))
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    var flag =
                        PurchaseRequestModel.CanCreatePurchaseOrder(item.Id) &&
                        !PurchaseRequestModel.IsUnavailable(item.Id);

                    if (!flag) return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The command lambda discards this task, so callers do not wait for the validation, the
        /// email prompts or the windows.
        /// </summary>
        private async Task CreatePurchaseOrders()
        {
            // The same validation gate as queuing: create nothing unless every result only needs
            // confirmation.
            var result = await PurchaseValidationHelper.ManageValidation<PurchaseRequest>(Window, ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList());

            if (!result.All(x => x.RequiredActionType == RequiredActionType.Confirm))
            {
                foreach (var item in result)
                    NotificationAlertManager.Send(
                        string.Format("#{0}", item.EntityId),
                        Properties.Resources.ResourceManager.GetString("ValidationActionType." + item.ValidationActionType),
                        Notification.Wpf.NotificationType.Error);
                return;
            }

            // Returns the ids of the created orders; an empty result is treated as a failure.
            var purchaseOrderIds = PurchaseRequestModel.CreateOrQueuePurchaseOrders(
                ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext);

            if (purchaseOrderIds.Any())
            {
                // The success message is queued before the reload.
                MainWindow.Snackbar.MessageQueue.Enqueue("Ordini a Fornitore Creati");

                // The contexts are reset here, and the loop below reads DbContext again; this
                // assumes the property creates a new context when it is null.
                DbContext = null;
                ViewsDbContext = null;
                BuildList();

                // purchaseOrderId is copied into a local so that the query below and the
                // window-close lambda capture this iteration's value.
                foreach (var item in purchaseOrderIds)
                {
                    var purchaseOrderId = item;
                    // The email offer applies only when the setting is on and the supplier has an
                    // active address-book detail of the Webord type; it is asked once per created
                    // order.
                    if (AppSettings.GetValue<bool>("Webord.IsWebordEnabled"))
                    {
                        // Any exception in the order lookup, supplier lookup or email step is
                        // caught and ignored. The edit window below still opens for this order.
                        try
                        {
                            // The order is read only to get its supplier. A missing order skips
                            // the email offer, but the edit window still opens.
                            var purchaseOrder = DbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId).FirstOrDefault();
                            if (purchaseOrder != null)
                            {
                                // The supplier and its address books are read on a separate,
                                // untracked context opened on the selected connection string.
                                // Nothing from it is saved.
                                using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                                {
                                    var supplier = context.Suppliers.Include("AddressBooks.AddressBookDetails").Where(x => x.Id == purchaseOrder.SupplierId).AsNoTracking().FirstOrDefault();
                                    // Address books flagged deleted are skipped. If the supplier
                                    // itself is not found, reading AddressBooks throws, and the
                                    // catch around this block handles it, so only the email offer
                                    // is skipped.
                                    if (supplier.AddressBooks.Where(x => x.IsDeleted == false).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == AddressBookModel.SupplierWebordTypeId))
                                    {
                                        var sendByEmail = MessageBox.Show(
   "SEND IT THROUGH EMAIL?", "",
   MessageBoxButton.YesNo);

                                        switch (sendByEmail)
                                        {
                                            case MessageBoxResult.Yes:
                                                // The recipients come from QueryAddressBooks,
                                                // filtered to this supplier and to the Webord and
                                                // email address types. The "Mongo" connection string
                                                // is passed, or null when it is not configured. The
                                                // boolean result chooses the success or error
                                                // snackbar.
                                                if (DynaOrdOutput.SendEmail(purchaseOrder.Id, EmailModel.QueryAddressBooks(x => x.AddressBook.SupplierId == purchaseOrder.SupplierId, AddressBookModel.SupplierWebordTypeId, AddressBookModel.EmailTypeId, context), ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString))
                                                {
                                                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label"));
                                                }
                                                else
                                                {
                                                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label"));
                                                }
                                                break;
                                            case MessageBoxResult.No: break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // One maximized edit window opens per created order; closing any of them
                    // reloads the list.
                    WindowsManager.OpenWindow(
                      new EditWindow(new UserControls.PurchaseOrders.PurchaseOrderEdit(null, purchaseOrderId, isFromPurchaseRequest: true))
                      {
                          WindowState = WindowState.Maximized,
                          SizeToContent = SizeToContent.Manual
                      },
                      "PurchaseOrders.PurchaseOrderEdit.Title.Label",
                      () =>
                      {
                          DbContext = null;
                          ViewsDbContext = null;
                          BuildList();
                      });
                }
            }
            else
            {
                // This is shown when the model returns no ids, without reloading the list.
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Ordini a Fornitore");
            }
        }

        #endregion

        #region RejectRequests

        private bool CanRejectRequests()
        {
            // An empty selection is never rejectable.
            if (ItemsCollection.Any(x => x.IsSelected))
            {
                // Rejection is allowed only when every selected row is still in the status
                // configured under the RequestMade setting.
                var flag =
                    ItemsCollection.Where(x => x.IsSelected).All(x => x.StatusId ==
                        ERP.Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"));

                return flag;
            }

            return false;
        }

        private void RejectRequests()
        {

            // When closing codes exist for this request type, the user must pick a reason through
            // the dialog, which calls back into _rejectRequests. Otherwise the requests are
            // rejected directly.
            if (DbContext.PurchaseRequestClosingCodes.Any(x => x.IsDeleted == false && x.Type == (IsConsume? PurchaseRequestType.ConsumeRequest : PurchaseRequestType.Request)))
            {
                // The dialog gets a snapshot list of the selected rows, the IsConsume mode for the
                // closing-code list, and _rejectRequests as its callback. The window gets minimum
                // sizes rather than fixed ones.
                WindowsManager.OpenWindowDialog(new Child(new UserControls.PurchaseRequests.PurchaseRequestSetRejectionReason(ItemsCollection.Where(x => x.IsSelected).ToList(), IsConsume, _rejectRequests))
                {
                    MinWidth = 500,
                    MinHeight = 800
                }, Window, "PurchaseRequest.PurchaseRequestSetRejectReason.Label");
            }
            else
            {
                _rejectRequests();
            }
        }

        private void _rejectRequests()
        {
            // The selection is read again when this runs, not taken from the snapshot given to the
            // dialog. The list is reloaded only when the model reports success.
            if (PurchaseRequestModel.RejectRequests(
                ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext))
            {
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
            }
        }

        #endregion

        #region AssignSupplier

        public bool CanAssignSupplier()
        {
            // Supplier assignment needs only that no selected row is unavailable;
            // CanCreatePurchaseOrder is not checked here. An empty selection gives false.
            if (ItemsCollection.Any(x => x.IsSelected))
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    var flag = PurchaseRequestModel.IsUnavailable(item.Id);

                    if (flag)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// async void so it can await the supplier picker. It is started from the command without
        /// being awaited.
        /// </summary>
        public async void AssignSupplier()
        {
            var viewModel = new SuppliersSearchListViewModel(Window);
            var supplierId = await viewModel.SelectItem();

            // A null or zero id means the picker was closed without a choice, and nothing is
            // changed.
            if (!MathExtensions.IsNullOrZero(supplierId))
            {
                // The picked supplier is written to every selected row, and the rows are
                // recalculated in one model call on the current DbContext. On success the list is
                // reloaded; otherwise a snackbar error is shown.
                if (PurchaseRequestModel.AssignSupplierAndRecalculate(
                    ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), supplierId, DbContext))
                {
                    DbContext = null;
                    ViewsDbContext = null;
                    BuildList();
                }
                else
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
                }
            }
        }

        #endregion



        #region RecalculateSuppliers

        public bool CanRecalculateSuppliers()
        {
            // Same rule as CanAssignSupplier. It does not require the selected rows to already
            // have a supplier, although RecalculateSuppliers only acts on those that do.
            if (ItemsCollection.Any(x => x.IsSelected))
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    var flag = PurchaseRequestModel.IsUnavailable(item.Id);

                    if (flag)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        public void RecalculateSuppliers()
        {
            // Only selected rows that already have a non-zero supplier are recalculated; supplier
            // id 0 together with the trailing true flag asks for a recalculation rather than an
            // assignment.
            if (PurchaseRequestModel.AssignSupplierAndRecalculate(
                ItemsCollection.Where(x => x.IsSelected && x.SupplierId != null && x.SupplierId != 0).Select(x => x.Id).ToList(), 0, DbContext, true))
            {
                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
            }
        }

        #endregion

        /// <summary>
        /// Raises PropertyChanged so bindings can follow the guard state while a consumption
        /// movement is being built.
        /// </summary>
        public bool IsCreatingConsume
        {
            get { return this._isCreatingConsume; }

            set
            {
                this._isCreatingConsume = value;
                NotifyPropertyChanged("IsCreatingConsume");
            }
        }

        private bool CanCreateConsume()
        {
            // Without a configured consume transaction type code no movement can be built, so the
            // command stays disabled whatever the selection.
            if (String.IsNullOrWhiteSpace(PurchaseRequestModel.ConsumeTransactionTypeCode))
            {
                return false;
            }
            // A consumption movement needs a single deposit: the selection must form exactly one
            // deposit group. An empty selection gives 0 groups and fails here.
            if(ItemsCollection.Where(x => x.IsSelected).GroupBy(x => x.DepositId).Count() != 1)
            {
                return false;
            }
            // Rows with no deposit, or whose deposit and product group are both UDC-handled,
            // cannot be consumed from this screen.
            if (ItemsCollection.Where(x => x.IsSelected).Any(x => x.DepositId == null || (x.DepositIsUdcHandled == true && x.ProductGroupIsUdcHandled)))
            {
                return false; 
            }
            // This is a database check per selected row and stops at the first unavailable one.
            if (ItemsCollection.Where(x => x.IsSelected).Any(x => PurchaseRequestModel.IsUnavailable(x.Id)))
            {
                return false;
            }

            // The ids are materialized into a list so the Contains in the query below can be sent
            // to the database as a list of values.
            var ids = ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList();
            // Requests already linked to a non-deleted transaction row are excluded, so the same
            // request is not consumed twice. A null request id is mapped to 0, which never matches
            // a real id.
            if (DbContext.ProductTransactionRows.Any(x => x.IsDeleted == false && ids.Contains(x.PurchaseRequestId??0)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Nothing in this method awaits, so it runs to the end synchronously on the calling
        /// thread.
        /// </summary>
        private async Task CreateConsume()
        {
            // Re-entry guard against double clicks while a movement is being built.
            if (IsCreatingConsume)
            {
                return;
            }
            // Dispatcher.CurrentDispatcher belongs to the calling thread. When the command runs on
            // the UI thread, these Invoke calls run inline.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsCreatingConsume = true;
            });

            // The movement is built from the selected request ids on the current DbContext. A null
            // result means it could not be created: the guard is cleared and an error-saving
            // notification is sent.
            var productTransaction = PurchaseRequestModel.CreateConsumeProductTransaction(ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext);
            if(productTransaction == null)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsCreatingConsume = false;
                });
                NotificationAlertManager.Send(String.Empty, ERP.Core.Properties.Resources.Default_Notifications_ErrorSaving_Text,
                Notification.Wpf.NotificationType.Notification);
                return;
            }

            // The add window receives the built movement and this view model's DbContext.
            // _onAddClosing is passed as the close handler, so every close attempt goes through
            // the delete prompt below. The window title is the consume transaction type's
            // description.
            WindowsManager.OpenWindow(
                new AddWindow(new UserControls.DynaProductTransactions.DynaTransformationProductTransactions.DynaTransformationProductTransactionAdd(null, productTransaction, DbContext))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                }, PurchaseRequestModel.ConsumeTransactionType.Description, this._onAddClosing);

            // The flag is reset as soon as the window is opened, not when it closes.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsCreatingConsume = false;
            });
        }

        /// <summary>
        /// e.Cancel is set before the first await. The window reads it as soon as this async void
        /// handler reaches that await, so setting it later would not stop the close.
        /// </summary>
        private async void _onAddClosing(object sender, CancelEventArgs e)
        {
            // The view model is taken from the window's DataContext; its Model.Entity.Id and
            // IsSaved decide what happens on close.
            AddWindow window = sender as AddWindow;
            DynaTransformationProductTransactionAddViewModel viewModel =
                ((FrameworkElement)window).DataContext as DynaTransformationProductTransactionAddViewModel;
            // Closing proceeds without prompting if the movement was never saved (id null or zero)
            // or was saved through the window; only a saved movement reloads the list.
            if (MathExtensions.IsNullOrZero(viewModel.Model.Entity.Id) || viewModel.IsSaved)
            {
                // A saved movement reloads the list without clearing the contexts first, unlike
                // the other reload paths in this class.
                if (viewModel.IsSaved)
                {
                    BuildList();
                }
                return;
            }

            // Otherwise the movement exists but was not confirmed, so the close is held until the
            // user decides whether to delete it.
            e.Cancel = true;

            // Deleting is offered only when no later stock movements depend on this one; otherwise
            // the user is only told why it cannot be deleted, and the window stays open.
            if (!ProductTransactionHelpers.HasLaterMovements(viewModel.Model.Entity.Id))
            {
                // The yes and no captions come from application resources and are passed through
                // MetroDialogSettings.
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                // The question is shown inside the add window itself, which stays open while the
                // user answers.
                var caso = await DialogManager.ShowMessageAsync(window,
                    App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), string.Empty,
                    MessageDialogStyle.AffirmativeAndNegative, settings);

                // Answering no leaves e.Cancel true, so the window stays open with the movement
                // kept.
                if (caso == MessageDialogResult.Affirmative)
                {
                    using (var context =
                        new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Deletion runs on the view's DbContext; the context opened just above is
                        // unused.
                        viewModel.Model.Delete(DbContext);
                    }

                    // Both closing handlers are removed first so that Close does not re-enter this
                    // prompt.
                    window.Closing -= _onAddClosing;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
            }
            else
            {
                // Only a close button is offered, and because the close was already cancelled the
                // add window stays open afterwards.
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text"),
                };

                var caso = await DialogManager.ShowMessageAsync(window,
                    App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"),
                    App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"),
                    MessageDialogStyle.Affirmative, settings);
            }
        }

        /// <summary>
        /// Writes the chosen user as person in charge directly on a separate context, then reloads.
        /// No selection or a cancelled pick (0) changes nothing.
        /// </summary>
        private async Task AssignToUser()
        {
            // Checked here because the command's CanExecute does not look at the selection.
            if(!ItemsCollection.Where(x => x.IsSelected).Any())
            {
                return;
            }
            // The user search view model is disposed once the pick and the update are done.
            using (UsersDynaSearchListViewModel viewModel = new UsersDynaSearchListViewModel(Window))
            {
                int userId = await viewModel.SelectItem();
                if(!MathExtensions.IsNullOrZero(userId))
                {
                    // The ids are captured before any await, so the reload that follows cannot
                    // change which rows are updated.
                    var purchaseRequestIds = ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The requests are loaded tracked by this new context, so setting
                        // InChargeUserId marks them modified. Ids that no longer exist in the
                        // database are simply not updated.
                        var purchaseRequests = await dbContext.PurchaseRequests.Where(x => purchaseRequestIds.Contains(x.Id)).ToListAsync();
                        foreach(var item in purchaseRequests)
                        {
                            item.InChargeUserId = userId;
                        }
                        // The save must finish before the reload, otherwise the list could show
                        // the old person in charge.
                        await dbContext.SaveChangesAsync();

                        ViewsDbContext = null;
                        DbContext = null;
                        // Unlike the other reload calls in this class, this BuildList is awaited,
                        // so the method completes only after the list is rebuilt.
                        await this.BuildList();
                    }
                }
            }

        }

        /// <summary>
        /// Returns null when the selection is mixed, which gives a three-state checkbox; setting
        /// null leaves the rows untouched. With an empty list both All checks are true, so it
        /// returns true.
        /// </summary>
        public bool? AreAllItemsSelected
        {
            get
            {
                // Example: with three rows of which two are selected, both All checks fail and the
                // getter returns null.
                if (ItemsCollection.All(x => x.IsSelected))
                    return true;
                if (ItemsCollection.All(x => !x.IsSelected))
                    return false;

                return null;
            }
            set
            {
                // Assigning true or false sets every row. A change is notified in every case, so
                // the checkbox returns to the computed state even after null is assigned.
                if (value != null)
                {
                    foreach (var it in ItemsCollection)
                    {
                        it.IsSelected = value.Value;
                    }
                }
                NotifyPropertyChanged("AreAllItemsSelected");
            }
        }

        public bool IsSelectable
        {
            // Always true; the setter ignores its value and only raises a change notification.
            get { return true; }
            set { NotifyPropertyChanged("IsSelectable"); }
        }

        /// <summary>
        /// Computed once per view model instance and cached; later note usages are not seen until
        /// the view model is recreated.
        /// </summary>
        public bool AnyNoteUsage
        {
            get
            {
                if (!this._anyNoteUsage.HasValue)
                {
                    // The model is disposed right after reading HasNoteUsages; only the boolean
                    // result is kept.
                    using (var model = new PurchaseRequestModel())
                    {
                        this._anyNoteUsage = model.HasNoteUsages;
                    }
                }

                return this._anyNoteUsage.Value;
            }
        }

        #endregion

        public override List<AddType> AddTypes
        {
            get
            {
                if (this._addTypes == null)
                {
                    // The second argument of each entry, "Add" or "MultiAdd", is the string that
                    // Add switches on. The icons are MaterialDesign pack icons.
                    this._addTypes = new List<AddType>();
                    this._addTypes.Add(new AddType(App.Resources.GetByKey("Default.Tooltips.Add.Text"), "Add", PackIconKind.PlaylistPlus));
                    this._addTypes.Add(new AddType(App.Resources.GetByKey("Default.Tooltips.BulkAdd.Text"), "MultiAdd", PackIconKind.PlaylistAdd));
                }

                return this._addTypes;
            }
        }

        public bool IsConsume { get; set; }

        #region ViewModel

        public PurchaseRequestsViewListViewModel(bool isConsume = false)
        {
            // Stored before the filter or actions control is first read, so both pick up the right
            // mode.
            IsConsume = isConsume;
            // The list is fixed to one request type by the constructor flag. When the user has
            // product groups, rows are also limited to those groups; an empty group list means no
            // such filter.
            DefaultWhereExpressions.Add((entity) =>  entity.Type == (isConsume ? (int)PurchaseRequestType.ConsumeRequest : (int)PurchaseRequestType.Request));
            var userProductGroupIds = AuthenticationHelper.GetUserProductGroups();
            if (userProductGroupIds.Any())
            {
                // The lambda captures userProductGroupIds, so the filter always uses the groups
                // read at construction time.
                DefaultWhereExpressions.Add((entity) => userProductGroupIds.Contains(entity.ProductGroupId.Value));
            }
            // The first load starts from the constructor and is not awaited.
            BuildList();
        }


        public override async Task OnBuildListStarted(CancellationToken currentCancellationToken)
        {
            // Clears the selection on every rebuild, so actions never apply to rows from an
            // earlier load.
            AreAllItemsSelected = false;
        }

        /// <summary>
        /// CanExecute results are polled on this tick, because the selection changes without
        /// raising command notifications; AssignToUser and OpenNotes are not refreshed here.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // Selecting rows does not notify this property, so the tick refreshes the three-state
            // header checkbox.
            NotifyPropertyChanged("AreAllItemsSelected");

            // Each RaiseCanExecuteChanged reruns the matching CanExecute, and several of them
            // query the database once for every selected row.
            ViewOrderCommand.RaiseCanExecuteChanged();
            ViewBomCommand.RaiseCanExecuteChanged();
            QueuePurchaseOrdersCommand.RaiseCanExecuteChanged();
            CreatePurchaseOrdersCommand.RaiseCanExecuteChanged();
            RejectRequestsCommand.RaiseCanExecuteChanged();
            CreatePurchaseQuotesCommand.RaiseCanExecuteChanged();
            QueuePurchaseQuotesCommand.RaiseCanExecuteChanged();
            ExportPdfCommand.RaiseCanExecuteChanged();
            ExportSelectedItemsPdfCommand.RaiseCanExecuteChanged();
            AssignSupplierCommand.RaiseCanExecuteChanged();
            RecalculateSuppliersCommand.RaiseCanExecuteChanged();
            CreateConsumeCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // A null or unknown parameter falls back to the single-add window, so the default
            // branch matches "Add".
            if (param == null)
            {
                param = "Add";
            }
            // param.ToString() allows any object to be passed as the mode; a string parameter is
            // compared as it stands, and the comparison is case-sensitive.
            switch (param.ToString())
            {
                case "Add":
                    if (IsConsume)
                    {
                        // A single add builds a new, empty PurchaseRequestModel whose request Type
                        // matches the list mode, so the new request is listed in this view after
                        // the reload.
                        var model = new AddWindow(new ConsumePurchaseRequestAdd(null, new PurchaseRequestModel(new PurchaseRequest() { Type = PurchaseRequestType.ConsumeRequest })),false);
                        model.SetStaticDimensions(1000, 400);
                        WindowsManager.OpenWindow(model, "PurchaseRequests.ConsumePurchaseRequestAdd.Title.Label", () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                    }
                    else
                    {
                        var model = new AddWindow(new PurchaseRequestAdd(null, new PurchaseRequestModel(new PurchaseRequest() { Type = PurchaseRequestType.Request })),false);
                        // Consume and normal single-add windows get different fixed dimensions.
                        model.SetStaticDimensions(1200, 650);
                        WindowsManager.OpenWindow(model, "PurchaseRequests.PurchaseRequestAdd.Title.Label", () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                    }
                    break;
                case "MultiAdd":
                    if (IsConsume)
                    {
                        // Bulk add uses a builder control in a maximized Child window instead of
                        // an AddWindow, and no model is passed in.
                        var model = new Child(new ConsumePurchaseRequestsBuilder());
                        model.WindowState = WindowState.Maximized;
                        model.SizeToContent = SizeToContent.Manual;
                        WindowsManager.OpenWindow(model, "PurchaseRequests.ConsumePurchaseRequestAdd.Title.Label", () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                    }
                    else
                    {
                        var model = new Child(new PurchaseRequestsBuilder());
                        model.WindowState = WindowState.Maximized;
                        model.SizeToContent = SizeToContent.Manual;
                        WindowsManager.OpenWindow(model, "PurchaseRequests.PurchaseRequestAdd.Title.Label", () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                    }
                    break;
                default:
                    if (IsConsume)
                    {
                        // Same windows and dimensions as the "Add" case.
                        var model = new AddWindow(new ConsumePurchaseRequestAdd(null, new PurchaseRequestModel(new PurchaseRequest() { Type = PurchaseRequestType.ConsumeRequest })), false);
                        model.SetStaticDimensions(1000, 400);
                        WindowsManager.OpenWindow(model, "PurchaseRequests.ConsumePurchaseRequestAdd.Title.Label", () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                    }
                    else
                    {
                        var model = new AddWindow(new PurchaseRequestAdd(null, new PurchaseRequestModel(new PurchaseRequest() { Type = PurchaseRequestType.Request })), false);
                        model.SetStaticDimensions(1200, 650);
                        WindowsManager.OpenWindow(model, "PurchaseRequests.PurchaseRequestAdd.Title.Label", () =>
                        {
                            DbContext = null;
                            ViewsDbContext = null;
                            BuildList();
                        });
                    }
                    break;
            }

            
        }

        public override async void Edit(PurchaseRequestItem purchaseRequestItem)
        {
            // Requests reported as unavailable open read-only; editable ones that have a session
            // hash may instead open the bulk-edit window for the whole session.
            if (!PurchaseRequestModel.IsUnavailable(purchaseRequestItem.Id))
            {
                // A whitespace-only hash counts as no hash, so the row opens in the single-request
                // edit window.
                var hasSessionHash = !string.IsNullOrWhiteSpace(purchaseRequestItem.SessionHash);

                if (hasSessionHash)
                {
                    var settings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                    };

                    var caso = await DialogManager.ShowMessageAsync(Window,
                        App.Resources.GetByKey("PurchaseRequestsView.OpenBulkEdit.Text"), string.Empty,
                        MessageDialogStyle.AffirmativeAndNegative, settings);

                    if (caso == MessageDialogResult.Affirmative)
                    {
                        // The title key follows the row's own Type, not IsConsume. Example: a row
                        // whose Type equals ConsumeRequest gives
                        // "PurchaseRequests.ConsumePurchaseRequestEdit.Title.Label".
                        WindowsManager.OpenWindow(
                            GetBulkEditWindow(purchaseRequestItem.SessionHash, IsConsume: IsConsume),
                            string.Concat("PurchaseRequests.", (purchaseRequestItem.Type == (int)PurchaseRequestType.ConsumeRequest ? "ConsumePurchaseRequestEdit" : "PurchaseRequestEdit"),
                                ".Title.Label"),
                            () =>
                            {
                                DbContext = null;
                                ViewsDbContext = null;
                                BuildList();
                            });

                        return;
                    }
                }

                // Also reached when the user answers no to the bulk-edit question.
                WindowsManager.OpenWindow(GetEditWindow(purchaseRequestItem.Id, IsConsume: IsConsume),
                    string.Concat("PurchaseRequests.", (purchaseRequestItem.Type == (int)PurchaseRequestType.ConsumeRequest ? "ConsumePurchaseRequestEdit" : "PurchaseRequestEdit"),
                        ".Title.Label"),
                    () =>
                    {
                        DbContext = null;
                        ViewsDbContext = null;
                        BuildList();
                        
                    });


            }
            else
            {
                // The view window gets no close callback, so the list is not reloaded after it
                // closes.
                var model = GetViewWindow(purchaseRequestItem.Id, IsConsume: IsConsume);
                model.SetStaticDimensions(1000, 400);
                WindowsManager.OpenWindow(model, string.Concat("PurchaseRequests.", (purchaseRequestItem.Type == (int)PurchaseRequestType.ConsumeRequest ? "ConsumePurchaseRequestView" : "PurchaseRequestView"),
                    ".Title.Label"));
            }
        }

        public override void Export()
        {
            // The export gets a copy of the rows loaded now, and PageLimit is set to their count.
            var exportViewModel = new PurchaseRequestsViewExportViewModel(new ObservableCollection<PurchaseRequestItem>(ItemsCollection.ToList()));
            exportViewModel.PageLimit = ItemsCollection.Count();
            var model = new BaseViewExportWindow(exportViewModel);
            // The export window is opened as a dialog owned by this list's window.
            WindowsManager.OpenWindowDialog(model, Window, "EXPORT EXCEL");
        }

        private bool CanExportPdf()
        {
            // Enabled only when the client's Body.xml template for purchase requests exists on
            // disk.
            return ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\Purchaserequest\Model\Body.xml");
        }

        public async Task ExportPdf(PurchaseRequestItem item)
        {
            // A short delay lets the UI update before the blocking export starts.
            await Task.Delay(200);

            // The model is loaded with DefaultIncludes on this view's DbContext, which is the
            // context that Export later saves, so the attachments land on entities it tracks.
            var list = new List<PurchaseRequestModel> { new PurchaseRequestModel(item.Id, DbContext, PurchaseRequestModel.DefaultIncludes) };
            // When Window is null, the application's main window is used if it is a MetroWindow;
            // otherwise null is passed as the dialog owner.
            var files = await Export(list, DbContext,
                Window != null ? Window : System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);

            // Only the first file is opened, although the export returns a list.
            if (files.Any())
            {
                Process.Start(files.First());

            }
        }

        private bool CanExportSelectedItemsPdf()
        {
            
            // Both the template file and at least one selected row are needed.
            return ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\Purchaserequest\Model\Body.xml") && ItemsCollection.Any(x => x.IsSelected);
        }

        public async Task ExportSelectedItemsPdf()
        {
            await Task.Delay(200);

            // All selected requests go into one export call, and therefore into one combined PDF.
            var list = this.ItemsCollection.ToList().Where(x => x.IsSelected).ToList().Select(x => new PurchaseRequestModel(x.Id, DbContext, PurchaseRequestModel.DefaultIncludes)).ToList();

            var files = await Export(list, DbContext,
                Window != null ? Window : System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);

            if (files.Any())
            {
                Process.Start(files.First());
            }
        }

        private bool CanOpenNotes(PurchaseRequestItem purchaseRequestItem)
        {
            // The row is not used; the button state depends only on the cached AnyNoteUsage value.
            return this.AnyNoteUsage;
        }

        private void OpenNotes(PurchaseRequestItem purchaseRequestItem)
        {
            // The context lives for the whole modal dialog, and notes are saved on close only when
            // the user has edit permission, which also makes the view read-only without it.
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            using (var entity = new PurchaseRequestModel(purchaseRequestItem.Id, dbContext))
            {
                // viewMode is true when the user lacks edit permission. The same permission check
                // guards the save in the close callback.
                var notesViewModel = new NotesViewModel<PurchaseRequest, PurchaseRequestModel>(
                    dbContext.NoteUsages,
                    dbContext.Notes,
                    entity,
                    viewMode: !this.CanEditPermission);

                var notesWindow = new NotesWindow(notesViewModel);

                WindowsManager.OpenWindowDialog(notesWindow, this.Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"), () =>
                {
                    if (CanEditPermission)
                        dbContext.SaveChanges();
                });
            }
        }

        #region QueuePurchaseQuotes

        private bool CanQueuePurchaseQuotes()
        {
            // Quotes are never made from consumption requests.
            if (IsConsume) return false;
            
            // Queuing quotes only requires the selected rows that have a supplier to share one
            // supplier, unlike orders, which must match on seven fields.
            if (ItemsCollection.Any(x => x.IsSelected) &&
                ItemsCollection.Where(x => x.SupplierId != null && x.IsSelected).GroupBy(x => x.SupplierId).ToList().Count() == 1)
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    // Only CanCreatePurchaseQuote is checked here; the availability check used for
                    // orders is not applied to quotes.
                    var flag =
                        PurchaseRequestModel.CanCreatePurchaseQuote(item.Id);

                    if (!flag) return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike queuing orders, no validation step runs before the quote is picked.
        /// </summary>
        private async void QueuePurchaseQuotes()
        {
            var purchaseQuotesSearchListViewModel = new PurchaseQuotesSearchListViewModel(Window);

            // With no selected row that has a supplier, the id is 0 and the search filters on
            // supplier 0.
            var firstSupplierId = ItemsCollection
                .Where(x => x.IsSelected && x.SupplierId != null)
                .Select(x => x.SupplierId)
                .DefaultIfEmpty(0)
                .First() ?? 0;
            purchaseQuotesSearchListViewModel.Paginator.QueryBuilder
             .DefaultWhereExpressions.Add(x => x.SupplierId == firstSupplierId);

            // A zero or empty pick cancels before anything is changed.
            var purchaseQuoteId = await purchaseQuotesSearchListViewModel.SelectItem();

            if (MathExtensions.IsNullOrZero(purchaseQuoteId)) return;

            // Passing the picked quote id adds the selected requests to that existing quote.
            // CreatePurchaseQuotes calls the same method without one to create new quotes.
            PurchaseRequestModel.CreateOrQueuePurchaseQuotes(
                ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext,
                purchaseQuoteId);
            DbContext = null;
            ViewsDbContext = null;
            BuildList();

            // The quote opens in a modal edit window centred on screen after the list has already
            // been reloaded, so closing it does not reload the list again.
            WindowsManager.OpenWindowDialog(new EditWindow(new UserControls.PurchaseQuotes.PurchaseQuoteEdit(null, purchaseQuoteId))
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                SizeToContent = SizeToContent.Manual
            }, Window, "PurchaseQuotes.PurchaseQuoteEdit.Title.Label");
        }

        #endregion

        #region CreatePurchaseQuotes

        private bool CanCreatePurchaseQuotes()
        {
            // No supplier grouping applies here, so rows with different suppliers can be turned
            // into quotes in one action. An empty selection gives false.
            if (IsConsume) return false;

            if (ItemsCollection.Any(x => x.IsSelected))
            {
                foreach (var item in ItemsCollection.Where(x => x.IsSelected))
                {
                    var flag =
                        PurchaseRequestModel.CanCreatePurchaseQuote(item.Id);

                    if (!flag) return false;
                }

                return true;
            }

            return false;
        }

        private async void CreatePurchaseQuotes()
        {
            // The method returns the ids of the created quotes; an empty result is treated as a
            // failure.
            var purchaseQuoteIds = PurchaseRequestModel.CreateOrQueuePurchaseQuotes(
                ItemsCollection.Where(x => x.IsSelected).Select(x => x.Id).ToList(), DbContext);

            if (purchaseQuoteIds.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Offerte a Fornitore Create");

                DbContext = null;
                ViewsDbContext = null;
                BuildList();

                // Each created quote opens in its own modal add window, one after another.
                foreach (var item in purchaseQuoteIds)
                {
                    // A PurchaseQuoteModel is built for each created id and disposed as soon as
                    // OpenWindowDialog returns.
                    using (var viewModel = new PurchaseQuoteModel(item))
                    {
                        WindowsManager.OpenWindowDialog(new AddWindow(new UserControls.PurchaseQuotes.PurchaseQuoteAdd(null, viewModel))
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            SizeToContent = SizeToContent.Manual
                        }, Window, "PurchaseQuotes.PurchaseQuoteAdd.Title.Label");
                    }
                }
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Offerte a Fornitore");
            }
        }

        #endregion

        public static void Edit(int id, bool IsConsume = false)
        {
            // Static counterpart of the instance Edit for other screens. It has no bulk-edit
            // choice and no reload callback, and it takes the title from the IsConsume argument,
            // not from a row type.
            if (!PurchaseRequestModel.IsUnavailable(id))
            {
                WindowsManager.OpenWindow(GetEditWindow(id, IsConsume: IsConsume),
                    string.Concat("PurchaseRequests.", (IsConsume ? "ConsumePurchaseRequestEdit" : "PurchaseRequestEdit"),
                        ".Title.Label"));
            }
            else
            {
                var model = GetViewWindow(id, IsConsume: IsConsume);
                model.SetStaticDimensions(1000, 400);
                WindowsManager.OpenWindow(model, string.Concat("PurchaseRequests.",(IsConsume?"ConsumePurchaseRequestView":"PurchaseRequestView"),
                    ".Title.Label"));
            }
        }

        public static DynaWindow GetEditWindow(int id, bool IsConsume = false)
        {
            // The flag chooses between the normal and the consume edit control; both are wrapped
            // in an EditWindow constructed with false as its second argument.
            return !IsConsume ? new EditWindow(new UserControls.PurchaseRequests.PurchaseRequestEdit(null, id), false) : new EditWindow(new UserControls.PurchaseRequests.ConsumePurchaseRequestEdit(null, id), false);
        }

        public static DynaWindow GetBulkEditWindow(string sessionHash, bool IsConsume = false)
        {
            // The bulk editors are keyed by session hash rather than by a request id, and they
            // open maximized inside a Child window.
            DynaWindow model;
            if (!IsConsume)
            {
                model = new Child(new UserControls.PurchaseRequests.PurchaseRequestBulkEdit(sessionHash));
            }
            else
            {
                model = new Child(new UserControls.PurchaseRequests.ConsumePurchaseRequestBulkEdit(sessionHash));
            }

            model.WindowState = WindowState.Maximized;
            model.SizeToContent = SizeToContent.Manual;
            return model;
        }

        public static DynaWindow GetViewWindow(int id, bool IsConsume = false)
        {
            // Same flag choice as GetEditWindow, but with the read-only view controls used for
            // unavailable requests.
            return !IsConsume ? new ViewWindow(new UserControls.PurchaseRequests.PurchaseRequestView(null, id)) :
                new ViewWindow(new UserControls.PurchaseRequests.ConsumePurchaseRequestView(null, id));
        }

        #endregion

        #region Static Export/Print

        /// <summary>
        /// Exports the given purchase requests to a PDF file and attaches it to them.
        /// </summary>
        /// <returns>The paths of the exported files.</returns>
        public static async Task<List<string>> Export(List<PurchaseRequestModel> models, ErpDatabaseContainer sourceDbContext, MahApps.Metro.Controls.MetroWindow window, bool isMailAttachment = false)
        {
            // The progress dialog is not cancelable and is closed on both the success and failure
            // paths.
            var loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty, false);
            // The bar is indeterminate because the export reports no usable progress back to it.
            loader.SetIndeterminate();

            var files = new List<string>();

            try
            {

                // A separate context, opened on the selected connection string, reads the template
                // and attachment type and receives the new attachments.
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading on, navigation properties of entities loaded through this
                    // context are fetched when first read.
                    dbContext.Configuration.LazyLoadingEnabled = true;
                    // All models go into one exporter as its data source, which is why a
                    // multi-item export yields one file.
                    var exporter = new PdfExporter<PurchaseRequest>
                    {
                        DataSource = models
                    };

                    // Picks the first template whose type item is named "PurchaseRequest"; with
                    // none, a null template is passed to the model and the export relies on the
                    // catch below, which yields an empty file list.
                    var pdfTemplate = dbContext.PdfTemplates.AsNoTracking().Where(x => x.TypeIdComboBoxItem.Name == "PurchaseRequest").FirstOrDefault();
                    var pdfModel = new Core.Models.PdfTemplateModel(pdfTemplate);
                    var attachmentType = dbContext.AttachmentTypes.AsNoTracking().Where(x => x.EntityName == "PurchaseRequest" && x.IsDeleted == false).FirstOrDefault();
                    // With attachAndWriteFile set, the file is written under the attachment type's
                    // base path; when no attachment type exists that path is null.
                    var filePath = await exporter.ExportTask(pdfModel, basePath: attachmentType?.AbsoluteBasePath, customFileName: null, progress: new Progress<int>());
                    // Page numbers are added starting from 1, before the path is returned, so
                    // callers open the numbered file.
                    PdfUtils.SetPageNumbers(filePath, 1, App.Resources);
                    files.Add(filePath);

                    // Without an attachment type named "PurchaseRequest" the PDF is still produced
                    // and returned, but nothing is attached; the user only gets a notification.
                    if (attachmentType == null)
                    { 
                        await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            Domain.Components.NotificationAlert.NotificationAlertManager.Send("Attenzione", "Allegato non aggiunto: Crea un Tipo di Allegato di nome PurchaseRequest", Notification.Wpf.NotificationType.Notification)));
                    }
                    else
                    {
                        // One attachment built from the single exported file is added to every
                        // model, so a multi-item export links the same file to each request.
                        var attachment = Core.Models.AttachmentModel.Build(filePath, attachmentType.Id);
                        foreach (var item in models)
                        {
                            // Every model receives the same attachment object; with several models
                            // the one file is linked to each of them.
                            item.AddAttachment(dbContext, attachment);
                        }

                        // Attachments are added through the local context, but saving happens on
                        // the caller's context; the models passed in were loaded with that caller
                        // context.
                        sourceDbContext.SaveChanges();
                    }

                    // On this path the list always holds exactly one path, whatever the number of
                    // models.
                    await loader.CloseAsync();

                    // Returning inside the using block still disposes the local context before the
                    // caller receives the list.
                    return files;
                }
            }
            catch (Exception)
            {
                // Any failure in the template lookup, export, page numbering, attachment or save
                // ends here with an empty list, which both PDF commands treat as nothing to open.
                await loader.CloseAsync();
                return new List<string>();
            }
        }

        #endregion
    }
}
