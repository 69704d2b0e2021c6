/*
 * Backs the editable list of rows inside a transformation product transaction: row models are
 * built lazily from FatherCollection, filtered by Predicate and sorted by RowNumber, then Id.
 * MoveUp and MoveDown renumber the rows and save through the shared DbContext, while SelectedModel
 * and IsView decide which commands are enabled. Add, Edit and View open dialogs; most close
 * callbacks reload data, call OnRowWindowClose and set ModelsList to null so the next read
 * rebuilds it. ReloadModelsList loads navigation references and compares local rows with a
 * separate context to pick up deletions and renumbering done elsewhere.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Services;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// SelectedModel and ModelsList are redeclared with new, so only code typed against this class
    /// reaches the versions below, whose setters refresh the move commands and raise change
    /// notifications.
    /// </summary>
    public class DynaTransformationProductTransactionRowsInnerEditableListViewModel
        : BaseInnerEditableListViewModel<
            DynaTransformationProductTransactionRowModel,
            ProductTransactionRow
        >
    {
        /// <summary>
        /// Created once and cached, so the instance bound in the view is the same one that
        /// ReloadCommands signals.
        /// </summary>
        private DelegateCommand _moveUpCommand;
        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new(
                        param =>
                        {
                            MoveUp();
                        },
                        param =>
                        {
                            return CanMoveUp();
                        }
                    );
                }
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// Disabled with no selection, in view mode, or on the first row. A model missing from the
        /// list gives IndexOf -1, which is also not above 0.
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
        /// Swaps the selected row with the one above it, both in RowNumber and in display order,
        /// then saves.
        /// </summary>
        private void MoveUp()
        {
            // Renumbers every row 1..n in display order first, so the swap works on consecutive
            // numbers even if the stored values had gaps or ties. For example, stored 5, 5, 9
            // become 1, 2, 3.
            int rowNumber = 1;
            foreach (var item in ModelsList)
            {
                item.Entity.RowNumber = rowNumber;
                rowNumber++;
            }
            // Example: with the third row selected (index 2), it takes RowNumber 2 and the row
            // above takes 3. Move then shifts the item from index 2 to 1 so the grid matches the
            // numbers.
            int selectedIndex = ModelsList.IndexOf(SelectedModel);
            int map = ModelsList[selectedIndex].Entity.RowNumber;
            ModelsList[selectedIndex].Entity.RowNumber = ModelsList[selectedIndex - 1].Entity.RowNumber;
            ModelsList[selectedIndex - 1].Entity.RowNumber = map;
            ModelsList.Move(selectedIndex, selectedIndex - 1);
            // Persists the full renumbering, not only the two swapped rows, because every row's
            // RowNumber may have changed above.
            DbContext.SaveChanges();
            // The selection's position has changed; after moving to the top, for example, MoveUp
            // must turn disabled.
            ReloadCommands();
        }

        private DelegateCommand _moveDownCommand;
        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new(
                        param =>
                        {
                            MoveDown();
                        },
                        param =>
                        {
                            return CanMoveDown();
                        }
                    );
                }
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// Disabled with no selection, in view mode, or when the selected row is already last
        /// (index Count - 1).
        /// </summary>
        private bool CanMoveDown()
        {
            if (SelectedModel == null || IsView)
            {
                return false;
            }
            return ModelsList.IndexOf(SelectedModel) < (ModelsList.Count - 1);
        }

        /// <summary>
        /// Mirror of MoveUp: renumber 1..n, swap RowNumber with the next row, move the item down
        /// one place, save.
        /// </summary>
        private void MoveDown()
        {
            int rowNumber = 1;
            foreach (var item in ModelsList)
            {
                item.Entity.RowNumber = rowNumber;
                rowNumber++;
            }
            int selectedIndex = ModelsList.IndexOf(SelectedModel);
            int map = ModelsList[selectedIndex].Entity.RowNumber;
            ModelsList[selectedIndex].Entity.RowNumber = ModelsList[selectedIndex + 1].Entity.RowNumber;
            ModelsList[selectedIndex + 1].Entity.RowNumber = map;
            ModelsList.Move(selectedIndex, selectedIndex + 1);
            DbContext.SaveChanges();
            ReloadCommands();
        }

        /// <summary>
        /// Makes bound buttons re-query CanMoveUp and CanMoveDown; called after each move and each
        /// selection change.
        /// </summary>
        public void ReloadCommands()
        {
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        private DynaTransformationProductTransactionRowModel _selectedModel;
        public new DynaTransformationProductTransactionRowModel SelectedModel
        {
            get { return _selectedModel; }
            set
            {
                // The field is assigned before the commands are refreshed because CanMoveUp and
                // CanMoveDown read SelectedModel.
                _selectedModel = value;

                ReloadCommands();

                NotifyPropertyChanged("SelectedModel");
            }
        }

        private ObservableCollection<DynaTransformationProductTransactionRowModel> _modelsList;
        /// <summary>
        /// Built on first read and cached. Setting it to null, as the dialog close callbacks do,
        /// discards the cache so the next read rebuilds it from the current FatherCollection.
        /// </summary>
        public new ObservableCollection<DynaTransformationProductTransactionRowModel> ModelsList
        {
            get
            {
                if (_modelsList == null)
                {
                    // ThenBy on Id breaks ties, so rows that share a RowNumber (for example
                    // several with 0) keep a stable order.
                    _modelsList = new(
                        FatherCollection
                            .Where(Predicate)
                            .Select(child => ModelBuilder(child))
                            .OrderBy(x => x.Entity.RowNumber)
                            .ThenBy(x => x.Entity.Id)
                    );
                }
                return _modelsList;
            }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged("ModelsList");
            }
        }


        /// <summary>
        /// The command parameter is cast to a row model, so CanExecute depends on the row it is
        /// bound to; OnValidationTickElapsed re-raises it on every tick.
        /// </summary>
        private DelegateCommand _openPurchaseRequestCommand;
        public DelegateCommand OpenPurchaseRequestCommand
        {
            get
            {
                if (_openPurchaseRequestCommand == null)
                {
                    _openPurchaseRequestCommand = new(
                        param =>
                        {
                            OpenPurchaseRequest((DynaTransformationProductTransactionRowModel)param);
                        },
                        param =>
                        {
                            return CanOpenPurchaseRequest((DynaTransformationProductTransactionRowModel)param);
                        }
                    );
                }
                return _openPurchaseRequestCommand;
            }
        }

        /// <summary>
        /// Built once. The bulk unload entry appears only when the app setting allows it and is
        /// listed before the plain Add entry. Each entry's second argument is the key that Add
        /// compares against its param.
        /// </summary>
        private List<AddType> _addTypes;
        public List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new();
                    // The setting is read only on first access, so a later change takes effect
                    // only in a new view model instance.
                    if (AppSettings.GetValue<bool>("DepositInformations.CanUseBulkStockUnloadInTransformationProductTransactions"))
                    {
                        _addTypes.Add(new AddType(
                            App.Resources.GetByKey("TransformationProductTransactions.BulkStockUnload.Title.Label"),
                            "TransformationProductTransactionBulkStockUnload",
                            MaterialDesignThemes.Wpf.PackIconKind.ArrowCollapseDown
                        ));
                    }
                    _addTypes.Add(new AddType(
                        App.Resources.GetByKey("Default.Tooltips.Add.Text"),
                        "Add",
                        MaterialDesignThemes.Wpf.PackIconKind.Plus
                    ));
                }
                return _addTypes;
            }
        }


        private DynaTransformationProductTransactionModel _transformationProductTransactionModel;
        public DynaTransformationProductTransactionModel TransformationProductTransactionModel
        {
            get { return _transformationProductTransactionModel; }
            set
            {
                _transformationProductTransactionModel = value;
                NotifyPropertyChanged("TransformationProductTransactionModel");
            }
        }

        private bool _isForcedView;
        /// <summary>
        /// Evaluated on every read, not cached. Read-only when forced, when a non-empty product
        /// group restriction excludes any listed row's group, or when IsBlocked reports the parent
        /// transaction's Id as blocked. Reading it also builds ModelsList.
        /// </summary>
        public bool IsView
        {
            get
            {
                if (IsForcedView)
                {
                    return true;
                }
                // A null or empty restriction means no limit. With groups [3, 4], rows in groups 3
                // and 7 make the list read-only because 7 is not allowed.
                if (_userProductGroups != null && _userProductGroups.Any() && ModelsList.Any(x => !_userProductGroups.Contains(x.Product.ProductGroupId)))
                {
                    return true;
                }
                return DynaTransformationProductTransactionModel.IsBlocked(TransformationProductTransactionModel.Entity.Id);
            }
        }

        public bool IsForcedView
        {
            get
            {
                return _isForcedView;
            }
            set
            {
                _isForcedView = value;
                // Raises IsView rather than IsForcedView, because IsView is the derived value the
                // UI binds to.
                NotifyPropertyChanged("IsView");
            }
        }

        /// <summary>
        /// Run after a row dialog closes, before the list is rebuilt, so the owner can refresh its
        /// own state.
        /// </summary>
        public Action OnRowWindowClose { get; set; }

        /// <summary>
        /// Product group ids the current user may edit; null or empty applies no restriction in
        /// IsView.
        /// </summary>
        public List<int> _userProductGroups { get; set; }

        public DynaTransformationProductTransactionRowsInnerEditableListViewModel(
            ObservableCollection<ProductTransactionRow> fatherCollection,
            ErpDatabaseContainer dbContext,
            DynaTransformationProductTransactionModel transformationProductTransactionModel,
            Action onRowWindowClose,
            List<int> userProductGroups = null
        ) : base(fatherCollection, dbContext)
        {
            TransformationProductTransactionModel = transformationProductTransactionModel;
            OnRowWindowClose = onRowWindowClose;
            _userProductGroups = userProductGroups;
        }

        /// <summary>
        /// Whether a row links to a purchase request can change without any selection event, so the
        /// command's state is refreshed on each validation tick.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            OpenPurchaseRequestCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Keeps the base conditions and also blocks adding while the list is read-only.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return base.CanAdd(param) && !IsView;
        }

        public override void Add(object param)
        {
            // A detached parent is not yet in the context. It is added and saved first, so the new
            // row below can take its Id as ProductTransactionId.
            bool isNewTransformationProductTransaction = DbContext.Entry(TransformationProductTransactionModel.Entity).State == System.Data.Entity.EntityState.Detached;
            if (isNewTransformationProductTransaction)
            {
                DbContext.ProductTransactions.Add(
                    TransformationProductTransactionModel.Entity
                );
            }
            // Also runs for existing transactions, flushing any pending edits before a dialog
            // opens.
            DbContext.SaveChanges();
            if (isNewTransformationProductTransaction)
            {
                // Only a transaction saved for the first time here is locked; an existing one is
                // left as it was.
                TransformationProductTransactionModel.Lock();
            }

            // param is the key of the chosen AddType. Only the bulk unload key takes this branch;
            // "Add" or null falls through to the single-row dialog.
            if (param != null && param.ToString() == "TransformationProductTransactionBulkStockUnload")
            {
                var transformationProductTransactionBulkStockUnload = new TransformationProductTransactionBulkStockUnload(TransformationProductTransactionModel.Entity);
                Child child = new (transformationProductTransactionBulkStockUnload)
                {
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    SizeToContent = SizeToContent.Manual,
                };
                // On close: dispose the dialog's view model, reload the parent's
                // ProductTransactionRows from the database to pick up rows the dialog created,
                // notify the owner and HasRows, then drop the cached list.
                WindowsManager.OpenWindowDialog(child, Window, "TransformationProductTransactions.BulkStockUnload.Title.Label", () =>
                {
                    (transformationProductTransactionBulkStockUnload.DataContext as DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionBulkStockUnloadViewModel).Dispose();
                    DbContext.Entry(TransformationProductTransactionModel.Entity).Collection("ProductTransactionRows").Load();
                    this.OnRowWindowClose();
                    TransformationProductTransactionModel.NotifyPropertyChanged("HasRows");
                    ModelsList = null;
                    NotifyPropertyChanged("ModelsList");
                });
                // Returns so the single-row add dialog does not open as well.
                return;
            }


            // The new row is linked to the parent only by Id; the add view receives this view
            // model together with the model.
            DynaTransformationProductTransactionRowModel model = new(new ProductTransactionRow());
            model.Entity.ProductTransactionId = TransformationProductTransactionModel.Entity.Id;
            var DynaTransformationProductTransactionRowAdd = new DynaTransformationProductTransactionRowAdd(this, model);
            var window = new AddWindow(DynaTransformationProductTransactionRowAdd);
            // After the add dialog closes, the list is rebuilt from FatherCollection and HasRows
            // is raised so the parent can update whether it has rows.
            WindowsManager.OpenWindowDialog(window, Window, $"TransformationProductTransactionRows.TransformationProductTransactionRowAdd.Title.Label", () =>
            {
                (DynaTransformationProductTransactionRowAdd.DataContext as DynaProductTransactionRows.DynaTransformationProductTransactionRows.DynaTransformationProductTransactionRowAddViewModel).Dispose();
                OnRowWindowClose();
                TransformationProductTransactionModel.NotifyPropertyChanged("HasRows");
                ModelsList = null;
                NotifyPropertyChanged("ModelsList");
            });
        }

        /// <summary>
        /// Saves pending changes first, then opens one of three dialogs: a read-only view in view
        /// mode, a switchable view when CustomizedCode.IsPapelera() is true, otherwise an edit
        /// window.
        /// </summary>
        public override void Edit(DynaTransformationProductTransactionRowModel model)
        {
            DbContext.SaveChanges();
            var productTransactionRow = new DynaTransformationProductTransactionRowEdit(
                this,
                model.Entity.Id
            );

            if (IsView)
            {
                if (CustomizedCode.IsPapelera())
                {
                    WindowsManager.OpenWindowDialog(new ViewWindow(productTransactionRow)
                    {
                        SizeToContent = SizeToContent.WidthAndHeight,
                    }, Window, $"TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label", () =>
                    {
                        (productTransactionRow.DataContext as DynaProductTransactionRows.DynaTransformationProductTransactionRows.DynaTransformationProductTransactionRowEditViewModel).Dispose();
                        // Reload overwrites the tracked entity with database values, so the list
                        // shows what the dialog saved rather than stale values in memory.
                        DbContext.Entry(model.Entity).Reload();

                        OnRowWindowClose();
                        ModelsList = null;
                        NotifyPropertyChanged("ModelsList");
                        TransformationProductTransactionModel.NotifyPropertyChanged("HasRows");
                    });
                }
                else
                {
                    // This read-only path has no close callback, so the entity and the cached list
                    // stay as they were.
                    WindowsManager.OpenWindowDialog(new ViewWindow(productTransactionRow)
                    {
                        SizeToContent = SizeToContent.WidthAndHeight,
                    }, Window, $"TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label");
                }
                return;
            }
            // In an editable list with CustomizedCode.IsPapelera() true, the row opens in a view
            // window with CanViewSwitchMode set, so editing has to be switched on inside the
            // dialog.
            if (CustomizedCode.IsPapelera())
            {
                (productTransactionRow.DataContext as DynaProductTransactionRows.DynaTransformationProductTransactionRows.DynaTransformationProductTransactionRowEditViewModel).CanViewSwitchMode = true;
                WindowsManager.OpenWindowDialog(new ViewWindow(productTransactionRow)
                {
                    SizeToContent = SizeToContent.WidthAndHeight,
                }, Window, $"TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label", () =>
                 {
                     (productTransactionRow.DataContext as DynaProductTransactionRows.DynaTransformationProductTransactionRows.DynaTransformationProductTransactionRowEditViewModel).Dispose();
                     DbContext.Entry(model.Entity).Reload();

                     OnRowWindowClose();
                     ModelsList = null;
                     NotifyPropertyChanged("ModelsList");
                     TransformationProductTransactionModel.NotifyPropertyChanged("HasRows");
                 });
            }
            else
            {
                // Plain edit path. The close callback matches the others: dispose, reload the
                // entity, notify, rebuild the list.
                WindowsManager.OpenWindowDialog(new EditWindow(productTransactionRow)
                {
                    SizeToContent = SizeToContent.WidthAndHeight,
                }, Window, "TransformationProductTransactionRows.TransformationProductTransactionRowEdit.Title.Label", () =>
                {
                    (productTransactionRow.DataContext as DynaProductTransactionRows.DynaTransformationProductTransactionRows.DynaTransformationProductTransactionRowEditViewModel).Dispose();
                    DbContext.Entry(model.Entity).Reload();

                    OnRowWindowClose();
                    ModelsList = null;
                    NotifyPropertyChanged("ModelsList");
                    TransformationProductTransactionModel.NotifyPropertyChanged("HasRows");
                });
            }
        }

        /// <summary>
        /// Read-only view with no close callback. Unlike Edit, it neither saves first nor reloads
        /// afterwards.
        /// </summary>
        public override void View(DynaTransformationProductTransactionRowModel model)
        {
            var productTransactionRow = new DynaTransformationProductTransactionRowEdit(this, model.Entity.Id);
            var window = new ViewWindow(productTransactionRow)
            {
                SizeToContent = SizeToContent.WidthAndHeight,
            };
            WindowsManager.OpenWindowDialog(window, Window, $"TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label");
        }

        public override void Delete(DynaTransformationProductTransactionRowModel model)
        {
        }

        /// <summary>
        /// True only for a non-null model whose PurchaseRequestId is neither null nor zero.
        /// </summary>
        public bool CanOpenPurchaseRequest(DynaTransformationProductTransactionRowModel dynaTransformationProductTransactionRowModel)
        {
            return dynaTransformationProductTransactionRowModel != null && !dynaTransformationProductTransactionRowModel.Entity.PurchaseRequestId.IsNullOrZero();
        }

        /// <summary>
        /// Repeats the Id check because Execute can be reached without CanExecute. OpenWindow is
        /// not a dialog call, so the purchase request opens beside this list instead of as a
        /// dialog.
        /// </summary>
        public void OpenPurchaseRequest(DynaTransformationProductTransactionRowModel dynaTransformationProductTransactionRowModel)
        {
            if (!dynaTransformationProductTransactionRowModel.Entity.PurchaseRequestId.IsNullOrZero())
            {
                ViewWindow window = new(new PurchaseRequestEdit(null, dynaTransformationProductTransactionRowModel.Entity.PurchaseRequestId.Value));
                WindowsManager.OpenWindow(window, "PurchaseRequests.PurchaseRequestEdit.Title.Label");
            }
        }

        /// <summary>
        /// Disposes and drops the current models, then loads references for a single row and its
        /// linked rows, or for every row when none is given. A separate context then catches rows
        /// deleted elsewhere and renumbered rows, and rebuilds the list again when it finds either.
        /// </summary>
        public void ReloadModelsList(ProductTransactionRow productTransactionRow)
        {
            foreach (var model in ModelsList)
            {
                model.Dispose();
            }

            ModelsList = null;
            NotifyPropertyChanged("ModelsList");

            if (productTransactionRow != null)
            {
                // Replaces the caller's instance with the one in the parent's collection that has
                // the same Id. If no such row exists it becomes null, and the reload-all branch
                // below runs.
                productTransactionRow = TransformationProductTransactionModel.Entity.ProductTransactionRows.FirstOrDefault(x => x.Id == productTransactionRow.Id);
            }


            if (productTransactionRow == null)
            {
                // ModelsList was just set to null, so this read rebuilds it and loads references
                // for every row now in FatherCollection.
                foreach (var model in ModelsList)
                {
                    ReloadProductTransactionRow(model.Entity);
                }
            }

            if (productTransactionRow != null)
            {
                ReloadProductTransactionRow(productTransactionRow);

                // Also refreshes the row this one points to through LinkedProductTransactionRowId,
                // skipping it if it is marked deleted.
                if (!productTransactionRow.LinkedProductTransactionRowId.IsNullOrZero() && TransformationProductTransactionModel.Entity.ProductTransactionRows.Any(x => x.Id == productTransactionRow.LinkedProductTransactionRowId && !x.IsDeleted))
                {
                    foreach (var child in TransformationProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.Id == productTransactionRow.LinkedProductTransactionRowId && !x.IsDeleted))
                    {
                        ReloadProductTransactionRow(child);
                    }
                }
                // And every row that points back to this one, again skipping deleted rows.
                if (TransformationProductTransactionModel.Entity.ProductTransactionRows.Any(x => x.LinkedProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted))
                {
                    foreach (var child in TransformationProductTransactionModel.Entity.ProductTransactionRows.Where(x => x.LinkedProductTransactionRowId == productTransactionRow.Id && !x.IsDeleted))
                    {
                        ReloadProductTransactionRow(child);
                    }
                }
            }

            // A fresh context reads the current database state without the cached entities of
            // DbContext; it is disposed at the end of the using block.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                List<int> deletedProductTransactionRowIds = dbContext.ProductTransactionRows.Where(x => x.IsDeleted && x.ProductTransactionId == TransformationProductTransactionModel.Entity.Id).Select(x => x.Id).ToList();
                // Rows the database marks deleted that are still live in FatherCollection.
                // Reloading them through DbContext brings in the deleted flag before the list is
                // rebuilt.
                List<ProductTransactionRow> unupdatedRowIds = FatherCollection.Where(x => !x.IsDeleted && deletedProductTransactionRowIds.Contains(x.Id)).ToList();

                foreach (var productTransactionRow2 in unupdatedRowIds)
                {
                    DbContext.Entry(productTransactionRow2).Reload();
                }

                if (unupdatedRowIds.Any())
                {
                    foreach (var model in ModelsList.Where(x => unupdatedRowIds.Select(a => a.Id).Contains(x.Entity.Id)))
                    {
                        model.Dispose();
                    }
                    ModelsList = null;
                    NotifyPropertyChanged("ModelsList");
                }


                // The threshold is the given row's RowNumber, or 0 when there is none, so every
                // row is compared. Example: with threshold 3, a row stored as 4 but held locally
                // as 5 is reloaded.
                int rowNumber = productTransactionRow?.RowNumber ?? 0;
                bool updatedRowNumbers = false;
                List<ProductTransactionRow> productTransactionRowsWithRowNumberAboveTheDeletedOne = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductTransactionId == TransformationProductTransactionModel.Entity.Id && x.RowNumber > rowNumber).ToList();
                foreach (var unupdatedRow in productTransactionRowsWithRowNumberAboveTheDeletedOne)
                {
                    // Only rows whose in-memory RowNumber differs from the database are reloaded,
                    // and a rebuild follows only when at least one was found.
                    if (TransformationProductTransactionModel.Entity.ProductTransactionRows.Any(x => x.Id == unupdatedRow.Id && x.RowNumber != unupdatedRow.RowNumber))
                    {
                        ProductTransactionRow selectedProductTransactionRow = TransformationProductTransactionModel.Entity.ProductTransactionRows.First(x => x.Id == unupdatedRow.Id && x.RowNumber != unupdatedRow.RowNumber);
                        DbContext.Entry(selectedProductTransactionRow).Reload();
                        updatedRowNumbers = true;
                    }
                }
                if (updatedRowNumbers)
                {
                    ModelsList = null;
                    NotifyPropertyChanged("ModelsList");
                }
            }
        }

        /// <summary>
        /// Explicitly loads the row's navigation references through DbContext so bound columns have
        /// their related entities. The row must have a Product, because its ProductGroup is loaded
        /// next.
        /// </summary>
        public void ReloadProductTransactionRow(ProductTransactionRow productTransactionRow)
        {
            DbContext.Entry(productTransactionRow).Reference(x => x.Product).Load();
            DbContext.Entry(productTransactionRow.Product).Reference(x => x.ProductGroup).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.ProductCategory).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.MainMeasureUnit).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.AlternativeMeasureUnit).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.InvoiceMeasureUnit).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.Certification).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.Declaration).Load();
            DbContext.Entry(productTransactionRow).Reference(x => x.ConaiCodification).Load();
            // The production order chain (row, then Order, then Customer) is loaded only when
            // ProductionOrderRowId is set, and each step depends on the one before.
            if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero())
            {
                DbContext.Entry(productTransactionRow).Reference(x => x.ProductionOrderRow).Load();
                DbContext.Entry(productTransactionRow.ProductionOrderRow).Reference(x => x.Order).Load();
                DbContext.Entry(productTransactionRow.ProductionOrderRow.Order).Reference(x => x.Customer).Load();
            }
        }

        /// <summary>
        /// Called by the ModelsList getter for each entity that passes Predicate, before sorting.
        /// </summary>
        public override DynaTransformationProductTransactionRowModel ModelBuilder(ProductTransactionRow entity)
        {
            // The row model reaches its document through the entity's ProductTransaction.
            return new DynaTransformationProductTransactionRowModel(entity);
        }
    }
}
