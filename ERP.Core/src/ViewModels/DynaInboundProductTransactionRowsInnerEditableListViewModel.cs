/*
 * Backs the editable list of rows that belong to one inbound product transaction. It builds row
 * models from the parent's row collection and orders them by RowNumber. It opens add, edit and
 * view dialogs for those rows, and can also add rows in bulk from a chosen purchase order. Every
 * add path first makes sure the header entity is attached and saved, so new rows can point at its
 * Id. Every dialog close hook sets ModelsList to null, so the lazy getter rebuilds the list from
 * the parent collection. Reordering renumbers the rows, swaps two RowNumbers, moves the item and
 * saves at once, and read-only mode (IsView) blocks it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;
using System.Data.Entity;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.Interfaces;
using ERP.Core.Properties;
using Notification.Wpf;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// FatherCollection, Predicate, DbContext, Window and the default CanAdd used below are not
    /// declared in this class; they come through the generic base, which is typed with the row
    /// model and the ProductTransactionRow entity.
    /// </summary>
    public class DynaInboundProductTransactionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaInboundProductTransactionRowModel, ProductTransactionRow>
    {
        #region ChangeOrder
        private DelegateCommand _moveUpCommand;
        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    // The command is created on first read and cached. Its CanExecute is
                    // re-queried only when ReloadCommands raises CanExecuteChanged.
                    _moveUpCommand = new DelegateCommand((param) => MoveUp(), (param) => CanMoveUp());
                }

                return _moveUpCommand;
            }
        }

        /// <summary>
        /// Returns false when nothing is selected or the list is read-only. The first row (index 0)
        /// cannot move up. A selection that is not in the list gives IndexOf -1, which also yields
        /// false.
        /// </summary>
        private bool CanMoveUp()
        {
            if (SelectedModel == null || IsView)
            {
                return false;
            }

            return ModelsList.IndexOf(SelectedModel) > 0;
        }

        private void MoveUp()
        {
            // Renumbers every row 1..n in current list order before the swap, so the swap works on
            // contiguous numbers. For example, stored numbers 4, 4, 9 become 1, 2, 3. Without
            // this, swapping two equal numbers would change nothing in the database.
            int i = 1;
            foreach (DynaInboundProductTransactionRowModel model in ModelsList)
            {
                model.Entity.RowNumber = i;
                i++;
            }

            // Example: the selection is at index 2 and holds RowNumber 3. After the swap it holds
            // 2, and the row above holds 3.
            int index = ModelsList.IndexOf(SelectedModel);
            int helper = ModelsList[index].Entity.RowNumber;

            ModelsList[index].Entity.RowNumber = ModelsList[index - 1].Entity.RowNumber;
            ModelsList[index - 1].Entity.RowNumber = helper;

            // Moves the item inside the observable collection so the bound list shows the new
            // order without a rebuild.
            ModelsList.Move(index, index - 1);
            // Persists the renumbering of all rows, not just the two swapped ones.
            DbContext.SaveChanges();
            // The selected row's position changed, so both move commands must re-evaluate whether
            // they are enabled.
            ReloadCommands();
        }
        
        private DelegateCommand _moveDownCommand;
        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new DelegateCommand((param) => MoveDown(), (param) => CanMoveDown());
                }

                return _moveDownCommand;
            }
        }

        private bool CanMoveDown()
        {
            if (SelectedModel == null || IsView)
            {
                return false;
            }

            // The last row (index Count - 1) cannot move down.
            return ModelsList.IndexOf(SelectedModel) < ModelsList.Count() - 1;
        }

        private void MoveDown()
        {
            // Same contiguous renumbering as MoveUp, for the same reason: equal or gapped stored
            // numbers would make the swap ineffective.
            int i = 1;
            foreach (DynaInboundProductTransactionRowModel model in ModelsList)
            {
                model.Entity.RowNumber = i;
                i++;
            }

            int index = ModelsList.IndexOf(SelectedModel);
            int helper = ModelsList[index].Entity.RowNumber;

            // Example: the selection is at index 0 with RowNumber 1. It takes 2, the next row
            // takes 1, and then the collection item moves to index 1.
            ModelsList[index].Entity.RowNumber = ModelsList[index + 1].Entity.RowNumber;
            ModelsList[index + 1].Entity.RowNumber = helper;

            ModelsList.Move(index, index + 1);
            DbContext.SaveChanges();
            ReloadCommands();
        }

        /// <summary>
        /// Raises CanExecuteChanged on both move commands. It is called after every selection
        /// change and after each move.
        /// </summary>
        public void ReloadCommands()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }
        #endregion ChangeOrder

        private DynaInboundProductTransactionRowModel _selectedModel;
        public DynaInboundProductTransactionRowModel SelectedModel
        {
            get
            {
                return _selectedModel;
            }

            set
            {
                // Commands are refreshed before the property notification, so enablement follows
                // the new selection.
                _selectedModel = value;
                ReloadCommands();
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<DynaInboundProductTransactionRowModel> _modelsList;
        public ObservableCollection<DynaInboundProductTransactionRowModel> ModelsList
        {
            get
            {
                if (_modelsList == null)
                {
                    // Built lazily: parent entities are filtered by Predicate, wrapped through
                    // ModelBuilder and sorted by RowNumber. Assigning null discards the list, and
                    // the next read rebuilds it from FatherCollection. The add, edit and bulk-add
                    // close hooks rely on this.
                    _modelsList = new ObservableCollection<DynaInboundProductTransactionRowModel>(
                        FatherCollection.Where(Predicate).Select(child => ModelBuilder(child)).OrderBy(x => x.Entity.RowNumber)
                    );
                }

                return _modelsList;
            }

            set
            {
                _modelsList = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Command for the purchase-order bulk add. It is built on first read and passes no
        /// CanExecute delegate.
        /// </summary>
        private DelegateCommand _noUDCPurchaseOrderRowsBulkAddCommand;
        public DelegateCommand NoUDCPurchaseOrderRowsBulkAddCommand
        {
            get
            {
                if (_noUDCPurchaseOrderRowsBulkAddCommand == null)
                {
                    _noUDCPurchaseOrderRowsBulkAddCommand = new DelegateCommand((param) => NoUDCPurchaseOrderRowsBulkAdd());
                }

                return _noUDCPurchaseOrderRowsBulkAddCommand;
            }
        }
        /// <summary>
        /// Optional callback. It is invoked at the end of Add (plain add path only), of Edit, and
        /// of a bulk add that opened its window.
        /// </summary>
        public Action RefreshDetails { get; set; }

        private DynaInboundProductTransactionModel _inboundProductTransactionModel;
        public DynaInboundProductTransactionModel InboundProductTransactionModel
        {
            get
            {
                return _inboundProductTransactionModel;
            }
            set
            {
                _inboundProductTransactionModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Add options are built once on first read. Their string keys are matched by CanAdd and
        /// Add. Return transaction types get two extra options ahead of the plain Add. The getter
        /// needs InboundProductTransactionModel to be set.
        /// </summary>
        private List<AddType> _addTypes;
        public List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();

                    if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                    {
                        _addTypes.Add(new AddType(App.Resources.GetByKey(@"Entities.ProductTransactions.Properties.CreateReturnFromOutbound.Label"), "CreateReturnFromOutbound", MaterialDesignThemes.Wpf.PackIconKind.ArrowBracketLeft));
                        _addTypes.Add(new AddType(App.Resources.GetByKey(@"Entities.ProductTransactions.Properties.CreateReturnFromOutboundRow.Label"), "CreateReturnFromOutboundRow", MaterialDesignThemes.Wpf.PackIconKind.ArrowExpandLeft));
                    }
                    _addTypes.Add(new AddType(App.Resources.GetByKey(@"Default.Tooltips.Add.Text"), "Add", MaterialDesignThemes.Wpf.PackIconKind.PlusCircle));
                }

                return _addTypes;
            }
        }

        public bool IsView
        {
            get
            {
                // A non-empty product-group restriction makes the list read-only as soon as any
                // row's product group is outside it. A row with no product or group counts as
                // group 0. A null or empty restriction skips this check. Reading this property
                // also builds ModelsList if it is null.
                if (_userProductGroups is not null && _userProductGroups.Any() &&
                    ModelsList.Any(x => !_userProductGroups.Contains(x.Entity?.Product?.ProductGroupId ?? 0)))
                {
                    return true;
                }
                // Without a product-group hit, the read-only decision comes from the header's
                // state, looked up by the header Id.
                return DynaInboundProductTransactionModel.IsViewOnly(InboundProductTransactionModel.Entity.Id);
            }
        }

        public bool IsPalletMovement { get; set; }

        public Action OnRowWindowClose { get; set; }

        /// <summary>
        /// Product group ids the user may edit. Null or empty means no restriction.
        /// </summary>
        private List<int> _userProductGroups { get; set; }

        /// <summary>
        /// onRowWindowClose is invoked directly by the return-add paths and by every add and
        /// bulk-add close hook. Callers that use those paths need to supply it.
        /// </summary>
        public DynaInboundProductTransactionRowsInnerEditableListViewModel(ObservableCollection<ProductTransactionRow> fatherCollection, ErpDatabaseContainer dbContext, DynaInboundProductTransactionModel inboundProductTransactionModel, Action onRowWindowClose = null, List<int> userProductGroups = null) :
            base(fatherCollection, dbContext)
        {
            InboundProductTransactionModel = inboundProductTransactionModel;
            OnRowWindowClose = onRowWindowClose;
            _userProductGroups = userProductGroups;
        }

        /// <summary>
        /// Creating a return from a whole outbound document is offered only while the list is
        /// empty. Every option also needs the base check to pass and the header to be neither
        /// waiting for accounting nor accounted.
        /// </summary>
        public override bool CanAdd(object param)
        {
            if (param != null && param.ToString() == "CreateReturnFromOutbound" && ModelsList.Any())
            {
                return false;
            }

            return base.CanAdd(param) && !InboundProductTransactionModel.IsStateIdWaitingForAccounting && !InboundProductTransactionModel.IsStateIdAccounted;
        }

        /// <summary>
        /// Each branch first saves the header. Then it either builds returns from outbound
        /// documents, builds returns from single outbound rows, or opens the add dialog for a new
        /// row.
        /// </summary>
        public override async void Add(object param)
        {
            // A detached header has never been added to the context. Adding it here makes the save
            // insert it and assign the Id that new rows use as ProductTransactionId.
            bool isEntityDetached = DbContext.Entry(InboundProductTransactionModel.Entity).State == EntityState.Detached;
            if (isEntityDetached)
            {
                DbContext.ProductTransactions.Add(InboundProductTransactionModel.Entity);
            }

            var result = await DbContext.SaveChangesAsync();

            // A result of -1 is treated as a failed save only when the customization check on
            // CustomizedCode is true. In that case the user is told to retry and no row is
            // created.
            if(result == -1 && CustomizedCode.IsVellalor())
            {
                    NotificationAlertManager.Send("Errore in aggiunta riga", "Riprovare. Se il problema persiste reinserire la testata.", NotificationType.Error);
                    return;
            }

            // The header is locked only when it was newly inserted by this call, and only after
            // the save passed the check above.
            if (isEntityDetached)
            {
                InboundProductTransactionModel.Lock();
            }

            if (param != null && param.ToString() == "CreateReturnFromOutbound")
            {
                // CreateFastReturn receives the header, the context, the owner window and the
                // transaction type's UDC flag. It yields the ids of the rows it created, or null.
                var rowIds = await ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.DynaInboundProductTransactionAddViewModel.CreateFastReturn(InboundProductTransactionModel.Entity, DbContext, Window, InboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled);
                if (rowIds != null)
                {
                    // Among the created rows, finds those delivered against a sales order row that
                    // is already closed. These are the candidates for reopening.
                    var salesOrderRows = await DbContext.ProductTransactionRows.Where(x => rowIds.Contains(x.Id) && x.DeliveryId != null && x.Delivery.SalesOrderRowId != null && !x.IsDeleted && x.Delivery.SalesOrderRow.IsClosed).Select(x => x.Delivery.SalesOrderRow).ToListAsync();
                    if (salesOrderRows.Any())
                    {
                        // Owner for the dialog is this view model's Window. Otherwise it is the
                        // main window, which the `as` cast turns into null if it is not a
                        // MetroWindow.
                        var ownerWindow = (Window != null ? Window : Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);

                        // Closing the dialog with cancel counts as "No", so nothing is reopened.
                        var metroDialogSettings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        var res = await DialogManager.ShowMessageAsync(ownerWindow, Core.Properties.Resources.Views_MainWindow_Menu_Items_ReturnsManager_Text, App.Resources.GetByKey("Entities.InboundProductTransactionRow.Properties.ShouldReopenSalesOrderRow"), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                        if (res == MessageDialogResult.Affirmative)
                        {
                            // All matching sales order rows are reopened together and saved with
                            // one call.
                            foreach (var salesOrderRow in salesOrderRows)
                            {
                                salesOrderRow.IsClosed = false;
                            }
                            DbContext.SaveChanges();
                        }
                    }
                }
                // Runs whether or not rows were created. It refreshes the header's HasRows and
                // Currency and rebuilds the list. This path returns before RefreshDetails.
                OnRowWindowClose();

                InboundProductTransactionModel.NotifyPropertyChanged("HasRows");
                InboundProductTransactionModel.NotifyPropertyChanged("Currency");
                ModelsList = null;
                NotifyPropertyChanged("ModelsList");
                return;
            }
            else if (param != null && param.ToString() == "CreateReturnFromOutboundRow")
            {
                // CreateFastRowReturn yields a single nullable row id instead of a list.
                var result2 = await ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.DynaInboundProductTransactionAddViewModel.CreateFastRowReturn(InboundProductTransactionModel.Entity, DbContext, Window, InboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled);
                if (result2 != null)
                {
                    // DefaultIfEmpty(null) with FirstOrDefaultAsync yields null when the created
                    // row has no closed sales order row. That null skips the question below.
                    var salesOrderRow = await DbContext.ProductTransactionRows.Where(x => result2.Value == x.Id && x.DeliveryId != null && x.Delivery.SalesOrderRowId != null && !x.IsDeleted && x.Delivery.SalesOrderRow.IsClosed).Select(x => x.Delivery.SalesOrderRow).DefaultIfEmpty(null).FirstOrDefaultAsync();
                    
                    if(salesOrderRow != null)
                    {
                        
                        var ownerWindow = (Window != null ? Window : Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow);

                        
                            var metroDialogSettings = new MetroDialogSettings
                            {
                                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                                DialogResultOnCancel = MessageDialogResult.Negative
                            };

                            var res = await DialogManager.ShowMessageAsync(ownerWindow, Core.Properties.Resources.Views_MainWindow_Menu_Items_ReturnsManager_Text, App.Resources.GetByKey("Entities.InboundProductTransactionRow.Properties.ShouldReopenSalesOrderRow"), MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);
                            if (res == MessageDialogResult.Affirmative)
                            {
                                salesOrderRow.IsClosed = false;
                                DbContext.SaveChanges();
                            }

                        
                    }
                    
                }
                OnRowWindowClose();

                InboundProductTransactionModel.NotifyPropertyChanged("HasRows");
                InboundProductTransactionModel.NotifyPropertyChanged("Currency");
                ModelsList = null;
                NotifyPropertyChanged("ModelsList");
                return;
            }
            else
            {
                // The new row starts with the header's Id, the list's pallet-movement flag and the
                // header's suspended state.
                var prtr = new ProductTransactionRow()
                {
                    IsPalletMovement = IsPalletMovement,
                    ProductTransactionId = InboundProductTransactionModel.Entity.Id,
                    IsSuspended = InboundProductTransactionModel.IsSuspended
                };

                UserControl userControl = null;
                AddWindow window = null;

                // Return transaction types use the return row model and control, in a window 820
                // wide whose height follows its content.
                if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                {
                    DynaInboundProductTransactionRowReturnModel model = new DynaInboundProductTransactionRowReturnModel(prtr);
                    userControl = new DynaInboundProductTransactionRowReturnAdd(this, model);
                    window = new AddWindow(userControl)
                    {
                        Width = 820,
                        SizeToContent = SizeToContent.Height
                    };
                }
                else
                {
                    DynaInboundProductTransactionRowModel model = new DynaInboundProductTransactionRowModel(prtr);
                    userControl = new DynaInboundProductTransactionRowAdd(this, model);
                    window = new AddWindow(userControl);
                }

                // When the dialog closes, the add control's view model is disposed. The
                // transaction type is re-read at close time to pick the cast. Then the header
                // notifications fire and the list is rebuilt.
                WindowsManager.OpenWindowDialog(window, Window, "InboundProductTransactionRows.InboundProductTransactionRowAdd.Title.Label", () =>
                {
                    if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                    {
                        (userControl.DataContext as DynaInboundProductTransactionRowReturnAddViewModel).Dispose();
                    }
                    else
                    {
                        (userControl.DataContext as DynaInboundProductTransactionRowAddViewModel).Dispose();
                    }
                    OnRowWindowClose();
                    // IsSuspended is re-announced only under the same customization check used for
                    // the save result.
                    if(CustomizedCode.IsVellalor())
                    {
                        InboundProductTransactionModel.NotifyPropertyChanged("IsSuspended");
                    }
                    InboundProductTransactionModel.NotifyPropertyChanged("HasRows");
                    InboundProductTransactionModel.NotifyPropertyChanged("Currency");
                    ModelsList = null;
                    NotifyPropertyChanged("ModelsList");
                });

                
            }

            // Reached only by the plain add path, after OpenWindowDialog returns. Both return
            // paths return earlier.
            if (RefreshDetails != null)
            {
                RefreshDetails();
            }
        }

        /// <summary>
        /// Pending context changes are saved before a control is opened that receives only the row
        /// Id.
        /// </summary>
        public override void Edit(DynaInboundProductTransactionRowModel model)
        {
            DbContext.SaveChanges();

            UserControl userControl = null;
            // Non-return rows size to both width and height. Return rows size to height only and
            // get a fixed width of 820.
            SizeToContent size = SizeToContent.WidthAndHeight;
            if(InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
            {
                size = SizeToContent.Height;
                userControl = new DynaInboundProductTransactionRowReturnEdit(this, model.Entity.Id);
            }
            else
            {
                userControl = new DynaInboundProductTransactionRowEdit(this, model.Entity.Id);
            }
            
            // In read-only mode the same edit control is shown in a ViewWindow, with no close
            // hook. RefreshDetails still runs afterwards.
            if(IsView)
            {
                var window = new ViewWindow(userControl)
                {
                    SizeToContent = size
                };

                if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                {
                    window.Width = 820;
                }

                WindowsManager.OpenWindowDialog(window, Window, "InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label");
            }
            else
            {
                var window = new EditWindow(userControl)
                {
                    SizeToContent = size
                };

                if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                {
                    window.Width = 820;
                }

                // The close hook disposes the edit view model, matching the cast to the
                // transaction type.
                WindowsManager.OpenWindowDialog(window, Window, "InboundProductTransactionRows.InboundProductTransactionRowEdit.Title.Label", () =>
                {
                    if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                    {
                        (userControl.DataContext as DynaInboundProductTransactionRowReturnEditViewModel).Dispose();
                    }
                    else
                    {
                        (userControl.DataContext as DynaInboundProductTransactionRowEditViewModel).Dispose();
                    }
                    
                    // Reload overwrites the in-memory row entity with its database values. The
                    // rebuilt list then shows what is stored, not unsaved edits.
                    DbContext.Entry(model.Entity).Reload();

                    ModelsList = null;
                    NotifyPropertyChanged("ModelsList");
                    InboundProductTransactionModel.NotifyPropertyChanged("HasRows");
                });
            }


            if (RefreshDetails != null)
            {
                RefreshDetails();
            }
        }

        /// <summary>
        /// Same window setup as the read-only branch of Edit, but with no prior save and no
        /// RefreshDetails call.
        /// </summary>
        public override void View(DynaInboundProductTransactionRowModel model)
        {
            UserControl userControl = null;
            SizeToContent size = SizeToContent.WidthAndHeight;
            if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
            {
                size = SizeToContent.Height;
                userControl = new DynaInboundProductTransactionRowReturnEdit(this, model.Entity.Id);
            }
            else
            {
                userControl = new DynaInboundProductTransactionRowEdit(this, model.Entity.Id);
            }

            var window = new ViewWindow(userControl)
            { 
                SizeToContent = size
            };

            if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
            {
                window.Width = 820;
            }

            WindowsManager.OpenWindowDialog(window, Window, "InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label");
        }

        /// <summary>
        /// Bulk add applies only to supplier-account transaction types that reference purchase
        /// orders and have no subcontractor treatment. Without a header model it is false.
        /// </summary>
        public bool IsNoUDCPurchaseOrderRowsBulkAddEnabled
        {
            get
            {
                if (InboundProductTransactionModel == null)
                {
                    return false;
                }

                return InboundProductTransactionModel.TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId && InboundProductTransactionModel.TransactionTypeModel.Entity.ReferenceId == DynaTransactionTypeModel.PurchaseOrderReferenceId
                    && InboundProductTransactionModel.TransactionTypeModel.Entity.SubcontractorTreatmentId == null;
            }
        }

        public bool CanNoUDCPurchaseOrderRowsBulkAdd()
        {
            return IsNoUDCPurchaseOrderRowsBulkAddEnabled;
        }

        /// <summary>
        /// Saves and locks the header the same way as Add. Then it lets the user pick a purchase
        /// order and opens the bulk-add window for it.
        /// </summary>
        public async void NoUDCPurchaseOrderRowsBulkAdd()
        {
            bool isEntityDetached = DbContext.Entry(InboundProductTransactionModel.Entity).State == EntityState.Detached;
            if (isEntityDetached)
            {
                DbContext.ProductTransactions.Add(InboundProductTransactionModel.Entity);
            }

            var result = await DbContext.SaveChangesAsync();
            // On a failed save under the customization check, only the error is shown. The else
            // branch holds all further work, so nothing else runs.
            if(result == -1 && CustomizedCode.IsVellalor())
            {
                NotificationAlertManager.Send("Errore in aggiunta riga", "Riprovare. Se il problema persiste reinserire la testata.", NotificationType.Error);
            }
            else
            {
                if (isEntityDetached)
                {
                    InboundProductTransactionModel.Lock();
                }

                // The search list is narrowed to orders from the header's supplier that still have
                // at least one open, non-deleted row. The cast to int? lets the order's supplier
                // id compare with the header's nullable SupplierId.
                var result2 = new PurchaseOrdersSearchListViewModel(Window);

                result2.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (int?)x.SupplierId == InboundProductTransactionModel.Entity.SupplierId);
                result2.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.PurchaseOrderRows.Any(x => !x.IsClosed && !x.IsDeleted));

                var purchaseOrderId = await result2.SelectItem();
                // A selection that IsNullOrZero reports as empty, for example a cancelled search,
                // ends the method with no window and no RefreshDetails.
                if (!((int?)purchaseOrderId).IsNullOrZero())
                {
                    // FirstAsync throws if no purchase order has the chosen id.
                    var purchaseOrder = await DbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId).FirstAsync();

                    List<string> allerts = new List<string>();

                    // Header consistency checks run only when the header already has non-pallet,
                    // non-deleted rows, and the series must then match. The remaining fields are
                    // compared only if some live row came from a purchase order. For example, a
                    // header with only manual rows and a different currency raises just the series
                    // check.
                    if (InboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => !x.IsPalletMovement && !x.IsDeleted).Any())
                    {
                        if (InboundProductTransactionModel.Entity.SeriesId != purchaseOrder.SeriesId)
                        {
                            allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionSeriesAlert.Label"));
                        }

                        if (InboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null && !x.IsDeleted).Any())
                        {
                            if (InboundProductTransactionModel.Entity.CarriageTypeId != purchaseOrder.CarriageTypeId)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionCarriageTypeAlert.Label"));
                            }

                            if (InboundProductTransactionModel.Entity.TransportTypeId != purchaseOrder.TransportTypeId)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionTransportTypeAlert.Label"));
                            }

                            if (InboundProductTransactionModel.Entity.PaymentMethodId != purchaseOrder.PaymentMethodId)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionPaymentMethodAlert.Label"));
                            }

                            if (InboundProductTransactionModel.Entity.DeadlineId != purchaseOrder.DeadlineId)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionDeadlineAlert.Label"));
                            }

                            if (InboundProductTransactionModel.Entity.CurrencyId != purchaseOrder.CurrencyId)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionCurrencyAlert.Label"));
                            }

                            if (InboundProductTransactionModel.Entity.SalesAgentId != purchaseOrder.Supplier.SalesAgentId)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionSalesAgentAlert.Label"));
                            }

                            if (InboundProductTransactionModel.Entity.Discount1 != purchaseOrder.Discount1 ||
                                InboundProductTransactionModel.Entity.Discount2 != purchaseOrder.Discount2)
                            {
                                allerts.Add(App.Resources.GetByKey(@"Entities.ProductTransactionRow.Properties.TransactionDiscountAlert.Label"));
                            }
                        }
                    }

                    // Each mismatch is sent as its own error notification and no window opens. For
                    // example, a different currency and payment method produce two notifications.
                    if (allerts.Any())
                    {
                        foreach (var allert in allerts)
                        {
                            NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_SaveError_Snackbar, allert, NotificationType.Error);
                        }
                        return;
                    }
                    else
                    {
                        // The bulk-add control receives the chosen order id, this list view model
                        // and the shared context.
                        var window = new Child(new DynaInboundNoUDCPurchaseOrderRowsBulkAdd(purchaseOrderId, this, DbContext))
                        {
                            Width = 1200,
                            Height = 800,
                            ShowMaxRestoreButton = false,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            WindowState = WindowState.Normal
                        };

                        (window.DataContext as ERP.Core.ViewModels.Base.BaseViewModel).Window = window;

                        // The window title joins the label, the order's document number and its
                        // document date in dd/MM/yyyy form. The close hook repeats the refresh
                        // done after a plain add.
                        WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Entities.ProductTransactions.NoUDCPurchaseOrderRowsBulkAdd.Label") + " - " + purchaseOrder.DocumentNumber + " (" + purchaseOrder.DocumentDate.ToString("dd/MM/yyyy") + ")", () =>
                        {
                            OnRowWindowClose();
                            if (CustomizedCode.IsVellalor())
                            {
                                InboundProductTransactionModel.NotifyPropertyChanged("IsSuspended");
                            }
                            InboundProductTransactionModel.NotifyPropertyChanged("HasRows");
                            InboundProductTransactionModel.NotifyPropertyChanged("Currency");
                            ModelsList = null;
                            NotifyPropertyChanged("ModelsList");
                        });
                    }


                    // Reached only when the bulk-add window was opened. The alert path returns
                    // before it.
                    if (RefreshDetails != null)
                    {
                        RefreshDetails();
                    }
                }
            }
        }

        public override void Delete(DynaInboundProductTransactionRowModel model)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Wraps each parent entity in a row model. The ModelsList getter calls it while building
        /// the list.
        /// </summary>
        public override DynaInboundProductTransactionRowModel ModelBuilder(ProductTransactionRow entity)
        {
            return new DynaInboundProductTransactionRowModel(entity);
        }
    }
}
