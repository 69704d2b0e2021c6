/*
 * Lists transformation product transactions of the transaction type whose description matches the
 * selected submenu item, and opens windows to add, view, edit, undock and export them. The
 * constructor sets the default filter and order, then calls BuildList, which runs Build. Build
 * queries the views context, loads each transaction with its row items and, for users limited to
 * product groups, drops rows outside those groups. The add, view and edit paths all resolve the
 * transaction type through the lazily loaded TransactionTypeModel. The static edit helpers choose
 * between a read-only and an editable window from lock state, product groups and the IsPapelera
 * switch.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView;
using ERP.Core.UserControls.MultiBomAssembler;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.Helpers;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.Utilities.ExceptionExtensions;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Helpers;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    public class TransformationProductTransactionsViewListViewModel : BaseViewListViewModel<TransformationProductTransactionItem>
    {
        #region Properties

        /// <summary>
        /// Cached transaction type for this list; stays null until first read, or until Undock
        /// assigns it on a new list.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel;
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // The type is found by matching a non-deleted transaction type's Description to
                // the name of the current submenu item of the main window. First throws if no type
                // matches, so the menu name and the type description must be equal. AsNoTracking
                // keeps the loaded entity out of the context's change tracking.
                if (_transactionTypeModel == null)
                {
                    string subMenuName = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;
                    _transactionTypeModel = new DynaTransactionTypeModel(DbContext.TransactionTypes.AsNoTracking()
                                                                                     .First(x => !x.IsDeleted && x.Description.Equals(subMenuName)));
                }
                
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
            }
        }

        public TransformationProductTransactionsViewFilterViewModel _filterViewModel;

        public override BaseViewFilterViewModel<TransformationProductTransactionItem> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                {
                    // The filter gets BuildList as its callback so that applying a filter reloads
                    // the list, and gets the transaction type to scope its options.
                    _filterViewModel = new TransformationProductTransactionsViewFilterViewModel(() => BuildList(), TransactionTypeModel);
                }
                    
                return _filterViewModel;
            }
        }
        
        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new TransformationProductTransactionsViewListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }

        /// <summary>
        /// Runs the full CanAssemblyMultiBom check, including two database lookups, on every read.
        /// </summary>
        public bool CanOpenMultiBomAssembler => CanAssemblyMultiBom();

        private DelegateCommand _trayAssemblyImportCommand;
        public DelegateCommand TrayAssemblyImportCommand => _trayAssemblyImportCommand ?? (_trayAssemblyImportCommand = new DelegateCommand(param => TrayAssemblyImport(), param => CanTrayAssemblyImport()));

        private DelegateCommand _assemblyMultiBomCommand;
        public DelegateCommand AssemblyMultiBomCommand => _assemblyMultiBomCommand ?? (_assemblyMultiBomCommand = new DelegateCommand(param => AssemblyMultiBom(), param => CanAssemblyMultiBom()));

        private List<string> _defaultIncludes;
        /// <summary>
        /// Row items are always included so that Build can prune them by product group and Export
        /// can flatten them without further queries.
        /// </summary>
        public override List<string> DefaultIncludes => _defaultIncludes ?? (_defaultIncludes = new List<string>(){ $"{nameof(TransformationProductTransactionItem.TransformationProductTransactionRowItems)}" });

        #endregion

        #region Constructors

        public TransformationProductTransactionsViewListViewModel()
        {
             // The expression reads TransactionTypeModel through this instance, so the type is
             // resolved when the query is built, not at construction.
             DefaultWhereExpressions.Add(x => x.TransactionTypeId == TransactionTypeModel.Entity.Id);

             // An empty product-group list means the user has no group restriction.
             List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
             if (userProductGroups.Any())
             {
                 // Keeps only transactions with at least one row in the user's groups; rows
                 // without a group count as group 0. Rows outside the groups are removed later in
                 // Build.
                 DefaultWhereExpressions.Add(x => x.TransformationProductTransactionRowItems.Any(y => userProductGroups.Contains(y.ProductGroupId ?? 0)));
             }

            // Newest documents first, with ties on date broken by the higher document number.
            DefaultOrderExpressions.Add(new OrderExpression($"{nameof(TransformationProductTransactionItem.DocumentDate)}", OrderMode.DESC));
            DefaultOrderExpressions.Add(new OrderExpression($"{nameof(TransformationProductTransactionItem.DocumentNumber)}", OrderMode.DESC));

            BuildList();
        }

        #endregion

        #region Overrides
        
        public override void Add(object param)
        {
            // The new transaction carries only the list's type id; the add control fills in the
            // rest.
            ProductTransaction productTransaction = new ProductTransaction
            {
                TransactionTypeId = TransactionTypeModel.Entity.Id,
            };

            AddWindow addWindow = new AddWindow(new DynaTransformationProductTransactionAdd(null, new DynaTransformationProductTransactionModel(productTransaction), null), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            // _onAddClosing decides whether the add window may close.
            WindowsManager.OpenWindow(addWindow, TransactionTypeModel.Entity.Description, _onAddClosing);
        }

        /// <summary>
        /// Handles closing of the add window: it closes freely when nothing was stored yet (id null
        /// or zero) or when the user saved, and the list is rebuilt only after a save. A
        /// transaction that was stored but not saved is treated as a draft.
        /// </summary>
        private async void _onAddClosing(object sender, CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            DynaTransformationProductTransactionAddViewModel transformationProductTransactionAddViewModel = window.DataContext as DynaTransformationProductTransactionAddViewModel;
            if (transformationProductTransactionAddViewModel.Model.Entity.Id.IsNullOrZero() || transformationProductTransactionAddViewModel.IsSaved)
            {
                if (transformationProductTransactionAddViewModel.IsSaved)
                {
                    BuildList();
                }
                return;
            }

            // The close is cancelled before the first await because an async void handler returns
            // to the caller at that await; setting Cancel afterwards would have no effect.
            e.Cancel = true;
            // A draft can only be discarded if no later stock movements depend on it.
            if (!ProductTransactionHelpers.HasLaterMovements(transformationProductTransactionAddViewModel.Model.Entity.Id))
            {
                MetroDialogSettings mds = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                };

                var messageDialogResult = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, mds);

                // On Yes the draft is deleted, then both closing handlers are detached so that
                // Close does not re-enter this check and cancel again.
                if (messageDialogResult == MessageDialogResult.Affirmative)
                {
                    using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        transformationProductTransactionAddViewModel.Model.Delete(DbContext);
                    }

                    window.Closing -= _onAddClosing;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
            }
            else
            {
                // With later movements, the user only gets a close-only notice and the add window
                // stays open.
                MetroDialogSettings mds = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text"),
                };

                var messageDialogResult = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), MessageDialogStyle.Affirmative, mds);
            }
        }

        public override void View(TransformationProductTransactionItem viewItem)
        {
            // The edit view model receives the user's product groups, and the view flags force it
            // read-only.
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            DynaTransformationProductTransactionEditViewModel transformationProductTransactionEditViewModel = new DynaTransformationProductTransactionEditViewModel(null, viewItem.Id, userProductGroups)
            {
                IsForcedView = true,
                IsOpenedInView = true
            };

            DynaTransformationProductTransactionEdit transformationProductTransactionEdit = new DynaTransformationProductTransactionEdit()
            {
                DataContext = transformationProductTransactionEditViewModel
            };

            (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).TransformationProductTransactionRowsInnerEditableListViewModel.IsOpenedInView = true;

            ViewWindow window = new ViewWindow(transformationProductTransactionEdit, false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(window, TransactionTypeModel.Entity.Description);
        }

        /// <summary>
        /// Any non-null item counts as editable here; lock handling happens later in
        /// OpenDynaTransformationProductTransactionEditWindow. Raising IsLocked lets bindings on
        /// the lock state refresh.
        /// </summary>
        public override bool CanEdit(TransformationProductTransactionItem viewItem)
        {
            if (viewItem == null)
            {
                return false;
            }

            NotifyPropertyChanged(nameof(TransformationProductTransactionItem.IsLocked));
            return true;
        }

        public override void Edit(TransformationProductTransactionItem viewItem)
        {
            if (viewItem == null)
            {
                return;
            }

            // Goes through the id overload, which creates its own context and model for the edit
            // window.
            OpenDynaTransformationProductTransactionEditWindow(viewItem.Id);
        }

        #region Helpers

        /// <summary>
        /// Opens one transaction in a view or edit window. If CanOpen refuses, only the first
        /// message is shown and nothing opens. A missing context is created here. The window is
        /// read-only when the document is locked for viewing, when canEdit is false, when any row's
        /// product group is outside the user's groups, or when IsPapelera is true. Only otherwise
        /// is an EditWindow used. openWindowCallback is handed to WindowsManager.OpenWindow.
        /// </summary>
        public static void OpenDynaTransformationProductTransactionEditWindow(DynaTransformationProductTransactionModel model, Action openWindowCallback = null, bool canEdit = true, ErpDatabaseContainer dbContext = null)
        {
            DynaWindow window = null;
            if (!DynaTransformationProductTransactionModel.CanOpen(model.Entity.Id, out bool canViewDueToLock, out List<string> messageList))
            {
                NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, messageList.First(), NotificationType.Error, "");
                return;
            }

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            }
            
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            DynaTransformationProductTransactionEdit transformationProductTransactionEdit = new DynaTransformationProductTransactionEdit(null, model.Entity.Id, userProductGroups);
            // Collects the product group of every non-deleted row of this transaction, one entry
            // per row, to compare with the user's groups below.
            List<int> productTransactionRowsProductGroups = dbContext.ProductTransactionRows.Include($"{nameof(ProductTransactionRow.Product)}")
                                                                                            .Where(x => !x.IsDeleted && x.ProductTransactionId == model.Entity.Id)
                                                                                            .Select(x => x.Product.ProductGroupId)
                                                                                            .ToList();

            // A lock that still allows viewing opens read-only, and every lock message is sent as
            // an error notification, not just the first.
            if (canViewDueToLock || !canEdit)
            {
                window = new ViewWindow(transformationProductTransactionEdit, false);

                if (canViewDueToLock)
                {
                    foreach (string message in messageList)
                    {
                        NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, message, NotificationType.Error, "");
                    }
                }
            }
            else if (userProductGroups.Any() && productTransactionRowsProductGroups.Any(x => !userProductGroups.Contains(x)))
            {
                // Under IsPapelera the read-only window also allows switching mode, and CanSave is
                // called on the view model after the switch is enabled.
                if (CustomizedCode.IsPapelera())
                {
                    (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).CanViewSwitchMode = true;
                    (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).CanSave();
                }

                window = new ViewWindow(transformationProductTransactionEdit, false);
            }
            else if (CustomizedCode.IsPapelera())
            {
                (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).CanViewSwitchMode = true;
                (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).CanSave();
                window = new ViewWindow(transformationProductTransactionEdit, false);
            }
            else
            {
                window = new EditWindow(transformationProductTransactionEdit, false);
            }

            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            // Raised so that bindings on the lock state pick up the value checked by CanOpen.
            model.NotifyPropertyChanged(nameof(DynaTransformationProductTransactionModel.IsDocumentLocked));

            WindowsManager.OpenWindow(window, model.TransactionTypeModel.Entity.Description, ()        =>
                                                                                                    {
                                                                                                        openWindowCallback?.Invoke();
                                                                                                    });
        }

        /// <summary>
        /// Opens by id with editing allowed. The context and the model exist only for the duration
        /// of this call and are disposed when it returns.
        /// </summary>
        public static void OpenDynaTransformationProductTransactionEditWindow(int transformationId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (DynaTransformationProductTransactionModel model = new DynaTransformationProductTransactionModel(transformationId, dbContext))
            {
                OpenDynaTransformationProductTransactionEditWindow(model, null, true, dbContext);
            }
        }

        #endregion

        /// <summary>
        /// Opens a second copy of this list in its own window and hands it the current transaction
        /// type, so its later reads of TransactionTypeModel use that type and not the menu lookup.
        /// </summary>
        public override void Undock(object param)
        {
            TransformationProductTransactionsViewList transformationProductTransactionsViewList = new TransformationProductTransactionsViewList();
            (transformationProductTransactionsViewList.DataContext as TransformationProductTransactionsViewListViewModel).TransactionTypeModel = TransactionTypeModel;
            DynaWindow window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(transformationProductTransactionsViewList))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };

            WindowsManager.OpenWindow(window, TransactionTypeModel.Entity.Description);
        }

        /// <summary>
        /// Exports rows, not transactions: the rows of every loaded item are flattened and ordered
        /// by their parent's date, number and id, all descending. Only items currently in
        /// ItemsCollection are exported, and only their remaining rows, since Build may have pruned
        /// them.
        /// </summary>
        public override void Export()
        {
            TransformationProductTransactionsViewExportViewModel vm = new TransformationProductTransactionsViewExportViewModel(
                                        new System.Collections.ObjectModel.ObservableCollection<TransformationProductTransactionRowItem>(
                                            ItemsCollection.SelectMany(x => x.TransformationProductTransactionRowItems)
                                                            .ToList()
                                                            .OrderByDescending(x => x.TransformationProductTransactionItem.DocumentDate)
                                                            .ThenByDescending(x => x.TransformationProductTransactionItem.DocumentNumber)
                                                            .ThenByDescending(x => x.TransformationProductTransactionItem.Id)
                                                            .ToList()
                                            )
                                )
            {
                // PageLimit is set to the number of flattened rows, so it matches the size of the
                // exported collection.
                PageLimit = ItemsCollection.SelectMany(x => x.TransformationProductTransactionRowItems).Count(),
            };

            BaseViewExportWindow window = new BaseViewExportWindow(vm);

            // Opened as a dialog owned by this list's window.
            WindowsManager.OpenWindowDialog(window, Window, $"EXPORT EXCEL");
        }

        #region MultiBomManage

        /// <summary>
        /// True only when both settings are non-empty, a machine and a transaction type exist with
        /// those codes, and that type is the type of this list. Example: if the configured type
        /// code resolves to id 7 and this list shows type 7, the assembler is available; any other
        /// list returns false.
        /// </summary>
        public bool CanAssemblyMultiBom()
        {
            var transactionTypeCode = AppSettings.GetValue("DepositInformations.MultiBomAssemblerTransactionTypeCode");
            var machineCode = AppSettings.GetValue("DepositInformations.MultiBomAssemblerMachineCode");

            if (string.IsNullOrEmpty(transactionTypeCode) || string.IsNullOrEmpty(machineCode))
            {
                return false;
            }
            // FirstOrDefault returns null when no row matches, so an unknown code makes the check
            // false without throwing.
            var machine = DbContext.Machines.Where(x => x.Code == machineCode).FirstOrDefault();

            var transactionType = DbContext.TransactionTypes.Where(x => x.Code == transactionTypeCode).FirstOrDefault();

            if (machine != null && transactionType != null && TransactionTypeModel.Entity.Id == transactionType.Id)
            {
                return true;
            }
            return false;
        }

        private void AssemblyMultiBom()
        {
            // The assembler gets a fresh view model and receives nothing from this list.
            MultiBomAssemblerViewModel vm = new MultiBomAssemblerViewModel();
            Child window = new Child(new MultiBomAssembler() { DataContext = vm })
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
            };

            WindowsManager.OpenWindow(window, $"{Resources.Views_MainWindow_Menu_Items_MultiBomAssembler_Text}");
        }

        #endregion

        #region TrayAssemblySync

        /// <summary>
        /// Both the global tray-assembly switch and the action type configured on this transaction
        /// type must allow importing.
        /// </summary>
        public bool CanTrayAssemblyImport()
        {
            return ERP.Domain.Helpers.TrayAssemblyHelper.IsActive
                   && ERP.Domain.Helpers.TrayAssemblyHelper.CanImport(TransactionTypeModel.Entity.TrayAssemblyActionType);
        }

        public void TrayAssemblyImport()
        {
            Child _child = new Child(new DynaInboundProductTransactionsTrayAssemblyImporter(TransactionTypeModel));
            // Fixed size of 1000 by 800 for the importer window.
            _child.SetStaticDimensions(1000, 800);
            // The list is rebuilt after the importer window is done, which picks up any imported
            // documents.
            WindowsManager.OpenWindow(_child, Properties.Resources.TrayAssemblyActions_SyncTrayAssemblyDocuments, () => BuildList());
        }
        #endregion

        #endregion

        /// <summary>
        /// Builds the page query, materializes it, prunes rows by product group and appends the
        /// items one by one to ItemsCollection. It returns the query with skip and take applied.
        /// </summary>
        public override async Task<IQueryable<TransformationProductTransactionItem>> Build(CancellationToken currentCancellationToken, Expression<Func<TransformationProductTransactionItem, bool>> whereExpression, int skip, int take)
        {
            IQueryable<TransformationProductTransactionItem> query = ViewsDbContext.Set<TransformationProductTransactionItem>()
                                                                               .Where(whereExpression);

            if (DefaultIncludes.Any())
            {
                foreach (string path in DefaultIncludes)
                {
                    query = query.Include(path);
                }
            }

            if (DefaultOrderExpressions.Any())
            {
                // The DynamicString values are joined with commas into one
                // System.Linq.Dynamic.Core ordering, so the constructor's two orders sort by date,
                // then number.
                string orderExpression = string.Join(", ", DefaultOrderExpressions.Select(x => x.DynamicString));

                query = query.OrderBy(orderExpression);
            }
            else
            {
                // A stable fallback order, since Skip and Take need an ordered query.
                query = query.OrderByDescending(x => x.Id);
            }

            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            if (!userProductGroups.Any())
            {
                // ManageQuery runs only for users with no group restriction.
                await ManageQuery(query);
            }

            // A skip or take of zero leaves the query unpaged on that side.
            if (!skip.IsNullOrZero())
            {
                query = query.Skip(skip);
            }

            if (!take.IsNullOrZero())
            {
                query = query.Take(take);
            }

            List<TransformationProductTransactionItem> itemList = await query.ToListAsync(currentCancellationToken);
            
            // Iterates over a copy, and the inner loop copies the rows, because removing from a
            // collection while enumerating it throws.
            foreach (TransformationProductTransactionItem viewItem in itemList.ToList())
            {
                if (userProductGroups.Any())
                {
                    foreach (TransformationProductTransactionRowItem transformationProductTransactionRowItem in viewItem.TransformationProductTransactionRowItems.ToList())
                    {
                        // Rows with no group are compared as group 0, matching the filter built in
                        // the constructor.
                        if (!userProductGroups.Contains(transformationProductTransactionRowItem.ProductGroupId ?? 0))
                        {
                            viewItem.TransformationProductTransactionRowItems.Remove(transformationProductTransactionRowItem);
                        }
                    }
                }

                // The one-millisecond delay yields between items and throws once the token is
                // cancelled, so a newer build can stop an older one partway.
                await Task.Delay(1, currentCancellationToken);
                ItemsCollection.Add(viewItem);
            }

            if (userProductGroups.Any())
            {
                // With a group restriction, the total is set to the number of items now in
                // ItemsCollection.
                TotalElements = ItemsCollection.Count;
            }
            

            return query;
        }
    }
}
