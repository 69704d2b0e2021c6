/*
 * Presents the rows of a purchase order as an ordered, editable list and lets the user add, edit,
 * view, delete, reorder and bulk-redate them. Rows live in the parent collection passed to the
 * constructor, and ModelsList rebuilds wrapper models from it on every read, ordered by RowNumber,
 * so moves and the sort raise a ModelsList notification after changing numbers. Moving a row swaps
 * its RowNumber with the nearest undeleted neighbour. The corrugated sheet sort reassigns the
 * existing numbers in quality and sheet size order on a background task and then marks the order
 * as sorted, which disables adding rows and sorting again. Command availability is refreshed
 * through RaiseCanExecuteChanged after selection changes, moves, adds, edits and sorts, and the
 * owner is told of changes through the RefreshDetails and CanAddRows callbacks.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.UserControls.PurchaseOrderRows;
using ERP.Core.ViewModels.RequirementsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;
using ERP.Core.Interfaces;
using ERP.Core.Components;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class PurchaseOrderRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// Manejador del evento que envía una notificación cuando se actualizan las filas.
        /// </summary>
        public Action RefreshDetails { get; set; }

        /// <summary>
        /// Manejador del evento que evalua si se pueden añadir o eliminar líneas.
        /// </summary>
        public Action CanAddRows { get; set; }

        /// <summary>
        /// Evento que envia el estatus de edición del formulario.
        /// </summary>
        public Func<bool> GetIsEditMode { get; set; }

        /// <summary>
        /// List con los ids de los grupos de material al que el usuario ha accedido para poder comprobar si 
        /// tiene permiso para moficar las líneas recibidas
        /// </summary>
        public List<int> _userProductGroups { get; set; }

        /// <summary>
        /// Boolean para saber si el formulario está en modo editable.
        /// </summary>
        public bool IsView
        {
            get
            {
                // && binds tighter than ||, so the group check applies only when IsOpenedInView is
                // false and the group list is non-empty; a row without a product counts as group
                // 0. Example: groups [3, 5] with rows in groups 3 and 7 give true, so the
                // non-customized branch of Edit opens every row read-only because of the single
                // row in group 7.
                if (IsOpenedInView || _userProductGroups != null && _userProductGroups.Any() && ModelsList.Any(x => !_userProductGroups.Contains(x.Entity?.Product?.ProductGroupId ?? 0)))
                {
                    return true;
                }
                return false;
            }
        }

        #region Custom Properties

        /// <summary>
        /// Permite iterar sobre la colección padre, usa el método ModelBuilder para generar los objetos que va a contener cada línea
        /// </summary>
        public ObservableCollection<PurchaseOrderRowModel> ModelsList
        {
            get
            {
                // Builds a new collection and a new model for every row on each read, so callers
                // get a snapshot, and bindings only show a changed order after a ModelsList
                // notification. Rows excluded by Predicate never appear here.
                return new ObservableCollection<PurchaseOrderRowModel>(
                    FatherCollection.Where(Predicate).OrderBy(x => x.RowNumber).Select(child => ModelBuilder(child)));
            }
        }

        /// <summary>
        /// Obtiene o establece el CancellationTokenSource utilizado para gestionar la tarea asíncrona de ordenación.
        /// </summary>
        /// <remarks>
        /// El CancellationTokenSource permite cancelar la tarea asíncrona de ordenación cuando sea necesario.
        /// </remarks>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Created lazily on first read; SortCorrugatedSheetRows clears the field after
                // cancelling, so the next read makes a fresh source.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new System.Threading.CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// None means no sort is pending; SortCorrugatedSheetRows sets it to the current source's
        /// token while it runs and resets it only when the work finishes without an exception.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        private CancellationTokenSource _cancellationTokenSource;

        private bool _isLoading;

        public bool IsSortCorrugatedSheetRowsEnabled
        {
            get
            {
                // Queried on every read rather than cached here, so the value in effect is the one
                // seen when CanSortCorrugatedSheetRows is next evaluated.
                return AppSettings.GetValue<bool>("ManufacturingInformations.IsSortCorrugatedSheetRowsCommandEnabled");
            }
        }

        #endregion

        public PurchaseOrderRowsInnerEditableListViewModel(ObservableCollection<PurchaseOrderRow> fatherCollection, ErpDatabaseContainer dbContext, List<int> userProductGroups) : base(fatherCollection, dbContext)
        {
            // Both constructors subscribe this handler so that a change of SelectedModel
            // re-evaluates the move commands. This overload leaves PurchaseOrder null, and CanAdd
            // and Add dereference it, so it must be assigned before those run.
            PropertyChanged += _onMoveCommandActionPropertyChanged;
            _userProductGroups = userProductGroups;
        }

        private PurchaseOrder _purchaseOrder;

        public PurchaseOrder PurchaseOrder
        {
            get { return _purchaseOrder; }
            set { _purchaseOrder = value; NotifyPropertyChanged(nameof(PurchaseOrder)); }
        }

        #region Constructors

        public Action RecalcCorrugatedSheetRowsPrices { get; set; }

        public PurchaseOrderRowsInnerEditableListViewModel(
            ObservableCollection<PurchaseOrderRow> fatherCollection,
            ErpDatabaseContainer dbContext,
            PurchaseOrder purchaseOrder = null,
            List<int> userProductGroups = null,
            Action recalcCorrugatedSheetRowsPrices = null) : base(fatherCollection, dbContext)
        {
            PurchaseOrder = purchaseOrder;
            _userProductGroups = userProductGroups;
            PropertyChanged += _onMoveCommandActionPropertyChanged;
            RecalcCorrugatedSheetRowsPrices = recalcCorrugatedSheetRowsPrices;
        }

        #endregion


        #region Commands

        private DelegateCommand? _sortCorrugatedSheetRowsCommand;

        public DelegateCommand SortCorrugatedSheetRowsCommand
        {
            get
            {
                // Each command is created on first access and then reused, so
                // RaiseCanExecuteChanged called through later reads reaches the same instance the
                // view is bound to.
                if (_sortCorrugatedSheetRowsCommand == null)
                {
                    _sortCorrugatedSheetRowsCommand = new DelegateCommand(
                        param =>
                        {
                            // The Task returned by the sort is not awaited here; failures inside
                            // its background work are handled by the sort's own catch.
                            SortCorrugatedSheetRows();
                        },
                        param =>
                        {
                            return CanSortCorrugatedSheetRows();
                        });
                }
                return _sortCorrugatedSheetRowsCommand;
            }
        }

        private DelegateCommand? _openProductCommand;

        public DelegateCommand OpenProductCommand
        {
            get
            {
                if (_openProductCommand == null)
                {
                    _openProductCommand = new DelegateCommand(
                        param =>
                        {
                            // The parameter must be a boxed int; null or any other type makes this
                            // cast throw.
                            OpenProduct((int)param);
                        });
                }
                return _openProductCommand;
            }
        }

        private DelegateCommand? _openRequirementOrPurchaseRequestCommand;

        public DelegateCommand OpenRequirementOrPurchaseRequestCommand
        {
            get
            {
                if (_openRequirementOrPurchaseRequestCommand == null)
                {
                    _openRequirementOrPurchaseRequestCommand = new DelegateCommand(
                        param =>
                        {
                            OpenRequirementOrPurchaseRequest(param);
                        },
                        param =>
                        {
                            return CanOpenRequirementOrPurchaseRequest(param);
                        });
                }
                return _openRequirementOrPurchaseRequestCommand;
            }
        }

        private DelegateCommand? _moveUpCommand;

        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new DelegateCommand(
                        param =>
                        {
                            MoveUp();
                        },
                        param =>
                        {
                            return CanMoveUp();
                        });
                }
                return _moveUpCommand;
            }
        }
        private DelegateCommand? _moveDownCommand;

        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new DelegateCommand(
                        param =>
                        {
                            MoveDown();
                        },
                        param =>
                        {
                            return CanMoveDown();
                        });
                }
                return _moveDownCommand;
            }
        }

        private DelegateCommand? _bulkChangeDeliveryDateCommand;

        public DelegateCommand BulkChangeDeliveryDateCommand
        {
            get
            {
                if (_bulkChangeDeliveryDateCommand == null)
                {
                    _bulkChangeDeliveryDateCommand = new DelegateCommand(
                        param =>
                        {
                            // The returned Task is not awaited here.
                            BulkChangeDeliveryDate();
                        });
                }
                return _bulkChangeDeliveryDateCommand;
            }
        }

        /// <summary>
        /// Reload commmands
        /// </summary>
        public void ReloadCommands()
        {
            // Only the move commands are refreshed; the sort command is refreshed separately after
            // adds, edits and sorts.
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Recorre la lista de modelos y asigna su número de línea.
        /// </summary>
        private void _reorderProductTransactionRows()
        {
            foreach (var model in ModelsList)
            {
                model.Entity.RowNumber = ModelsList.IndexOf(model) + 1;
            }
        }

        /// <summary>
        /// Maneja el evento para recargar los comandos al cambiar la propiedad_onMoveCommandActionPropertyChanged; 
        /// tiene que ir en cada control de estos porque sino al agarrar la desactualizaciòn solo se actualiza el primer control
        /// </summary>
        private void _onMoveCommandActionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The name is compared as a literal string, so it has to match exactly the property
            // name that the base class raises.
            if (e.PropertyName == "SelectedModel")
            {
                ReloadCommands();
            }
        }

        #endregion

        #region inherited from Base
        /// <summary>
        /// Inherited from BaseInnerEditableListViewModel
        /// </summary>
        public override PurchaseOrderRowModel ModelBuilder(PurchaseOrderRow entity)
        {
            // Called once per row on every ModelsList read, so each model is a fresh wrapper
            // around the shared entity and anything kept only on an earlier model instance is not
            // carried over.
            return new PurchaseOrderRowModel(entity);
        }

        #endregion

        #region CanExecutes

        private bool CanMoveDown()
        {
            if (SelectedModel == null)
            {
                return false;
            }
            // The position and the upper bound both count only undeleted rows.
            var indexOf = FatherCollection.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber).ToList().IndexOf(SelectedModel.Entity);
            var maxCount = FatherCollection.Count(x => !x.IsDeleted) - 1;
            // Example: three undeleted rows numbered 1, 2 and 5 give maxCount 2; the row numbered
            // 5 sits at index 2, so it cannot move down, while the row numbered 2, at index 1,
            // can.
            return indexOf < maxCount;
        }

        private bool CanMoveUp()
        {
            if (SelectedModel == null)
            {
                return false;
            }
            var indexOf = FatherCollection.Where(x => !x.IsDeleted).OrderBy(x => x.RowNumber).ToList().IndexOf(SelectedModel.Entity);
            // The first undeleted row, at index 0, cannot move up.
            return indexOf > 0;
        }

        public bool CanOpenRequirementOrPurchaseRequest(object purchaseOrderRowModel)
        {
            // The parameter must be a PurchaseOrderRowModel; anything else leaves model null and
            // the next line throws. The command is enabled when IsNullOrZero is false for at least
            // one of the two ids.
            PurchaseOrderRowModel model = purchaseOrderRowModel as PurchaseOrderRowModel;
            return model.Entity.RequirementId.IsNullOrZero() == false ||
                   model.Entity.PurchaseRequestId.IsNullOrZero() == false;
        }

        #endregion

        #region ReorderLine
        /// <summary>
        /// Mueve la fila seleccionada hacia abajo en la colección.
        /// </summary>
        private void MoveDown()
        {
            // Takes the next undeleted row by row number, so gaps in the numbering are skipped.
            var oldRowNumber = SelectedModel.Entity.RowNumber;
            // Example: undeleted rows numbered 1, 3 and 4 with row 1 selected give nextRow 3, so
            // the selected row becomes 3 and the other becomes 1. Because the comparison is
            // strict, a row sharing the selected row's number is never chosen.
            var nextRow = FatherCollection.Where(x => !x.IsDeleted && x.RowNumber > oldRowNumber && x != SelectedModel.Entity)
                .OrderBy(x => x.RowNumber).FirstOrDefault();
            if (nextRow == null)
            {
                // Reached when no undeleted row has a higher number, for instance when the
                // remaining rows share the selected number; nothing changes then.
                return;
            }
            var oldRowNumber2 = nextRow.RowNumber;

            // Swaps the two rows. The selected row takes the following number, and the neighbour
            // takes the old number.
            SelectedModel.Entity.RowNumber = oldRowNumber2;
            nextRow.RowNumber = oldRowNumber;
            // ModelsList is rebuilt on read, so this notification is what makes the list show the
            // swapped order; ReloadCommands then re-checks the bounds because the selected row's
            // position changed.
            NotifyPropertyChanged("ModelsList");
            ReloadCommands();
        }

        /// <summary>
        /// Mueve la fila seleccionada hacia arriba en la colección.
        /// </summary>
        private void MoveUp()
        {
            // Mirrors MoveDown, taking the previous undeleted row by row number.
            var oldRowNumber = SelectedModel.Entity.RowNumber;
            var previousRow = FatherCollection.Where(x => !x.IsDeleted && x.RowNumber < oldRowNumber && x != SelectedModel.Entity)
                .OrderByDescending(x => x.RowNumber).FirstOrDefault();
            if (previousRow == null)
            {
                return;
            }
            var oldRowNumber2 = previousRow.RowNumber;

            SelectedModel.Entity.RowNumber = oldRowNumber2;
            previousRow.RowNumber = oldRowNumber;
            NotifyPropertyChanged("ModelsList");
            ReloadCommands();
        }
        #endregion

        #region Commands
        private void OpenProduct(int id)
        {
            ProductsEditableListViewModel.OpenEditWindow(id, null, null, true);
        }

        public void OpenRequirementOrPurchaseRequest(object purchaseOrderRowModel)
        {
            PurchaseOrderRowModel model = purchaseOrderRowModel as PurchaseOrderRowModel;
            // The two checks are independent, so a row with both a requirement and a purchase
            // request opens two windows.
            if (model.Entity.RequirementId.IsNullOrZero() == false)
            {
                Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(RequirementsViewListViewModel.GetViewWindow(model.Entity.RequirementId.Value, null), "Requirements.RequirementEdit.Title.Label");
            }
            if (model.Entity.PurchaseRequestId.IsNullOrZero() == false)
            {
                var newWindow = new ViewWindow(new PurchaseRequestEdit(null, model.Entity.PurchaseRequestId.Value), false);
                WindowsManager.OpenWindow(newWindow, "PurchaseRequests.PurchaseRequestEdit.Title.Label");
            }
        }

        #region Add
        /// <summary>
        /// Allows to add a model
        /// </summary>
        public override bool CanAdd(object param)
        {
            // Once IsSorted is true adding is disabled; the sort sets it and nothing in this class
            // sets it back to false. PurchaseOrder must be assigned or this throws.
            return base.CanAdd(param) && (PurchaseOrder.IsSorted == false);
        }

        public override void Add(object param)
        {
            Supplier supplier = null;
            if (((int?)PurchaseOrder.SupplierId).IsNullOrZero() == false)
            {
                // The supplier is read through a separate short-lived context, not DbContext, so
                // it is not tracked by the context that holds the order. First throws if no
                // supplier has that id.
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    supplier = db.Suppliers.Where(x => x.Id == PurchaseOrder.SupplierId).First();
                }
            }
            var model = new PurchaseOrderRowModel(new PurchaseOrderRow());
            model.Entity.PurchaseOrder = PurchaseOrder;
            // The default delivery date is the latest across all rows in FatherCollection, deleted
            // ones included, since no filter is applied. With no rows it falls back to the
            // document date plus the supplier's lead time, or plus zero days without a supplier; a
            // lead time of 7 gives a date one week after the document date.
            var latestPurchaseOrderRow = FatherCollection.OrderByDescending(x => x.DeliveryDate).FirstOrDefault();
            model.Entity.DeliveryDate = latestPurchaseOrderRow?.DeliveryDate ?? PurchaseOrder.DocumentDate.AddDays(supplier?.LeadTime ?? 0);
            // Copies the cost center of the first undeleted row, in collection order, that has a
            // non-zero one.
            if (FatherCollection.Any(x => x.CostCenterId != null && x.CostCenterId != 0 && !x.IsDeleted))
            {
                model.Entity.CostCenterId = FatherCollection.Where(x => x.CostCenterId != null && x.CostCenterId != 0 && !x.IsDeleted).Select(x => x.CostCenterId).First();
            }
            // supplier is non-null here because this is the same condition under which it was
            // loaded above.
            if (((int?)PurchaseOrder.SupplierId).IsNullOrZero() == false)
            {
                model.Entity.Discount1 = supplier.Discount1 ?? 0;
                model.Entity.CertificationId = supplier.CertificationId ?? null;
            }
            // The new model goes to the add dialog together with this view model; this method
            // itself does not place the row in FatherCollection. After the dialog call returns,
            // the owner is refreshed and the sort command re-evaluated, since the rows it depends
            // on may have changed.
            WindowsManager.OpenWindowDialog(new AddWindow(new PurchaseOrderRowAdd(this, model, supplier), false), Window, "PurchaseOrders.PurchaseOrderRowAdd.Title.Label");
            if (RefreshDetails != null)
            {
                RefreshDetails();
            }
            SortCorrugatedSheetRowsCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region Edit
        /// <summary>
        /// Allows to edit a model
        /// </summary>
        public override void Edit(PurchaseOrderRowModel model)
        {
            // When CustomizedCode.IsQualeTro() is false, editing is modal and read-only if IsView
            // is true, and this branch returns without calling RefreshDetails or refreshing the
            // sort command.
            if (CustomizedCode.IsQualeTro() == false)
            {
                if (IsView)
                {
                    WindowsManager.OpenWindowDialog(new ViewWindow(new PurchaseOrderRowEdit(this, model), false), Window, "PurchaseOrders.PurchaseOrderRowEdit.Title.Label");
                    return;
                }
                WindowsManager.OpenWindowDialog(new EditWindow(new PurchaseOrderRowEdit(this, model), false), Window, "PurchaseOrders.PurchaseOrderRowEdit.Title.Label");
                return;
            }

            // Otherwise the window type follows GetIsEditMode, which must be assigned, and the
            // window opens through OpenWindow rather than OpenWindowDialog. The title is resolved
            // from resources here, whereas the branch above passes the resource key.
            DynaWindow editWindow;
            string viewTitle;
            var content = new PurchaseOrderRowEdit(this, model);
            if (!GetIsEditMode())
            {
                editWindow = new ViewWindow(content, false);
                viewTitle = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderRowView.Title.Label");
            }
            else
            {
                editWindow = new EditWindow(content, false);
                viewTitle = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderEdit.Title.Label");
            }

            WindowsManager.OpenWindow(editWindow, viewTitle);
            if (RefreshDetails != null)
            {
                RefreshDetails();
            }
            SortCorrugatedSheetRowsCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region View
        /// <summary>
        /// Allows to view a model
        /// </summary>
        public override void View(PurchaseOrderRowModel model)
        {
            // Always read-only and modal, whatever IsView or the edit mode says.
            WindowsManager.OpenWindowDialog(new ViewWindow(new PurchaseOrderRowEdit(this, model), false), Window, "PurchaseOrders.PurchaseOrderRowEdit.Title.Label");
        }
        #endregion

        #region Delete
        /// <summary>
        /// Allows to delete an element of the model list
        /// </summary>
        public override void Delete(PurchaseOrderRowModel model)
        {
            // When IsNew is false the entity is also removed from the context's PurchaseOrderRow
            // set; otherwise it only leaves the collection. Remaining rows keep their numbers, and
            // the moves skip the resulting gap.
            FatherCollection.Remove(model.Entity); if (model.Entity.IsNew == false)
            { DbContext.Set<PurchaseOrderRow>().Remove(model.Entity); }
        }
        #endregion

        #region SortCorrugatedSheetRows
        private bool CanSortCorrugatedSheetRows()
        {
            // Sorting needs the setting on, an assigned order and at least two undeleted rows, and
            // is offered only while the order is not yet sorted.
            if (IsSortCorrugatedSheetRowsEnabled && PurchaseOrder != null)
            {
                if (FatherCollection.Count(x => !x.IsDeleted) > 1)
                {
                    // Checks loaded Product references in memory first; rows whose Product is null
                    // are covered by the database query below, which also ignores deleted
                    // products. Example: two undeleted rows, one with a CorrugatedSheet product,
                    // and IsSorted false give true.
                    if (FatherCollection.Any(x => x.IsDeleted == false && x.Product != null && x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet))
                    {
                        return !PurchaseOrder.IsSorted;
                    }

                    List<int> productIds = FatherCollection
                        .Where(x => !x.IsDeleted)
                        .Select(x => x.ProductId)
                        .Distinct()
                        .ToList();

                    if (DbContext.Products
                        .Where(x => !x.IsDeleted && productIds.Contains(x.Id))
                        .Select(x => x.ProductGroup.Material.ProductTypeId)
                        .Any(x => x == ProductGroupProductTypes.CorrugatedSheet))
                    {
                        return !PurchaseOrder.IsSorted;
                    }
                }
            }
            return false;
        }

        public async Task SortCorrugatedSheetRows()
        {
            // A token other than None means an earlier sort has not reset it, because it is still
            // running or it failed; its source is cancelled, disposed and the field cleared, so
            // the getter creates a new source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // Actualiza la propiedad IsLoading en el dispatcher.
            Application.Current.MainWindow?.Dispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            await Task.Delay(200);

            // Actualiza el tokenActual con el token de cancelación.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                await Task.Run(() =>
                {
                    int index = 0;

                    // Collects the existing numbers of undeleted rows in ascending order, for
                    // example 1, 2 and 5. The loop only hands these out again, so the set of
                    // numbers and any gaps stay the same.
                    List<int> newRowNumbers = FatherCollection.Where(x => !x.IsDeleted)
                        .Select(x => x.RowNumber)
                        .OrderBy(x => x)
                        .ToList();

                    // Orders by quality code, with a missing code sorting as empty text, then by
                    // sheet width and length from the BOM detail, falling back to the product's
                    // Dimension1 and Dimension2. Continuing the example: X (1, quality B, width
                    // 1200), Y (2, quality B, width 1000) and Z (5, quality A) are visited as Z,
                    // Y, X and get 1, 2 and 5.
                    foreach (var purchaseOrderRowModel in
                             ModelsList.OrderBy(x => x.Quality?.Code ?? "")
                                 .ThenBy(x => x.BomByBomComponentProduct?.BomDetail?.SheetWidth ?? x.Product?.Dimension1)
                                 .ThenBy(x => x.BomByBomComponentProduct?.BomDetail?.SheetLength ?? x.Product?.Dimension2).ToList())
                    {
                        // Assumes ModelsList holds exactly the undeleted rows; a deleted model
                        // makes this lookup null, and more models than numbers would index past
                        // newRowNumbers, and both throw into the catch below.
                        PurchaseOrderRow purchaseOrderRow = FatherCollection.FirstOrDefault(x => !x.IsDeleted && x == purchaseOrderRowModel.Entity);
                        int actualIndex = FatherCollection.IndexOf(purchaseOrderRow);

                        purchaseOrderRow.RowNumber =
                                newRowNumbers[index];
                        index++;
                    }

                    // Set inside the task after the loop, so it becomes true only once every row
                    // has been renumbered.
                    PurchaseOrder.IsSorted = true;
                });

                // Back from the task, the command state, the owner's add-row check and the loading
                // flag are updated, and the ModelsList notification makes the view show the new
                // order.
                SortCorrugatedSheetRowsCommand.RaiseCanExecuteChanged();

                CanAddRows?.Invoke();

                // Reset only on success; after a failure the old token remains, so the next sort
                // cancels and replaces the source first.
                _currentCancellationToken = CancellationToken.None;
                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(ModelsList));
                });
            }
            catch (Exception)
            {
                // A failure only clears the loading flag: rows renumbered before it keep their new
                // numbers and IsSorted stays as it was.
                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }
        }
        #endregion

        #region BulkChangeDeliveryDate
        public async Task BulkChangeDeliveryDate()
        {
            // When no date is returned, nothing is changed or saved.
            DateTime? dateToUpdate = await DialogsManager.PromptSelectDate(false);
            if (dateToUpdate.HasValue)
            {
                foreach (var purchaseOrderRowModel in ModelsList)
                {
                    // Only the earliest undeleted arrival by ShippingDate takes the new date;
                    // later arrivals keep theirs. Rows filtered out by Predicate are not touched.
                    var arrivalList = purchaseOrderRowModel.Entity.Arrivals.Where(x => !x.IsDeleted).OrderBy(x => x.ShippingDate).ToList();
                    if (arrivalList.Any())
                    {
                        arrivalList.First().ShippingDate = dateToUpdate.Value;
                    }
                    purchaseOrderRowModel.Entity.DeliveryDate = dateToUpdate.Value;
                }
                // Saves the shared DbContext, so any other pending changes it tracks are persisted
                // together with the new dates.
                await DbContext.SaveChangesAsync();
            }
        }
        #endregion

        #endregion
    }
}
