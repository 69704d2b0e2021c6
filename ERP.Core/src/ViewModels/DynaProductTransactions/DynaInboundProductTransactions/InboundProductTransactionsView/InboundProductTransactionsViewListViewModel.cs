/*
 * Lists the inbound product transactions of one transaction type, found by matching the selected
 * sub-menu item's name against transaction type descriptions, and opens windows to add, edit,
 * view, export and import them. The constructor sets the default filters and sort order and then
 * calls BuildList. Build reads the header rows and their row items from the views context, then
 * adds them to ItemsCollection. For users limited to product groups, Build removes the rows
 * outside those groups. The windows' close callbacks clear DbContext and ViewsDbContext so later
 * reads use new contexts, then refresh one item through UpdateItem or the whole list through
 * BuildList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Core.Properties;
using System.Collections.ObjectModel;
using System.Data.Entity;
using MahApps.Metro.Controls.Dialogs;
using System.Data.Entity.Validation;
using System.Data.Entity.Core.Objects;
using System.Windows;
using Notification.Wpf;
using SpreadsheetLight;
using System.Data;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Meziantou.Framework.Win32;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Windows.Documents;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.ToolBar;
using DynaConnect.WebOrd;
using ERP.Core.Components;
using System.Linq.Dynamic.Core;
using DomainNotificationAlert = ERP.Domain.Components.NotificationAlert;
using DatabaseContextManager = ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    public class InboundProductTransactionsViewListViewModel : BaseViewListViewModel<ERP.Database.Views.InboundProductTransactionItem>
    {
        /// <summary>
        /// Cached transaction type: filled on the first read of TransactionTypeModel, or set
        /// directly by Undock.
        /// </summary>
        private ERP.Core.Models.DynaTransactionTypeModel _transactionTypeModel = null;
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Resolved on the first read by taking the selected sub-menu item's name from the
                // main window's view model and loading the first non-deleted transaction type
                // whose Description equals it. First throws if none matches, so the first read
                // must happen while the main window shows a matching menu selection.
                if (_transactionTypeModel == null)
                {
                    string subMenuName = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;
                    _transactionTypeModel = new DynaTransactionTypeModel(DbContext.TransactionTypes.AsNoTracking().First(x => !x.IsDeleted && x.Description.Equals(subMenuName)));
                }
                return _transactionTypeModel;
            }

            // Undock uses this setter to give a detached list the type already resolved here, so
            // that list does not need to look it up from the menu.
            set { _transactionTypeModel = value; }
        }

        /// <summary>
        /// Created on the first read of FilterViewModel; it gets BuildList as its callback and the
        /// current transaction type.
        /// </summary>
        public InboundProductTransactionsViewFilterViewModel _filterViewModel;
        public override BaseViewFilterViewModel<ERP.Database.Views.InboundProductTransactionItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    _filterViewModel = new InboundProductTransactionsViewFilterViewModel(BuildList, TransactionTypeModel);
                }
                return _filterViewModel;
            }
        }

        private List<string> _defaultIncludes;
        public override List<string> DefaultIncludes
        {
            get
            {
                if (_defaultIncludes == null)
                {
                    // Each header is loaded with its row items; Build's product-group filtering
                    // and Export's flattening both read this collection.
                    _defaultIncludes = new List<string>()
                    {
                    "InboundProductTransactionRowItems",
                    };
                }

                return _defaultIncludes;
            }
        }

        private UserControl _editableListActions = null;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewListActions();
                }

                return _editableListActions;
            }

            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }

        private UserControl _editableListSelectableActions = null;
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    // The selectable actions control receives this view model so its buttons can
                    // bind to the commands below.
                    _editableListSelectableActions = new ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewListSelectableActions(this);
                }

                return _editableListSelectableActions;
            }

        }

        public InboundProductTransactionsViewListViewModel()
        {
            // The lambda reads TransactionTypeModel through this instance, so the type is looked
            // up when the expression is turned into a query, not when it is added here.
            DefaultWhereExpressions.Add(x => x.TransactionTypeId == TransactionTypeModel.Entity.Id);

            // An empty group list means no restriction. Otherwise only headers with at least one
            // row in a permitted group remain; a row with no group counts as group 0.
            List<int> userProductGroups = ERP.Core.Helpers.AuthenticationHelper.GetUserProductGroups();
            if (userProductGroups.Any())
            {
                DefaultWhereExpressions.Add(x => x.InboundProductTransactionRowItems.Any(y => userProductGroups.Contains(y.ProductGroupId ?? 0)));
            }

            // Newest document date first; documents with the same date are ordered by document
            // number, also descending. Build joins these into one dynamic order string.
            DefaultOrderExpressions.Add(new OrderExpression("DocumentDate", OrderMode.DESC));
            DefaultOrderExpressions.Add(new OrderExpression("DocumentNumber", OrderMode.DESC));

            // The filters and order must be in place before this first load, since Build reads
            // them.
            BuildList();
        }

        public override void Add(object param)
        {
            // The new transaction carries only its type id. It is given to the add control
            // unsaved, and _addCallBack decides what happens when the window closes.
            ProductTransaction productTransaction = new ProductTransaction()
            {
                TransactionTypeId = TransactionTypeModel.Entity.Id

            };
            var dynaWindow = new AddWindow(
                new DynaInboundProductTransactionAdd(null, new DynaInboundProductTransactionModel(productTransaction)), false
                )
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(dynaWindow, this.TransactionTypeModel.Entity.Description, _addCallBack);
        }

        public override void Edit(ERP.Database.Views.InboundProductTransactionItem viewItem)
        {
            // A null selection does nothing.
            if (viewItem == null) return;

            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window = null;

            // When the transaction cannot be opened, only the first reason is shown and no window
            // opens. isClosed and the reasons are reused below when choosing a read-only window.
            bool canOpen = ERP.Core.Models.DynaInboundProductTransactionModel.CanOpen(viewItem.Id, out bool isClosed, out List<string> cantOpenReasons);
            if (!canOpen)
            {
                DomainNotificationAlert.NotificationAlertManager
                    .Send(
                    Resources.Default_Messages_Warning_Label,
                    cantOpenReasons.First(),
                    NotificationType.Notification
                    );
                return;
            }

            List<int> userProductGroups = ERP.Core.Helpers.AuthenticationHelper.GetUserProductGroups();

            // Product group ids of the transaction's non-deleted rows, read through each row's
            // Product. They are compared with the user's groups to decide between editing and
            // viewing.
            List<int> productTransactionProductGroups = DbContext.ProductTransactionRows
                .Include("Product")
                .Where(x => !x.IsDeleted && x.ProductTransactionId == viewItem.Id)
                .Select(x => x.Product.ProductGroupId)
                .ToList();

            var dynaInboundProductTransactionEditView = new ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.DynaInboundProductTransactionEdit(null, viewItem.Id, userProductGroups);

            // Read-only when the document is closed, or when the user is limited to groups and
            // some row falls outside them. Example: user groups {1, 2} and row groups {1, 3}; 3 is
            // not permitted, so a ViewWindow opens even for an open document.
            if (isClosed || (userProductGroups.Any() && productTransactionProductGroups.Any(x => !userProductGroups.Contains(x))))
            {
                window = new ViewWindow(
                    dynaInboundProductTransactionEditView, false
                    );
                // Every reason from CanOpen is shown, so the user sees why the document opened
                // read-only.
                foreach (var reason in cantOpenReasons)
                {
                    DomainNotificationAlert.NotificationAlertManager
                         .Send(
                         Resources.Default_Messages_Warning_Label,
                         reason,
                         NotificationType.Notification
                        );
                }
            }
            else
            {
                // The row is marked locked and the change is raised so the list shows it as locked
                // while the edit window is open; UpdateItem clears the flag on the reloaded item.
                viewItem.IsLocked = true;
                viewItem.NotifyPropertyChanged("IsLocked");

                window = new EditWindow(
                    dynaInboundProductTransactionEditView, false
                    );
            }
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            // Clearing both contexts before UpdateItem makes the reload read the saved data
            // instead of entities cached by the old contexts.
            WindowsManager.OpenWindow(window, this.TransactionTypeModel.Entity.Description, () =>
                {

                    DbContext = null;
                    ViewsDbContext = null;
                    UpdateItem(viewItem);
                }
                );


        }

        /// <summary>
        /// Always opens a read-only window and never locks the row. Both the edit view model and
        /// its inner rows list are marked as opened in view.
        /// </summary>
        public override void View(ERP.Database.Views.InboundProductTransactionItem viewItem)
        {
            if (viewItem == null) return;

            List<int> userProductGroups = ERP.Core.Helpers.AuthenticationHelper.GetUserProductGroups();
            var dynaInboundProductTransactionEditView =
                new ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.DynaInboundProductTransactionEdit(
                    null, viewItem.Id, userProductGroups);

            (dynaInboundProductTransactionEditView.DataContext as DynaInboundProductTransactionEditViewModel).IsOpenedInView = true;
            (dynaInboundProductTransactionEditView.DataContext as DynaInboundProductTransactionEditViewModel).InboundProductTransactionRowsInnerEditableListViewModel.IsOpenedInView = true;

            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window =
                new ViewWindow(
                    dynaInboundProductTransactionEditView, false
                    );
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;
            // Only the contexts are cleared on close; the list item is not reloaded because
            // nothing could have changed.
            WindowsManager.OpenWindow(window, this.TransactionTypeModel.Entity.Description, () =>
                {
                    DbContext = null;
                    ViewsDbContext = null;
                }
                );
        }

        /// <summary>
        /// Refreshes one list entry after a window closes. An item no longer in ItemsCollection is
        /// ignored. The deleted flag is read from ProductTransactions through a new container, so
        /// the value comes straight from the database. A deleted transaction is removed from the
        /// list; otherwise the view row is reloaded and put back at the same index, which keeps its
        /// place in the sort order.
        /// </summary>
        public void UpdateItem(ERP.Database.Views.InboundProductTransactionItem item)
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int itemIndex = this.ItemsCollection.IndexOf(item);
                if (itemIndex == -1) return;

                bool IsDeleted =
                    (from sp in erpDatabaseContainer.ProductTransactions
                     where sp.Id == item.Id
                     select sp.IsDeleted).FirstOrDefault();

                if (!IsDeleted)
                {
                    // The callers set ViewsDbContext to null just before calling this, so this
                    // read is the first on that context.
                    var updatedItem =
                    (from sp in ViewsDbContext.Set<ERP.Database.Views.InboundProductTransactionItem>()
                     where sp.Id == item.Id
                     select sp).First();

                    // Clears the lock that Edit set on the old instance, since the reloaded row
                    // replaces it.
                    updatedItem.IsLocked = false;
                    if (itemIndex >= 0)
                    {
                        this.ItemsCollection[itemIndex] = updatedItem;
                    }
                    else
                    {
                        this.ItemsCollection.Insert(0, updatedItem);
                    }
                }
                else
                {
                    this.ItemsCollection.RemoveAt(itemIndex);
                }
            }
        }


        /// <summary>
        /// Runs when the add window starts closing. If the entity has no id yet (it was never
        /// stored) or the view model reports it saved, the close goes ahead, and the list is
        /// rebuilt only in the saved case. Otherwise a stored but unconfirmed transaction exists,
        /// and the handler either deletes it after the user confirms or keeps the window open.
        /// </summary>
        private async void _addCallBack(object sender, CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            var model = (window.DataContext as ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.DynaInboundProductTransactionAddViewModel);

            if ((MathExtensions.IsNullOrZero(model.Model.Entity.Id)) || (model.IsSaved))
            {
                if (model.IsSaved)
                {
                    BuildList();
                }
                return;
            }


            // The handler is async void, so the close is decided when it reaches its first await.
            // Cancel must be set before the dialogs below, or the window would close without
            // waiting for the user's answer.
            e.Cancel = true;

            // Deletion is offered only when the transaction has no later movements. With later
            // movements, the user gets a message, and the window stays open because the close was
            // already cancelled.
            if (!ProductTransactionHelpers.HasLaterMovements(model.Model.Entity.Id))
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                MessageDialogResult Msgresult = await window.ShowMessageAsync(App.Resources.GetByKey("Default.Messages.CancelAdd.Label"),
                    "",
                    MessageDialogStyle.AffirmativeAndNegative,
                    metroDialogSettings
                    );

                if (Msgresult == MessageDialogResult.Affirmative)
                {
                    // The delete uses its own short-lived container instead of the list's
                    // DbContext.
                    using (var con = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        model.Model.Delete(con);
                    }

                    // Both closing handlers are detached first so Close does not run this handler
                    // again, or the window's own handler, which would cancel the close once more.
                    window.Closing -= _addCallBack;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
            }
            else
            {
                var metroDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text")
                };

                var Msgresult = await window.ShowMessageAsync(App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"),
                    App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"),
                    MessageDialogStyle.Affirmative,
                    metroDialogSettings);

            }
        }

        public override void Export()
        {
            // One export line per row across all loaded headers, plus an empty placeholder row
            // linked to each header that has no rows, so those headers still appear. Sorting is in
            // memory, by date, then number, then id, all descending. Example: header A with 2 rows
            // and header B with none give 3 lines.
            var viewModel = new InboundProductTransactionsViewExportViewModel(new ObservableCollection<InboundProductTransactionRowItem>(
                (from rowModels in from models in ItemsCollection
                                   from rows in models.InboundProductTransactionRowItems
                                   select rows
                 select rowModels).Concat(
                from models in ItemsCollection
                where
                    models.InboundProductTransactionRowItems.Count() == 0
                select new InboundProductTransactionRowItem() { InboundProductTransactionItem = models }
                ).ToList().OrderByDescending(x => x.InboundProductTransactionItem.DocumentDate).ThenByDescending(x => x.InboundProductTransactionItem.DocumentNumber).ThenByDescending(x => x.InboundProductTransactionItem.Id)
                            ));
            // PageLimit counts only real rows, not the placeholders: 2 in the example above.
            viewModel.PageLimit = ItemsCollection.SelectMany(x => x.InboundProductTransactionRowItems).Count();

            var WindowExport = new BaseViewExportWindow(viewModel);
            WindowsManager.OpenWindowDialog(WindowExport, Window, "EXPORT EXCEL");
        }

        public override void Undock(object param)
        {
            // The new list control builds its own view model. The current type is handed over so
            // the detached window keeps this list's type even if the menu selection changes.
            var viewListInNewWindow = new ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView.InboundProductTransactionsViewList();
            (viewListInNewWindow.DataContext as InboundProductTransactionsViewListViewModel).TransactionTypeModel = TransactionTypeModel;


            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window = new Child(
                ContentPresenterTemplate.BuildContentPresenterTemplate(viewListInNewWindow))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,

            };
            WindowsManager.OpenWindow(window, TransactionTypeModel.Entity.Description);
        }

        #region Export/Print Row
        private DelegateCommand _exportRowPdfCommand;
        /// <summary>
        /// Exports the document passed as the command parameter. CanExportRowPdf always allows it.
        /// </summary>
        public DelegateCommand ExportRowPdfCommand
        {
            get
            {
                if (_exportRowPdfCommand == null)
                {
                    _exportRowPdfCommand = new DelegateCommand(
                        (param) =>
                        {
                            ExportRowPdf(param as ERP.Database.Views.InboundProductTransactionItem);
                        }
                        ,
                        (param) =>
                        {
                            return CanExportRowPdf();
                        }
                        );
                }
                return _exportRowPdfCommand;
            }
        }
        private bool CanExportRowPdf()
        {
            return true;
        }

        public async void ExportRowPdf(InboundProductTransactionItem item)
        {

            // The model loads the transaction with the model's default includes through this
            // list's DbContext. The owner window for export dialogs is this list's window, or the
            // application's main window when there is none.
            using var model = new ERP.Core.Models.DynaInboundProductTransactionModel(item.Id, DbContext, DynaInboundProductTransactionModel.DefaultIncludes);
            await DynaInboundProductTransactionEditViewModel.TryExport(model, DbContext, Window != null ? Window as MahApps.Metro.Controls.MetroWindow : System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, null, null, true);
        }
        #endregion
        #region MultipleExport
        private DelegateCommand _printSelectedProductTransactionsCommand;
        public DelegateCommand PrintSelectedProductTransactionsCommand
        {
            get
            {
                if (_printSelectedProductTransactionsCommand == null)
                {
                    _printSelectedProductTransactionsCommand = new DelegateCommand(
                        (param) =>
                        {
                            PrintSelectedProductTransactions();
                        }
                        ,
                        (param) =>
                        {
                            return CanPrintSelectedProductTransactions();
                        }
                        );
                }
                return _printSelectedProductTransactionsCommand;
            }
        }

        /// <summary>
        /// Re-evaluates the print command on each validation tick so the button follows selection
        /// and loading changes; the base handler then runs as usual.
        /// </summary>
        public override Task OnValidationTickElapsed() {
            PrintSelectedProductTransactionsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Disabled while loading; otherwise enabled when at least one loaded item is selected.
        /// </summary>
        public bool CanPrintSelectedProductTransactions()
        {
            return IsLoading
                ? false
                : ItemsCollection.Any(x => x.IsSelected);
        }

        public async void PrintSelectedProductTransactions()
        {
            // An indeterminate progress dialog on the main window stays open while the selected
            // documents are exported.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty, false, null);
            loader.SetIndeterminate();

            try
            {
                List<string> filePaths = new List<string>();

                List<DynaInboundProductTransactionModel> models = new List<DynaInboundProductTransactionModel>();
                // One model is built per selected item, in list order, and all are given to
                // TryMultipleExport together.
                foreach (InboundProductTransactionItem item in ItemsCollection.Where(x => x.IsSelected))
                {
                    using var model = new ERP.Core.Models.DynaInboundProductTransactionModel(item.Id, DbContext, DynaInboundProductTransactionModel.DefaultIncludes);
                    models.Add(model);
                }
                await DynaInboundProductTransactionEditViewModel.TryMultipleExport(models, DbContext, Window != null ? Window as MahApps.Metro.Controls.MetroWindow : System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, null, null);
                await loader.CloseAsync();

                ProcessExtensions.StartAll(filePaths);
            }
            catch
            {

            }
        }

        #endregion


        public void ManageTrip(InboundProductTransactionItem inboundProductTransactionItem)
        {
            // Opens a fixed 1000×300 dialog, centered and without maximize/restore, to manage the
            // trip of the given transaction.
            ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.Child childWindow = new(
                new ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.DynaInboundProductTransactionManageTrip(null, inboundProductTransactionItem.Id)
                );


            childWindow.ShowMaxRestoreButton = false;
            childWindow.SetStaticDimensions(1000, 300);
            childWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            childWindow.WindowState = WindowState.Normal;

            // On close, the contexts are cleared and the one item is reloaded, the same refresh
            // Edit uses.
            WindowsManager.OpenWindowDialog(childWindow, this.Window, "ProductTransactions.Edit.Title.Label", () =>
            {
                DbContext = null;
                ViewsDbContext = null;
                UpdateItem(inboundProductTransactionItem);
            }
                );
        }


        private ERP.Core.Interfaces.DelegateCommand _manageTripCommand;
        public ERP.Core.Interfaces.DelegateCommand ManageTripCommand
        {
            get
            {
                if (_manageTripCommand == null)
                {
                    // The command parameter is cast to the view row; this command has no
                    // CanExecute check.
                    _manageTripCommand = new ERP.Core.Interfaces.DelegateCommand(
                        (param) =>
                        {
                            ManageTrip(param as ERP.Database.Views.InboundProductTransactionItem);
                        }
                        );
                }
                return _manageTripCommand;
            }
        }


        /// <summary>
        /// Builds the page query, materializes it, and adds each resulting item to ItemsCollection
        /// itself; the returned query is the one that was executed.
        /// </summary>
        public override async Task<IQueryable<ERP.Database.Views.InboundProductTransactionItem>> Build(CancellationToken currentCancellationToken, Expression<Func<ERP.Database.Views.InboundProductTransactionItem, bool>> whereExpression, int skip, int take)
        {
            IQueryable<ERP.Database.Views.InboundProductTransactionItem> query = ViewsDbContext.Set<ERP.Database.Views.InboundProductTransactionItem>()
                .Where(whereExpression);

            if (DefaultIncludes.Any())
            {
                foreach (string include in DefaultIncludes)
                {
                    // Applies each default include by path, which loads the row items of every
                    // header.
                    query = query.Include(include);
                }
            }

            if (DefaultOrderExpressions.Any())
            {
                // Joins the DynamicString of each OrderExpression with ", " and passes the string
                // to System.Linq.Dynamic.Core's OrderBy, so both default keys apply in their
                // listed order. Without any order expressions the query falls back to Id
                // descending.
                string ExpressionStr = string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString));
                query = query.OrderBy(ExpressionStr);
            }
            else
            {
                query = query.OrderByDescending(x => x.Id);
            }



            // For users without product groups ManageQuery is awaited on the ordered query. For
            // users with groups the total is taken from the loaded items further down instead.
            List<int> userProductGroups = ERP.Core.Helpers.AuthenticationHelper.GetUserProductGroups();

            if (!userProductGroups.Any())
            {
                await ManageQuery(query);
            }
            // Skip and Take are applied only for non-null, non-zero values, so a take of 0 loads
            // everything. They come after the ordering because Entity Framework requires an
            // ordered query for Skip.
            if (!MathExtensions.IsNullOrZero(skip))
            {
                query = query.Skip(skip);
            }

            if (!MathExtensions.IsNullOrZero(take))
            {
                query = query.Take(take);
            }

            var queryItems = await query.ToListAsync(currentCancellationToken);

            // Iterates over a copy because rows are removed from a header's collection during the
            // loop. Example: user groups {1} and a header with rows in groups 1, 2 and none keeps
            // only the group 1 row; the row with no group counts as 0 and is dropped.
            foreach (InboundProductTransactionItem viewItem in queryItems.ToList())
            {
                if (userProductGroups.Any())
                {
                    foreach (var row in viewItem.InboundProductTransactionRowItems.ToList())
                    {
                        if (!userProductGroups.Contains(row.ProductGroupId ?? 0))
                        {
                            viewItem.InboundProductTransactionRowItems.Remove(row);
                        }
                    }
                }

                // Yields for one millisecond before each add, so the UI can update as items
                // arrive. A cancelled token throws here and stops adding further items.
                await Task.Delay(1, currentCancellationToken);
                ItemsCollection.Add(viewItem);
            }

            if (userProductGroups.Any())
            {
                // For users limited to groups, the total is the number of items now held in
                // ItemsCollection.
                TotalElements = ItemsCollection.Count();
            }

            return query;
        }

        public bool CanDynaOrdImport()
        {
            // Unavailable when the customization check returns true. Otherwise available when the
            // web order integration is enabled, or when either of the two connection settings read
            // here is true.
            return 
                !CustomizedCode.IsVellalor()
                && 
                (
                WebordManager.IsDynaOrdEnabled 
                || 
                AppSettings.GetValue<bool>("DynaConnect.OnduCart.IsConnected") 
                || 
                AppSettings.GetValue<bool>("DynaConnect.Saica.IsConnected")
                );
        }
        private DelegateCommand _dynaOrdImportCommand;
        public DelegateCommand DynaOrdImportCommand
        {
            get
            {
                if (_dynaOrdImportCommand == null)
                {
                    _dynaOrdImportCommand = new DelegateCommand(
                        (param) =>
                        {
                            // The returned task is not awaited; the command only starts the import
                            // window.
                            DynaOrdImport();
                        },
                        (param) =>
                        {
                            return CanDynaOrdImport();
                        });
                }
                return _dynaOrdImportCommand;
            }
        }
        public async Task DynaOrdImport()
        {

            // Opens a 1000×800 importer for this list's transaction type. On close, the contexts
            // are cleared and the whole list is rebuilt rather than a single item.
            DynaWindow childWindow =
                new Child(
                        new DynaInboundProductTransactionsDynaOrdImporter(TransactionTypeModel)
                     );
            childWindow.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(childWindow, "IMPORT WEBORD", () =>
            {

                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            });
        }

        public bool CanTrayAssemblyImport()
        {
            // Available only when the tray assembly helper is active and allows the tray assembly
            // action type set on this transaction type.
            return ERP.Domain.Helpers.TrayAssemblyHelper.IsActive && ERP.Domain.Helpers.TrayAssemblyHelper.CanImport(TransactionTypeModel.Entity.TrayAssemblyActionType);
        }
        private DelegateCommand _trayAssemblyImportCommand;
        public DelegateCommand TrayAssemblyImportCommand
        {
            get
            {
                if (_trayAssemblyImportCommand == null)
                {
                    _trayAssemblyImportCommand = new DelegateCommand(
                        (param) =>
                        {
                            TrayAssemblyImport();
                        },
                        (param) =>
                        {
                            return CanTrayAssemblyImport();
                        });
                }
                return _trayAssemblyImportCommand;
            }
        }
        public void TrayAssemblyImport()
        {

            // Same flow as the web order import: a 1000×800 importer for this type, and on close
            // the contexts are cleared and the list is rebuilt.
            DynaWindow childWindow =
                new Child(
                        new DynaInboundProductTransactionsTrayAssemblyImporter(TransactionTypeModel)
                     );
            childWindow.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(childWindow, Resources.TrayAssemblyActions_SyncTrayAssemblyDocuments, () =>
            {

                DbContext = null;
                ViewsDbContext = null;
                BuildList();
            });
        }
    }
}
