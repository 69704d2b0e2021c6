/*
 * Loads the outbound documents of one transaction type, with their rows, from the views context
 * and feeds them to the editable list. The transaction type is resolved lazily, and the default
 * where condition, the filter, the commands and the add window all read it. Build applies the
 * where expression, the row include, the default ordering and paging, then adds the items to
 * ItemsCollection one by one. The export, the bulk payment change and the add window's close
 * handler all work on what ItemsCollection holds and reload it through BuildList.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using DatabaseContextManager = ERP.Domain.DatabaseContextManager;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The outbound documents of one transaction type with their rows, as the inbound and
    /// transformation lists show theirs: add, edit, view, export of the rows and the bulk change
    /// of the selected documents' payment method.
    /// </summary>
    public class OutboundProductTransactionsViewListViewModel : BaseViewListViewModel<OutboundProductTransactionItem>
    {
        private DynaTransactionTypeModel _transactionTypeModel;
        /// <summary>
        /// Resolved on first read from the selected menu item's name, as the other lists do,
        /// unless an opener sets it first.
        /// </summary>
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    // This read requires the window's DataContext to be the main window's view
                    // model with a submenu selected. A list opened elsewhere gets the type set
                    // first, as Undock does.
                    string subMenuName = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;
                    // First throws when no non-deleted transaction type has exactly that
                    // description. AsNoTracking keeps the type out of the change tracker.
                    _transactionTypeModel = new DynaTransactionTypeModel(DbContext.TransactionTypes.AsNoTracking().First(x => !x.IsDeleted && x.Description.Equals(subMenuName)));
                }
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
            }
        }

        private OutboundProductTransactionsViewFilterViewModel _filterViewModel;
        public override BaseViewFilterViewModel<OutboundProductTransactionItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // Reading TransactionTypeModel here resolves the type if nothing has yet. The
                    // filter gets BuildList as the action that reloads the list.
                    _filterViewModel = new OutboundProductTransactionsViewFilterViewModel(BuildList, TransactionTypeModel);
                }
                return _filterViewModel;
            }
        }

        private List<string> _defaultIncludes;
        /// <summary>
        /// The rows are always included because the filter's product and production order fields
        /// and the export read them from each document.
        /// </summary>
        public override List<string> DefaultIncludes => _defaultIncludes ?? (_defaultIncludes = new List<string>() { nameof(OutboundProductTransactionItem.OutboundProductTransactionRowItems) });

        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new OutboundProductTransactionsViewListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }

        private UserControl _editableListSelectableActions;
        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    _editableListSelectableActions = new OutboundProductTransactionsViewListSelectableActions(this);
                }
                return _editableListSelectableActions;
            }
        }

        private DelegateCommand _selectableSaveCommand;
        /// <summary>
        /// Opens the bulk change of payment method and deadline for the selected documents; the
        /// list is built again once it has saved.
        /// </summary>
        public DelegateCommand SelectableSaveCommand
        {
            get
            {
                if (_selectableSaveCommand == null)
                {
                    // The command is disabled while the list is loading or while no document is
                    // selected.
                    _selectableSaveCommand = new DelegateCommand(param => BulkUpdatePaymentMethod(), param => !IsLoading && ItemsCollection.Any(x => x.IsSelected));
                }
                return _selectableSaveCommand;
            }
        }

        private DelegateCommand _excelToTransactionCommand;
        /// <summary>
        /// Opens the import of this transaction type's documents from Excel files.
        /// </summary>
        public DelegateCommand ExcelToTransactionCommand => _excelToTransactionCommand ??
            (_excelToTransactionCommand = new DelegateCommand(param => WindowsManager.OpenWindow(new Child(new ExcelToProductTransactions(TransactionTypeModel.Entity.Id)), TransactionTypeModel.Entity.Description)));

        private DelegateCommand _importOutBoundsCommand;
        /// <summary>
        /// Opens the importer of this transaction type's outbound documents.
        /// </summary>
        public DelegateCommand ImportOutBoundsCommand => _importOutBoundsCommand ??
            (_importOutBoundsCommand = new DelegateCommand(param => WindowsManager.OpenWindow(new Child(new DynaOutboundProductTransactionsImporter(TransactionTypeModel)), TransactionTypeModel.Entity.Description)));

        /// <summary>
        /// With shouldBuildList the list is loaded at once, as the other lists do on construction.
        /// </summary>
        public OutboundProductTransactionsViewListViewModel(bool shouldBuildList = true)
        {
            // The lambda reads TransactionTypeModel each time a query is built, so the type is
            // resolved at the first build, not here.
            DefaultWhereExpressions.Add(x => x.TransactionTypeId == TransactionTypeModel.Entity.Id);
            // Newest documents come first, and the document number breaks ties within a date.
            // Build joins these two entries into one ordering.
            DefaultOrderExpressions.Add(new OrderExpression(nameof(OutboundProductTransactionItem.DocumentDate), OrderMode.DESC));
            DefaultOrderExpressions.Add(new OrderExpression(nameof(OutboundProductTransactionItem.DocumentNumber), OrderMode.DESC));

            if (shouldBuildList)
            {
                BuildList();
            }
        }

        public override void Add(object param)
        {
            // The new document carries this list's transaction type from the start.
            ProductTransaction productTransaction = new ProductTransaction()
            {
                TransactionTypeId = TransactionTypeModel.Entity.Id
            };
            AddWindow addWindow = new AddWindow(new DynaOutboundProductTransactionAdd(null, new DynaOutboundProductTransactionModel(productTransaction)), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            // _addCallBack is handed over as the handler that runs when the add window closes.
            WindowsManager.OpenWindow(addWindow, TransactionTypeModel.Entity.Description, _addCallBack);
        }

        /// <summary>
        /// As the outbound editable list: a saved document reloads the list; a draft already
        /// written keeps the window open until the user discards it, which only a draft without
        /// later movements allows.
        /// </summary>
        private async void _addCallBack(object sender, CancelEventArgs e)
        {
            // The handler expects the sender to be an AddWindow whose DataContext is the outbound
            // add view model.
            AddWindow window = sender as AddWindow;
            var addViewModel = window.DataContext as DynaProductTransactions.DynaOutboundProductTransactions.DynaOutboundProductTransactionAddViewModel;
            // Closing goes ahead when nothing was ever written (the id is null or zero) or when
            // the document was saved; only the saved case reloads the list.
            if (addViewModel.Model.Entity.Id.IsNullOrZero() || addViewModel.IsSaved)
            {
                if (addViewModel.IsSaved)
                {
                    BuildList();
                }
                return;
            }

            // Cancel has to be set before the first await. The handler returns to the window at
            // that await, and a flag set later would come too late to stop the close.
            e.Cancel = true;
            if (!ProductTransactionHelpers.HasLaterMovements(addViewModel.Model.Entity.Id))
            {
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                };
                if (await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, settings) == MessageDialogResult.Affirmative)
                {
                    // The draft is deleted through its own short-lived context, which is disposed
                    // before the window closes.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        addViewModel.Model.Delete(dbContext);
                    }

                    // Both closing handlers are removed before Close, so this close is not checked
                    // and cancelled a second time.
                    window.Closing -= _addCallBack;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
            }
            else
            {
                // A draft with later movements cannot be discarded, so the user is only told why,
                // and the window stays open.
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text"),
                };
                await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), MessageDialogStyle.Affirmative, settings);
            }
        }

        public override void Edit(OutboundProductTransactionItem viewItem)
        {
            if (viewItem == null) return;

            // Only the id is passed, so the edit window loads the document itself.
            DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(viewItem.Id);
        }

        public override void View(OutboundProductTransactionItem viewItem)
        {
            if (viewItem == null) return;

            // The model is read through a context of its own. The context and the model are
            // disposed as soon as the opening call returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (var model = new DynaOutboundProductTransactionModel(viewItem.Id, dbContext))
            {
                DynaOutboundProductTransactionsEditableListViewModel.OpenDynaOutboundProductTransactionEditWindow(model, false);
            }
        }

        public override void Undock(object param)
        {
            var viewList = new OutboundProductTransactionsViewList();
            (viewList.DataContext as OutboundProductTransactionsViewListViewModel).TransactionTypeModel = TransactionTypeModel;
            DynaWindow window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(viewList))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(window, TransactionTypeModel.Entity.Description);
        }

        /// <summary>
        /// Exports the rows of the listed documents, newest document first, as the inbound list
        /// does; a document without rows gives one row that carries only its header.
        /// </summary>
        public override void Export()
        {
            // The export gets its own collection of rows, built from the documents that are loaded
            // now.
            var viewModel = new OutboundProductTransactionRowsViewExportViewModel(new ObservableCollection<OutboundProductTransactionRowItem>(ExportRows(ItemsCollection)));
            // PageLimit is the number of real rows the listed documents carry.
            viewModel.PageLimit = ItemsCollection.SelectMany(x => x.OutboundProductTransactionRowItems).Count();

            WindowsManager.OpenWindowDialog(new BaseViewExportWindow(viewModel), Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// The rows that the export writes: every document's rows, and for a document without rows
        /// one row pointing at it, ordered by document date, number and id, all descending.
        /// </summary>
        public static List<OutboundProductTransactionRowItem> ExportRows(IEnumerable<OutboundProductTransactionItem> documents)
        {
            // Real rows and header-only rows are put together and then sorted by their document.
            // The sort is stable, so rows of one document keep the order they had. For example,
            // document A of 2 March with rows r1 and r2, and document B of 1 March with no rows,
            // give r1, r2 and then B's header-only row.
            return documents.SelectMany(x => x.OutboundProductTransactionRowItems)
                            .Concat(documents.Where(x => !x.OutboundProductTransactionRowItems.Any())
                                             .Select(x => new OutboundProductTransactionRowItem() { OutboundProductTransactionItem = x }))
                            .OrderByDescending(x => x.OutboundProductTransactionItem.DocumentDate)
                            .ThenByDescending(x => x.OutboundProductTransactionItem.DocumentNumber)
                            .ThenByDescending(x => x.OutboundProductTransactionItem.Id)
                            .ToList();
        }

        private void BulkUpdatePaymentMethod()
        {
            // The selected documents are copied into a list at the moment the window opens. The
            // callback reloads the list after the change is saved.
            var bulkUpdate = new DynaOutboundProductTransactionBulkUpdatePaymentMethod(ItemsCollection.Where(x => x.IsSelected).ToList(), () => BuildList());
            Child window = new Child(bulkUpdate);
            // The window always opens at a fixed 1000 by 600.
            window.SetStaticDimensions(1000, 600);
            WindowsManager.OpenWindowDialog(window, Window, TransactionTypeModel.Entity.Description);
        }

        public override async Task<IQueryable<OutboundProductTransactionItem>> Build(CancellationToken currentCancellationToken, Expression<Func<OutboundProductTransactionItem, bool>> whereExpression, int skip, int take)
        {
            // The where expression already holds the default conditions and the filter's
            // predicates.
            IQueryable<OutboundProductTransactionItem> query = ViewsDbContext.Set<OutboundProductTransactionItem>().Where(whereExpression);

            foreach (string include in DefaultIncludes)
            {
                query = query.Include(include);
            }

            // The default order entries are joined with commas into a single
            // System.Linq.Dynamic.Core ordering. Only when there are none does the newest id come
            // first.
            query = DefaultOrderExpressions.Any()
                ? query.OrderBy(string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString)))
                : query.OrderByDescending(x => x.Id);

            // ManageQuery receives the filtered, ordered query before Skip and Take are applied.
            await ManageQuery(query);

            // A skip or take of zero leaves the query unpaged on that side, so a take of 0 loads
            // every matching document.
            if (!skip.IsNullOrZero())
            {
                query = query.Skip(skip);
            }

            if (!take.IsNullOrZero())
            {
                query = query.Take(take);
            }

            foreach (OutboundProductTransactionItem viewItem in await query.ToListAsync(currentCancellationToken))
            {
                // The one-millisecond delay yields before each item is added and checks the token.
                // A cancelled build throws here and keeps only the items added so far.
                await Task.Delay(1, currentCancellationToken);
                ItemsCollection.Add(viewItem);
            }

            // The paged query is returned, not the materialized list.
            return query;
        }
    }
}
