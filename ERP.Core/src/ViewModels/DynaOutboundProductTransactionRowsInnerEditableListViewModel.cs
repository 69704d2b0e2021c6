/*
 * Backs an editable grid of outbound product transaction rows, built from a parent collection of
 * ProductTransactionRow entities that shares a DbContext with the header transaction model. Rows
 * can be reordered, added, edited and viewed through dialog windows. Every add path first makes
 * sure the header is saved and locked, then opens an add window, runs one of two return-creation
 * flows or opens the tray assembly bulk add. When such a window closes, ReloadModelsList disposes
 * the row models, rebuilds the list and reloads navigation references and any rows that were
 * deleted or renumbered in the database. IsView and AddTypes are computed on first read and
 * cached, and IsView gates moving, adding and the choice of window in Edit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using UserControl = System.Windows.Controls.UserControl;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The generic base supplies FatherCollection, Predicate, DbContext and Window. This class
    /// builds a DynaOutboundProductTransactionRowModel for each ProductTransactionRow that passes
    /// Predicate.
    /// </summary>
    public class DynaOutboundProductTransactionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Created on first read and cached. MoveUp runs only when CanMoveUp allows it, and
        /// ReloadCommands refreshes that check after each selection change or move.
        /// </summary>
        private DelegateCommand _moveUpCommand;
        public DelegateCommand MoveUpCommand =>
            _moveUpCommand ?? (_moveUpCommand = new DelegateCommand(param =>
            {
                MoveUp();
            }, param =>
            {
                return CanMoveUp();
            }));
        /// <summary>
        /// Returns false when nothing is selected or the list is view-only. Otherwise the first row
        /// (index 0) and a selection missing from the list (index -1) both fail the "&gt; 0" test.
        /// </summary>
        private bool CanMoveUp()
        {
            if (SelectedModel == null || IsView)
            {
                return false;
            }
            return ModelsList.IndexOf(SelectedModel) > 0;
        }
        /// <summary>
        /// Every row is first renumbered 1..n in list order, so the swap always moves between two
        /// distinct, consecutive numbers even if the stored numbers had gaps or ties. Example: rows
        /// A, B, C stored as 0, 0, 5 become 1, 2, 3. Moving C up swaps its number with B's, giving
        /// A=1, C=2, B=3, and the list order becomes A, C, B.
        /// </summary>
        private void MoveUp()
        {
            var i = 1;
            foreach (var el in ModelsList)
            {
                el.Entity.RowNumber = i;
                i++;
            }
            // The index is assumed to be at least 1, as CanMoveUp guarantees. Called directly on
            // the first row, index - 1 would be -1 and the indexer would throw.
            var index = ModelsList.IndexOf(SelectedModel);
            var row = ModelsList[index].Entity.RowNumber;
            ModelsList[index].Entity.RowNumber = ModelsList[index - 1].Entity.RowNumber;
            ModelsList[index - 1].Entity.RowNumber = row;
            // Move raises a collection Move notification, so the bound grid reorders without a
            // rebuild and the selected model object stays the same.
            ModelsList.Move(index, index - 1);
            // This one save writes the renumbering of every row, not only the two that were
            // swapped, along with any other pending change in the shared context.
            DbContext.SaveChanges();
            ReloadCommands();
        }
        private DelegateCommand _moveDownCommand;
        public DelegateCommand MoveDownCommand =>
            _moveDownCommand ?? (_moveDownCommand = new DelegateCommand(param =>
            {
                MoveDown();
            }, param =>
            {
                return CanMoveDown();
            }));
        private bool CanMoveDown()
        {
            if (SelectedModel == null || IsView)
            {
                return false;
            }
            // The last row cannot move down, and a selection that is not in the list gives an
            // index of -1, which also returns false.
            var index = ModelsList.IndexOf(SelectedModel);
            return index >= 0 && index < ModelsList.Count - 1;
        }
        /// <summary>
        /// Mirror of MoveUp. It renumbers all rows 1..n, swaps the selected row's number with the
        /// next row's, moves the item down one place, saves and refreshes both commands. It relies
        /// on CanMoveDown to ensure a next row exists.
        /// </summary>
        private void MoveDown()
        {
            var i = 1;
            foreach (var el in ModelsList)
            {
                el.Entity.RowNumber = i;
                i++;
            }
            var index = ModelsList.IndexOf(SelectedModel);
            var row = ModelsList[index].Entity.RowNumber;
            ModelsList[index].Entity.RowNumber = ModelsList[index + 1].Entity.RowNumber;
            ModelsList[index + 1].Entity.RowNumber = row;
            ModelsList.Move(index, index + 1);
            DbContext.SaveChanges();
            ReloadCommands();
        }
        /// <summary>
        /// Both commands depend on the selection and on its position in the list, so both are
        /// re-evaluated together.
        /// </summary>
        public void ReloadCommands()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }
        private DynaOutboundProductTransactionRowModel _selectedModel;
        /// <summary>
        /// Command states are refreshed before the property change is raised, so the move buttons
        /// reflect the new selection as soon as bindings update.
        /// </summary>
        public DynaOutboundProductTransactionRowModel SelectedModel
        {
            get => _selectedModel;
            set
            {
                _selectedModel = value;
                ReloadCommands();
                NotifyPropertyChanged(nameof(SelectedModel));
            }
        }
        private ObservableCollection<DynaOutboundProductTransactionRowModel> _modelsList;
        /// <summary>
        /// Built lazily. A null backing field means the next read rebuilds the list from
        /// FatherCollection. ReloadModelsList and Dispose rely on this by setting the field to
        /// null, and each rebuild creates new models through ModelBuilder.
        /// </summary>
        public ObservableCollection<DynaOutboundProductTransactionRowModel> ModelsList
        {
            get
            {
                if (_modelsList == null)
                {
                    // Rows are sorted by RowNumber, with Id breaking ties. Example: (RowNumber 2,
                    // Id 7), (1, 9), (1, 4) gives the order Id 4, Id 9, Id 7.
                    _modelsList = new ObservableCollection<DynaOutboundProductTransactionRowModel>(FatherCollection.Where(Predicate).Select(child =>
                    {
                        return ModelBuilder(child);
                    }).OrderBy(x => x.Entity.RowNumber).ThenBy(x => x.Entity.Id));
                }
                return _modelsList;
            }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged(nameof(ModelsList));
            }
        }
        private DelegateCommand _trayAssemblyBulkAddCommand;
        /// <summary>
        /// Its CanExecute is re-evaluated on each validation tick. That check can also clear
        /// AddTypes as a side effect (see CanOpenTrayAssemblyBulkAdd).
        /// </summary>
        public DelegateCommand TrayAssemblyBulkAddCommand =>
            _trayAssemblyBulkAddCommand ?? (_trayAssemblyBulkAddCommand = new DelegateCommand(param =>
            {
                TrayAssemblyBulkAdd();
            }, param =>
            {
                return CanOpenTrayAssemblyBulkAdd(param);
            }));
        private DynaOutboundProductTransactionModel _outboundProductTransactionModel;
        /// <summary>
        /// AddTypes, IsView, Add and the bulk-add checks all read the header's Entity and
        /// TransactionTypeModel, so this must be set before any of them is used. The constructor
        /// sets it.
        /// </summary>
        public DynaOutboundProductTransactionModel OutboundProductTransactionModel
        {
            get => _outboundProductTransactionModel;
            set
            {
                _outboundProductTransactionModel = value;
                NotifyPropertyChanged(nameof(OutboundProductTransactionModel));
            }
        }
        private List<AddType> _addTypes;
        /// <summary>
        /// Built once, on first read. Return transaction types get two return entries ahead of the
        /// plain add entry. The second constructor argument of each AddType is the string that Add
        /// compares with param.ToString() to choose its flow.
        /// </summary>
        public List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>();
                    // Depends on the header model's transaction type being loaded when the list is
                    // first read. Later changes to IsReturn do not rebuild the cached list.
                    if (OutboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn)
                    {
                        _addTypes.Add(new AddType(
                        App.Resources.GetByKey("Entities.ProductTransactions.Properties.CreateReturnFromInbound.Label"),
                        "CreateReturnFromInbound",
                        PackIconKind.AlphaRCircleOutline));
                        _addTypes.Add(new AddType(
                            App.Resources.GetByKey("Entities.ProductTransactions.Properties.CreateReturnFromInboundRow.Label"),
                            "CreateReturnFromInboundRow",
                            PackIconKind.CubeReturn));
                    }
                    _addTypes.Add(new AddType(
                        App.Resources.GetByKey("Default.Tooltips.Add.Text"),
                "Add",
                        PackIconKind.PlusBox));

                }
                return _addTypes;
            }
        }

        private bool? _isView;
        /// <summary>
        /// Computed once and cached in _isView. Nothing here clears it, so it keeps the value it
        /// had on first read for the life of this view model.
        /// </summary>
        public bool IsView
        {
            get
            {
                if (!_isView.HasValue)
                {
                    // With a non-empty product-group list, any row whose product's group is not in
                    // the list makes the whole list view-only. A row with no product maps to 0.
                    // Example: groups [3, 5] and rows in groups 3 and 8 give true. Reading
                    // ModelsList here builds it if needed.
                    if (_userProductGroups != null && _userProductGroups.Any() && ModelsList.Any(x => !_userProductGroups.Contains(x.Entity?.Product?.ProductGroupId ?? 0)))
                    {
                        _isView = true;
                    }
                    else
                    {
                        // Without a group restriction, the header's Id decides through the static
                        // IsViewOnly check.
                        _isView = DynaOutboundProductTransactionModel.IsViewOnly(OutboundProductTransactionModel.Entity.Id);
                    }
                }
                return _isView.Value;
            }
        }
        public bool IsTrayAssembly => TrayAssemblyHelper.IsTrayAssembly;
        /// <summary>
        /// Copied onto the entity of every row created through the plain add window.
        /// </summary>
        public bool IsPalletMovement { get; set; }
        /// <summary>
        /// Invoked after every add, return, edit and bulk-add window closes, always before the list
        /// is rebuilt.
        /// </summary>
        public Action OnRowWindowClose { get; set; }
        /// <summary>
        /// Read only when the IsGardano customization is active, where it chooses between the edit
        /// and view windows. The owner must assign it in that case.
        /// </summary>
        public Func<bool> GetIsEditMode { get; set; }
        /// <summary>
        /// Product group ids used only by IsView. Null or empty means no restriction.
        /// </summary>
        public List<int> _userProductGroups { get; set; }
        /// <summary>
        /// The father collection and dbContext go to the base. The optional callback and group list
        /// default to null, which disables the callback and the group check.
        /// </summary>
        public DynaOutboundProductTransactionRowsInnerEditableListViewModel(ObservableCollection<ProductTransactionRow> fatherCollection, ErpDatabaseContainer dbContext, DynaOutboundProductTransactionModel outboundProductTransactionModel, Action onRowWindowClose = null, List<int> userProductGroups = null) : base(fatherCollection, dbContext)
        {
            OutboundProductTransactionModel = outboundProductTransactionModel;
            OnRowWindowClose = onRowWindowClose;
            _userProductGroups = userProductGroups;
        }
        /// <summary>
        /// The bulk-add availability depends on header fields such as the deposit and transaction
        /// type, which change without raising a command event. Each tick re-evaluates it.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            TrayAssemblyBulkAddCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        /// <summary>
        /// Adds the view-only gate on top of the base rule. CanOpenTrayAssemblyBulkAdd goes through
        /// this method too.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return base.CanAdd(param) && !IsView;
        }
        /// <summary>
        /// The string value of param selects the flow. "CreateReturnFromInbound" and
        /// "CreateReturnFromInboundRow" run the return flows, and anything else, including null and
        /// "Add", opens the add window. Being async void, exceptions after the first await are not
        /// returned to the caller.
        /// </summary>
        public override async void Add(object param)
        {
            // A detached header has never been added to this context. Adding it lets the following
            // SaveChanges insert it, so the header exists in the database before new rows point at
            // its Id.
            var saveProductTransaction = DbContext.Entry(OutboundProductTransactionModel.Entity).State == EntityState.Detached;
            if (saveProductTransaction)
            {
                DbContext.ProductTransactions.Add(OutboundProductTransactionModel.Entity);
            }
            // SaveChanges writes every pending change in the shared context, not only the header.
            var res = DbContext.SaveChanges();
            // A save result of -1 stops the add only under IsVellalor; in every other case the flow
            // continues.
            if (res == -1 && CustomizedCode.IsVellalor())
            {
                NotificationAlertManager.Send(title: "Errore in aggiunta riga", message: "Riprovare. Se il problema persiste reinserire la testata.", notificationType: Notification.Wpf.NotificationType.Error);
                return;
            }

            //se ho salvato la testata allora la blocco per tutte le finestre.
            if (saveProductTransaction)
            {
                // The header is locked only when it was inserted by this call. An already tracked
                // header is left as it is.
                OutboundProductTransactionModel.Lock();
            }

            if (param != null && param.ToString() == "CreateReturnFromInbound")
            {
                // Returns the ids of the created rows, or null. In either case the callback and
                // the reload below still run.
                var rowIds = await DynaOutboundProductTransactionAddViewModel.CreateFastReturn(
                    OutboundProductTransactionModel.Entity,
                    DbContext,
                    Window,
                    OutboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled);
                if (rowIds != null)
                {
                    // Selects the purchase order rows linked to the new, non-deleted rows that are
                    // closed. One question covers all of them, and a Yes answer reopens each one
                    // with a single save.
                    var purchaseOrderRows = await DbContext.ProductTransactionRows
                        .Where(x => rowIds.Contains(x.Id) && x.PurchaseOrderRowId != null && !x.IsDeleted && x.PurchaseOrderRow.IsClosed)
                        .Select(x => x.PurchaseOrderRow).ToListAsync();
                    if (purchaseOrderRows.Any())
                    {
                        // Falls back to the application main window when this view model has no
                        // window. The cast yields null if the main window is not a MetroWindow.
                        MetroWindow metroWindow = Window ?? System.Windows.Application.Current.MainWindow as MetroWindow;

                        // Closing the dialog with cancel counts as No, so purchase order rows are
                        // reopened only on an explicit Yes.
                        MetroDialogSettings settings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        var result = await DialogManager.ShowMessageAsync(metroWindow,
                            ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_ReturnsManager_Text,
                            App.Resources.GetByKey("Entities.OutboundProductTransactionRow.Properties.ShouldReopenPurchaseOrderRow"),
                            MessageDialogStyle.AffirmativeAndNegative,
                            settings);

                        if (result == MessageDialogResult.Affirmative)
                        {
                            foreach (var poRow in purchaseOrderRows)
                            {
                                poRow.IsClosed = false;
                            }
                            DbContext.SaveChanges();
                        }
                    }
                }
                // Passing null to ReloadModelsList reloads the references of every row, since a
                // return can create several rows at once.
                OnRowWindowClose?.Invoke();
                ReloadModelsList(null);

                // Raising a change for CurrencyId on the header makes bindings that depend on it
                // read it again after the rows have changed.
                OutboundProductTransactionModel.NotifyPropertyChanged(nameof(OutboundProductTransactionModel.CurrencyId));
            }
            else if (param != null && param.ToString() == "CreateReturnFromInboundRow")
            {
                // Single-row variant. It returns the new row's id, or null when nothing was
                // created.
                var rowId = await DynaOutboundProductTransactionAddViewModel.CreateFastRowReturn(
                    OutboundProductTransactionModel.Entity,
                    DbContext,
                    Window,
                    OutboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled);

                if (rowId != null)
                {
                    // DefaultIfEmpty(null) followed by FirstOrDefaultAsync gives null when the row
                    // has no closed purchase order row, and that skips the dialog.
                    var purchaseOrderRow = await DbContext.ProductTransactionRows
                    .Where(x => x.Id == rowId.Value && x.PurchaseOrderRowId != null && !x.IsDeleted && x.PurchaseOrderRow.IsClosed)
                    .Select(x => x.PurchaseOrderRow).DefaultIfEmpty(null).FirstOrDefaultAsync();

                    if (purchaseOrderRow != null)
                    {
                        MetroWindow metroWindow = Window ?? System.Windows.Application.Current.MainWindow as MetroWindow;

                        MetroDialogSettings settings = new MetroDialogSettings()
                        {
                            AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                            NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                            DialogResultOnCancel = MessageDialogResult.Negative
                        };

                        var result = await DialogManager.ShowMessageAsync(metroWindow,
                            ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_ReturnsManager_Text,
                            App.Resources.GetByKey("Entities.OutboundProductTransactionRow.Properties.ShouldReopenPurchaseOrderRow"),
                            MessageDialogStyle.AffirmativeAndNegative,
                            settings);

                        if (result == MessageDialogResult.Affirmative)
                        {
                            purchaseOrderRow.IsClosed = false;
                            DbContext.SaveChanges();
                        }
                    }
                }

                OnRowWindowClose?.Invoke();
                ReloadModelsList(null);
                OutboundProductTransactionModel.NotifyPropertyChanged(nameof(OutboundProductTransactionModel.CurrencyId));
            }
            else
            {
                // A fresh entity with RowNumber and other fields left at their defaults. Only the
                // pallet flag and the header link are set here.
                var outboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(new ProductTransactionRow());
                outboundProductTransactionRowModel.Entity.IsPalletMovement = IsPalletMovement;
                // The header Id is valid here because the header was saved above if it was new.
                outboundProductTransactionRowModel.Entity.ProductTransactionId = OutboundProductTransactionModel.Entity.Id;

                var outboundProductTransactionRowAdd = new DynaOutboundProductTransactionRowAdd(this, outboundProductTransactionRowModel);

                var w = new AddWindow(outboundProductTransactionRowAdd, true) { SizeToContent = SizeToContent.WidthAndHeight };
                // When the add window closes and the model is still new (nothing was saved), ghost
                // productions that the add view model recorded are deleted. The list is then
                // rebuilt around the created entity.
                WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowAdd.Title.Label", onClosed: () =>
                {
                    var model = (outboundProductTransactionRowAdd.DataContext as DynaOutboundProductTransactionRowAddViewModel).Model;
                    if (model.Entity.IsNew)
                    {
                        GhostProductionUtils.DeleteGhostProductions((outboundProductTransactionRowAdd.DataContext as DynaOutboundProductTransactionRowAddViewModel).GhostPalletTransactionRowNewIds);
                    }
                    OnRowWindowClose?.Invoke();
                    // ReloadModelsList looks this entity up by Id in the header's rows. If no row
                    // there has that Id, the lookup gives null and every row is reloaded instead.
                    ReloadModelsList(outboundProductTransactionRowModel.Entity);
                    OutboundProductTransactionModel.NotifyPropertyChanged(nameof(OutboundProductTransactionModel.CurrencyId));
                });
            }
        }
        /// <summary>
        /// Pending changes are saved before the edit control is built from the row's Id alone. In
        /// the view-only case without the IsGardano customization, no close callback is passed, so
        /// the list is not reloaded afterwards.
        /// </summary>
        public override void Edit(DynaOutboundProductTransactionRowModel model)
        {
            DbContext.SaveChanges();
            var outboundProductTransactionRowEdit = new DynaOutboundProductTransactionRowEdit(this, model.Entity.Id);
            // GetIsEditMode is consulted only under IsGardano. There it decides whether the window
            // is an edit or a view window, and both run the refresh callback when they close.
            if (IsView)
            {
                if (!CustomizedCode.IsGardano())
                {
                    // A read-only window with no onClosed, so nothing is refreshed when it closes.
                    var w = new ViewWindow(outboundProductTransactionRowEdit, true) { SizeToContent = SizeToContent.WidthAndHeight };
                    WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowView.Title.Label");
                }
                else
                {
                    if (GetIsEditMode())
                    {
                        var w = new EditWindow(outboundProductTransactionRowEdit, true) { SizeToContent = SizeToContent.WidthAndHeight };
                        WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowEdit.Title.Label",
                            onClosed: () => {
                                EditCallback(outboundProductTransactionRowEdit.DataContext as DynaOutboundProductTransactionRowEditViewModel, model.Entity);
                            });
                    }
                    else
                    {
                        var w = new ViewWindow(outboundProductTransactionRowEdit, true) { SizeToContent = SizeToContent.WidthAndHeight };
                        WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowView.Title.Label",
                            onClosed: () => {
                                EditCallback(outboundProductTransactionRowEdit.DataContext as DynaOutboundProductTransactionRowEditViewModel, model.Entity);
                            });
                    }
                        
                }
            }
            else
            {
                // Without IsGardano, a list that is not view-only always opens the edit window.
                if (!CustomizedCode.IsGardano() || (CustomizedCode.IsGardano() && GetIsEditMode()))
                {
                    // On close, EditCallback disposes the edit view model and reloads the row, its
                    // linked rows and the list.
                    var w = new EditWindow(outboundProductTransactionRowEdit, true) { SizeToContent = SizeToContent.WidthAndHeight };
                    WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowEdit.Title.Label", onClosed: () => {
                        EditCallback(outboundProductTransactionRowEdit.DataContext as DynaOutboundProductTransactionRowEditViewModel, model.Entity);
                    });
                }
                else
                {
                    var w = new ViewWindow(outboundProductTransactionRowEdit, true) { SizeToContent = SizeToContent.WidthAndHeight };
                    WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowView.Title.Label", onClosed: () => {
                        EditCallback(outboundProductTransactionRowEdit.DataContext as DynaOutboundProductTransactionRowEditViewModel, model.Entity);
                    });
                }
                    
            }

        }
        /// <summary>
        /// Opens a read-only window without saving first and without a close callback, so the list
        /// is not refreshed afterwards.
        /// </summary>
        public override void View(DynaOutboundProductTransactionRowModel model)
        {
            var outboundProductTransactionRowEdit = new DynaOutboundProductTransactionRowEdit(this, model.Entity.Id);
            var w = new ViewWindow(outboundProductTransactionRowEdit, true) { SizeToContent = SizeToContent.WidthAndHeight };
            WindowsManager.OpenWindowDialog(w, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowView.Title.Label");
        }
        /// <summary>
        /// The order matters. The edit view model is disposed, then the row and its linked rows are
        /// re-read from the database, then the owner's callback runs, and only then is the list
        /// rebuilt, so new models see the reloaded values.
        /// </summary>
        public void EditCallback(DynaOutboundProductTransactionRowEditViewModel editViewModel, ProductTransactionRow productTransactionRow)
        {
            editViewModel.Dispose();
            ReloadEntry(productTransactionRow);
            OnRowWindowClose?.Invoke();
            ReloadModelsList(productTransactionRow);
        }
        /// <summary>
        /// Reload overwrites the tracked entity with its database values. This covers the row
        /// itself, the row it links to, and every non-deleted header row that links back to it.
        /// Example: row 10 linked to 12 reloads 10, 12 and any row whose link is 10.
        /// </summary>
        public void ReloadEntry(ProductTransactionRow productTransactionRow)
        {
            DbContext.Entry(productTransactionRow).Reload();

            // A link id that is null or 0 means the row is not linked.
            if (!productTransactionRow.LinkedProductTransactionRowId.IsNullOrZero())
            {
                foreach (var el in OutboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.Id == productTransactionRow.LinkedProductTransactionRowId && !x.IsDeleted))
                {
                    DbContext.Entry(el).Reload();
                }
            }

            foreach (var el in OutboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.LinkedProductTransactionRowId != null && x.LinkedProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted))
            {
                DbContext.Entry(el).Reload();
            }
        }
        /// <summary>
        /// Disposes the current models and drops the list. The next read of ModelsList, which
        /// happens in this same method, builds new models from FatherCollection.
        /// </summary>
        public void ReloadModelsList(ProductTransactionRow productTransactionRow)
        {
            foreach (var model in ModelsList)
            {
                model.Dispose();
            }
            ModelsList = null;
            NotifyPropertyChanged(nameof(ModelsList));

            if (productTransactionRow != null)
            {
                // Swaps the passed entity for the instance held in the header's row collection
                // with the same Id, or null if there is none.
                productTransactionRow = OutboundProductTransactionModel.Entity.ProductTransactionRows.FirstOrDefault(x => x.Id == productTransactionRow.Id);
            }

            // With no row given, the references of every row in the freshly rebuilt list are
            // loaded.
            if (productTransactionRow == null)
            {
                //ptrow null indica qualunque ptrow, quindi reload di un po di cose.
                foreach (var el in ModelsList)
                {
                    ReloadProductTransactionRow(el.Entity);
                }
            }

            if (productTransactionRow != null)
            {
                // With a row given, references are loaded for that row and for linked rows in both
                // directions, following the same link rules as ReloadEntry.
                ReloadProductTransactionRow(productTransactionRow);

                //se ho un una ptrow, ho un linked mi tocca ricaricare pure quella allora
                if (!productTransactionRow.LinkedProductTransactionRowId.IsNullOrZero()
                    && OutboundProductTransactionModel.Entity.ProductTransactionRows.Any(x => x.Id == productTransactionRow.LinkedProductTransactionRowId && !x.IsDeleted))
                {
                    foreach (var el in OutboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.Id == productTransactionRow.LinkedProductTransactionRowId && !x.IsDeleted))
                    {
                        ReloadProductTransactionRow(el);
                    }
                }

                //se ho un una ptrow ho puo un linked entrante mi tocca ricaricare pure quella allora
                if (OutboundProductTransactionModel.Entity.ProductTransactionRows.Any(x => x.LinkedProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted))
                {
                    foreach (var el in OutboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.LinkedProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted))
                    {
                        ReloadProductTransactionRow(el);
                    }
                }
            }


            // A separate short-lived context reads committed database values, independent of what
            // the shared DbContext is tracking. It is disposed at the end of the block.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Ids of this header's rows that are marked deleted in the database.
                var deletedProductTransactionRowIds = dbContext.ProductTransactionRows.Where(x => x.IsDeleted && x.ProductTransactionId == OutboundProductTransactionModel.Entity.Id).Select(x => x.Id).ToList();
                // Parent rows still flagged not deleted locally but deleted in the database are
                // reloaded, so their IsDeleted flag catches up before the list is rebuilt.
                var unupdatedRowIds = FatherCollection.Where(x => !x.IsDeleted && deletedProductTransactionRowIds.Contains(x.Id)).ToList();

                foreach (var unupdatedRow in unupdatedRowIds)
                {
                    DbContext.Entry(unupdatedRow).Reload();
                }

                //riapplico i filtri perde righe che erano magari dentro e sono usciate a seguito del ricarico fatto prima, per mettere valori aggiornati.
                if (unupdatedRowIds.Any())
                {
                    foreach (var el in ModelsList.Where(x => unupdatedRowIds.Select(a => a.Id).Contains(x.Entity.Id)))
                    {
                        el.Dispose();
                    }
                    ModelsList = null;
                    NotifyPropertyChanged(nameof(ModelsList));
                }

                // The comparison starts after the target row's RowNumber, or after 0 when no row
                // was given, so every numbered row is checked. Example: target RowNumber 3,
                // tracked row 4 stored as 5 after an insert; it is reloaded and the list is
                // rebuilt once after the loop.
                var rowNumber = productTransactionRow?.RowNumber ?? 0;
                var updatedNecessary = false;
                // Database rows are matched against the header's ProductTransactionRows, not
                // against FatherCollection.
                var subsequentRows = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductTransactionId == OutboundProductTransactionModel.Entity.Id && x.RowNumber > rowNumber).ToList();
                foreach (var unupdatedRow in subsequentRows)
                {
                    if (OutboundProductTransactionModel.Entity.ProductTransactionRows.Any(x => x.Id == unupdatedRow.Id && x.RowNumber != unupdatedRow.RowNumber))
                    {
                        DbContext.Entry(OutboundProductTransactionModel.Entity.ProductTransactionRows.First(x => x.Id == unupdatedRow.Id &&
                        x.RowNumber != unupdatedRow.RowNumber)).Reload();

                        updatedNecessary = true;
                    }
                }
                if (updatedNecessary)
                {
                    ModelsList = null;
                    NotifyPropertyChanged(nameof(ModelsList));
                }
            }
        }
        /// <summary>
        /// Loads each reference through DbContext. Each optional chain runs only when its foreign
        /// key is neither null nor zero, and then loads the related row and, through it, the parent
        /// document.
        /// </summary>
        public void ReloadProductTransactionRow(ProductTransactionRow productTransactionRow)
        {
            DbContext.Entry(productTransactionRow).Reference(x => x.Product).Load();
            // Product can be null, so its group is loaded only when a product is present.
            if (productTransactionRow.Product != null)
            {
                DbContext.Entry(productTransactionRow.Product).Reference(x => x.ProductGroup).Load();
            }

            DbContext.Entry(productTransactionRow).Reference(x => x.ProductCategory).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.MainMeasureUnit).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.AlternativeMeasureUnit).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.InvoiceMeasureUnit).Load();

            DbContext.Entry(productTransactionRow).Reference(x => x.Certification).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.Declaration).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.ConaiCodification).Load();

            if (!productTransactionRow.PurchaseOrderRowId.IsNullOrZero())
            {
                DbContext.Entry(productTransactionRow).Reference(x => x.PurchaseOrderRow).Load();
                DbContext.Entry(productTransactionRow.PurchaseOrderRow).Reference(x => x.PurchaseOrder).Load();
            }

            if (!productTransactionRow.DeliveryId.IsNullOrZero())
            {
                DbContext.Entry(productTransactionRow).Reference(x => x.Delivery).Load();
                DbContext.Entry(productTransactionRow.Delivery).Reference(x => x.SalesOrderRow).Load();
                if (!productTransactionRow.Delivery.SalesOrderRowId.IsNullOrZero())
                {
                    DbContext.Entry(productTransactionRow.Delivery.SalesOrderRow).Reference(x => x.Order).Load();
                }
                if (!productTransactionRow.Delivery.ProductionOrderRowId.IsNullOrZero())
                {
                    DbContext.Entry(productTransactionRow.Delivery.ProductionOrderRow).Reference(x => x.Order).Load();
                }
            }

            if (!productTransactionRow.ChargeId.IsNullOrZero())
            {
                DbContext.Entry(productTransactionRow).Reference(x => x.Charge).Load();
                DbContext.Entry(productTransactionRow.Charge).Reference(x => x.SalesOrderRow).Load();
                DbContext.Entry(productTransactionRow.Charge.SalesOrderRow).Reference(x => x.Order).Load();
            }

            if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero())
            {
                DbContext.Entry(productTransactionRow).Reference(x => x.ProductionOrderRow).Load();
                DbContext.Entry(productTransactionRow.ProductionOrderRow).Reference(x => x.Order).Load();
                DbContext.Entry(productTransactionRow.ProductionOrderRow.Order).Reference(x => x.Customer).Load();
            }

            if (!productTransactionRow.QuoteRowId.IsNullOrZero())
            {
                DbContext.Entry(productTransactionRow).Reference(x => x.QuoteRow).Load();
                DbContext.Entry(productTransactionRow.QuoteRow).Reference(x => x.Quote).Load();
            }
        }
        /// <summary>
        /// When bulk add is available and the transaction type has a TrayAssemblyActionType, the
        /// cached add menu is emptied and a change is raised. Since _addTypes stays non-null,
        /// AddTypes is not rebuilt, and the Any() check makes this happen once.
        /// </summary>
        public bool CanOpenTrayAssemblyBulkAdd(object param)
        {
            var res = _canOpenTrayAssemblyBulkAdd(param);
            if (res)
            {
                if (_addTypes != null && _addTypes.Any() && OutboundProductTransactionModel.TransactionTypeModel.Entity.TrayAssemblyActionType != null)
                {
                    _addTypes.Clear();
                    NotifyPropertyChanged(nameof(AddTypes));
                }
            }
            return res;
        }
        /// <summary>
        /// Checks run in order and stop at the first failure. Only the last one opens a new context
        /// and queries the database.
        /// </summary>
        private bool _canOpenTrayAssemblyBulkAdd(object param)
        {
            if (!CanAdd(param))
            {
                return false;
            }
            if (!OutboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled)
            {
                return false;
            }
            if (!TrayAssemblyHelper.IsTrayAssembly)
            {
                return false;
            }
            // The cast to int? allows IsNullOrZero. A header with no deposit (null or 0) cannot
            // use bulk add.
            if (((int?)OutboundProductTransactionModel.Entity.DepositId).IsNullOrZero())
            {
                return false;
            }
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First() requires a deposit with this Id to exist. The deposit's IsUdcHandled
                // flag is the final answer.
                return dbContext.Deposits.Where(x => x.Id == OutboundProductTransactionModel.Entity.DepositId).Select(x => x.IsUdcHandled).First();
            }
        }
        /// <summary>
        /// Saves and locks the header the same way Add does, but a -1 result always stops here and
        /// shows no notification.
        /// </summary>
        public async void TrayAssemblyBulkAdd()
        {
            var saveProductTransaction = DbContext.Entry(OutboundProductTransactionModel.Entity).State == EntityState.Detached;
            if (saveProductTransaction)
            {
                DbContext.ProductTransactions.Add(OutboundProductTransactionModel.Entity);
            }
            var res = DbContext.SaveChanges();
            if (res == -1)
            {
                return;
            }

            //se ho salvato la testata allora la blocco per tutte le finestre.
            if (saveProductTransaction)
            {
                OutboundProductTransactionModel.Lock();
            }

            var dynaOutboundTrayAssemblyBulkAdd =
            new DynaOutboundTrayAssemblyBulkAdd(this);

            // Opens maximized with manual sizing. The window is assigned to its own view model
            // before it is opened, so that view model can refer to its window.
            var w = new Child(dynaOutboundTrayAssemblyBulkAdd) { ShowMaxRestoreButton = false, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
            (w.DataContext as BaseViewModel).Window = w;
            WindowsManager.OpenWindowDialog(w, Window, App.Resources.GetByKey("Entities.TrayAssembly.Label"), onClosed: () =>
            {
                var model = (w.DataContext as DynaOutboundTrayAssemblyBulkAddViewModel).Model;
                // The list is refreshed only when the bulk-add model is no longer new, meaning
                // something was saved.
                if (!model.Entity.IsNew)
                {
                    OnRowWindowClose?.Invoke();
                    ReloadModelsList(null);
                    OutboundProductTransactionModel.NotifyPropertyChanged(nameof(OutboundProductTransactionModel.CurrencyId));
                }
            });
        }

        public override void Delete(DynaOutboundProductTransactionRowModel model)
        {
        }

        /// <summary>
        /// Used by ModelsList to wrap each filtered entity.
        /// </summary>
        public override DynaOutboundProductTransactionRowModel ModelBuilder(ProductTransactionRow entity)
        {
            return new DynaOutboundProductTransactionRowModel(entity);
        }
        private bool disposedValue;
        /// <summary>
        /// The base is disposed first, and disposedValue keeps the cleanup to a single run. The
        /// header model passed to the constructor is disposed here too, so this view model owns it.
        /// Iterating ModelsList rebuilds it first if the backing field is null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Read this in order to understand this pattern.
            // https://stackoverflow.com/questions/538060/proper-use-of-the-idisposable-interface
            if (!disposedValue)
            {
                if (disposing)
                {
                    _moveUpCommand = null;
                    _moveDownCommand = null;

                    OutboundProductTransactionModel.Dispose();
                    _outboundProductTransactionModel = null;

                    foreach (var el in ModelsList)
                    {
                        el.Dispose();
                    }
                    _modelsList = null;

                    OnRowWindowClose = null;
                }
                disposedValue = true;
            }
        }
    }
}
