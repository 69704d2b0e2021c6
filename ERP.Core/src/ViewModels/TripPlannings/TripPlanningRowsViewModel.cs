/*
 * Manages the rows of one trip for editing. It loads them from a views database context into an
 * observable list, puts a map marker on each row, and works out totals for volume, area, weight,
 * units and amount. LoadTripRows cancels any unfinished load, queries the rows, fills in each
 * row's deposit loading zone from trip activities, then raises change notifications for every
 * computed total. The add and edit dialogs call back into RefreshItem, which swaps one row for a
 * freshly read copy at the same position. Reordering, deletion, cubic-metre recalculation and
 * loading-zone assignment write through the shared DbContext from the base class. A nested class
 * derives pallet counts and truck-load volume for one row.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TripPlannings;
using ERP.Core.UserControls.TripRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Orders;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// Most totals below are computed on each read, so they change only when one of the listed
    /// property names is raised with NotifyPropertyChanged.
    /// </summary>
    public class TripPlanningRowsViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Created on first access through the property. LoadTripRows cancels, disposes and nulls
        /// it, so the next access builds a new source.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private DelegateCommand _loadDeliveryInformationsCommand;
        private DelegateCommand _viewPalletsCommand;
        private DelegateCommand _moveUpCommand;
        private DelegateCommand _moveDownCommand;
        private DelegateCommand _addCommand;
        private DelegateCommand _editCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _viewCalculusParamsCommand;
        private DelegateCommand _calculateCubicMetersCommand;
        private bool _isLoading;
        private ObservableCollection<TripRowItem> _tripRowItems;
        /// <summary>
        /// Tracks the TripRowItem instances shown in the list. The setter disposes the previous
        /// context before storing the new one.
        /// </summary>
        private ViewsDbContext _ViewsDbContext;
        private TripRowItem _selectedItem;
        /// <summary>
        /// Built on the first read and never rebuilt, so loading zones added later do not appear
        /// until a new view model is created.
        /// </summary>
        private Dictionary<int, string> _depositLoadingZonesComboItems;
        private bool _isEditable;
        #endregion

        #region Properties
        public CancellationTokenSource CancellationTokenSource
        {
            get => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());
            set => _cancellationTokenSource = value;
        }
        public DelegateCommand LoadDeliveryInformationsCommand
        {
            get
            {
                // The Task from LoadDeliveryInformations is discarded, so the command returns at
                // the first await and the row's own IsLoading flag reports progress.
                return _loadDeliveryInformationsCommand ?? (_loadDeliveryInformationsCommand = new DelegateCommand(param => { LoadDeliveryInformations(param as TripRowItem); }));
            }
        }
        public DelegateCommand ViewPalletsCommand
        {
            get
            {
                // Enabled only for a locked row that has a production order row id; CanViewPallets
                // checks both conditions.
                return _viewPalletsCommand ?? (_viewPalletsCommand = new DelegateCommand(
                            (param) =>
                            {
                                ViewPallets(param as TripRowItem);
                            },
                            (param) => CanViewPallets(param as TripRowItem)
                        ));
            }
        }
        public DelegateCommand MoveUpCommand
        {
            get
            {
                return _moveUpCommand ?? (_moveUpCommand = new DelegateCommand(
                            (param) =>
                            {
                                MoveUp();
                            },
                            (param) => CanMoveUp()
                        ));
            }
        }
        public DelegateCommand MoveDownCommand
        {
            get
            {
                return _moveDownCommand ?? (_moveDownCommand = new DelegateCommand(
                            (param) =>
                            {
                                MoveDown();
                            },
                            (param) => CanMoveDown()
                        ));
            }
        }
        public DelegateCommand AddCommand
        {
            get
            {
                return _addCommand ?? (_addCommand = new DelegateCommand(
                            (param) =>
                            {
                                Add();
                            },
                            (param) => CanAdd()
                        ));
            }
        }
        public DelegateCommand EditCommand
        {
            get
            {
                return _editCommand ?? (_editCommand = new DelegateCommand(
                            (param) =>
                            {
                                // The command parameter must be a boxed int or null, because the
                                // direct cast to int? throws for any other type.
                                Edit((int?)param);
                            },
                            (param) => CanEdit((int?)param)
                        ));
            }
        }
        public DelegateCommand DeleteCommand
        {
            get
            {
                return _deleteCommand ?? (_deleteCommand = new DelegateCommand(
                            (param) =>
                            {
                                Delete((int?)param);
                            },
                            (param) => CanDelete((int?)param)
                        ));
            }
        }
        public DelegateCommand ViewCalculusParamsCommand
        {
            get
            {
                // Uses a direct cast, so a parameter that is not a TripRowItem throws;
                // ViewCalculusParams returns early on null.
                return _viewCalculusParamsCommand ?? (_viewCalculusParamsCommand = new DelegateCommand(param => { ViewCalculusParams((TripRowItem)param); }));
            }
        }
        public DelegateCommand CalculateCubicMetersCommand
        {
            get
            {
                // CalculateCubicMeters is async and its Task is discarded, so the command returns
                // while rows are still being recalculated.
                return _calculateCubicMetersCommand ?? (_calculateCubicMetersCommand = new DelegateCommand(
                    (param) =>
                    {
                        CalculateCubicMeters();
                    },
                    (param) => CanCalculateCubicMeters()
                    ));
            }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; NotifyPropertyChanged("IsLoading"); }
        }
        /// <summary>
        /// Created once and never replaced, so bindings keep the same instance; loads clear it and
        /// refill it in place.
        /// </summary>
        public ObservableCollection<TripRowItem> TripRowItems { get => _tripRowItems ?? (_tripRowItems = new ObservableCollection<TripRowItem>()); }
        /// <summary>
        /// Supplied by the owner and invoked at read time, so totals and queries always use the
        /// trip that is current at that moment.
        /// </summary>
        public Func<TripModel> GetTripModel
        {
            get; set;
        }
        public Func<GoogleMapsViewModel> GetMapViewModel
        {
            get; set;
        }
        public ViewsDbContext ViewsDbContext
        {
            // Opened on demand with the selected views connection string. The setter disposes any
            // existing context before replacing it.
            get => _ViewsDbContext ?? (_ViewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString));
            set { if (_ViewsDbContext != null) { _ViewsDbContext.Dispose(); _ViewsDbContext = null; } _ViewsDbContext = value; NotifyPropertyChanged("ViewsDbContext"); }
        }
        public TripRowItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;
                // Commands are re-evaluated before the notification, so the Delete and Move
                // buttons reflect the new selection.
                ReloadCommands();
                NotifyPropertyChanged("SelectedItem");
            }
        }
        /// <summary>
        /// DefaultIfEmpty adds a single 0, so an empty list gives 0.
        /// </summary>
        public int TotalShippingQuantity => TripRowItems.Select(x => x.ShippingQuantity).DefaultIfEmpty(0).Sum();
        /// <summary>
        /// Sum over nullable decimals skips nulls, so an empty list or all-null amounts give 0
        /// rather than null.
        /// </summary>
        public decimal? TotalAmountValue => TripRowItems.Select(x => x.ParsedAmount).DefaultIfEmpty(default).Sum();
        public string CurrencySymbol => CurrencyModel.GetCurrencySymbol(CurrencyModel.GetDefaultCurrency().Id);
        /// <summary>
        /// Uses the first row's product id, or 0 when there are no rows.
        /// </summary>
        public int CurrencyDecimals => CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, TripRowItems.Select(x => x.ProductId).DefaultIfEmpty(0).FirstOrDefault());
        public decimal TotalM3 => TripRowItems.Select(x => x.ScheduledM3).DefaultIfEmpty(decimal.Zero).Sum();
        /// <summary>
        /// Falls back to 90 when there is no trip, CarrierM3 is null, or CarrierM3 is 0 or less.
        /// For example, a null capacity gives 90 and a capacity of 80 gives 80.
        /// </summary>
        public decimal VehicleTypeM3 => GetTripModel?.Invoke().CarrierM3 is int carrierM3 && carrierM3 > 0 ? carrierM3 : 90m;
        /// <summary>
        /// Unlike VehicleTypeM3, a null CarrierM3 gives 0 here; only a non-positive capacity falls
        /// back to 90. With TotalM3 = 45: a capacity of 90 gives 50, a capacity of 0 gives
        /// 45·100/90 = 50, and null gives 0.
        /// </summary>
        public decimal TotalPercentage => GetTripModel?.Invoke().CarrierM3 is int carrierM3 ? (carrierM3 > 0 ? (TotalM3 * 100m) / carrierM3 : (TotalM3 * 100m) / 90m) : decimal.Zero;
        /// <summary>
        /// Example: 88.5 m³ on a 90 m³ carrier is about 98.33 %, so this is true.
        /// </summary>
        public bool HasMorePercentage => TotalPercentage > 98;
        public decimal? TotalM2 => TripRowItems.Select(x => x.ScheduledM2).DefaultIfEmpty(default).Sum();
        public decimal? TotalKg => TripRowItems.Select(x => x.ScheduledWeightKg).DefaultIfEmpty(default).Sum();
        public int? TotalUdc => TripRowItems.Select(x => x.ScheduledUdcNumber).DefaultIfEmpty(0).Sum();
        /// <summary>
        /// Anonymous types compare by value, so rows that share the same holder deposit,
        /// destination and plant count as one destination.
        /// </summary>
        public int TotalDestinations => TripRowItems.Select(x => new { x.HolderDepositId, x.DestinationId, x.PlantId }).Distinct().Count();
        public int TotalDeposits => TripRowItems.Select(x => x.DepositId).Distinct().Count();
        /// <summary>
        /// Maps each non-deleted loading zone id to its code, with an empty string when the code is
        /// null.
        /// </summary>
        public Dictionary<int, string> DepositLoadingZonesComboItems
        {
            get
            {
                if (_depositLoadingZonesComboItems == null)
                {
                    using (var model = new DepositLoadingZoneModel())
                    {
                        _depositLoadingZonesComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { value = x.Id, Name = x.Code ?? "" })
                            .ToDictionary(x => x.value, x => x.Name);
                    }
                }
                return _depositLoadingZonesComboItems;
            }
        }
        public bool IsEditable { get => _isEditable; set { _isEditable = value; NotifyPropertyChanged("IsEditable"); } }
        #endregion

        #region Ctor
        /// <summary>
        /// CancellationToken.None means no load is in flight. LoadTripRows sets it to the current
        /// source's token while querying and resets it after a successful load.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// Window is null when the main window is not a DynaWindow, and the dialogs opened below
        /// use it as their owner.
        /// </summary>
        public TripPlanningRowsViewModel(Func<TripModel> getTripModel, Func<GoogleMapsViewModel> getMapViewModel, bool isEditable = true) : base(true)
        {
            GetMapViewModel = getMapViewModel;
            GetTripModel = getTripModel;
            IsEditable = isEditable;
            Window = Application.Current.MainWindow as DynaWindow;
        }
        #endregion

        #region Methods
        #region Add
        public bool CanAdd()
        {
            return IsEditable;
        }
        public void Add()
        {
            // The new row gets the next free sequence: existing sequences 1, 2, 5 give 6, and an
            // empty list gives 1. The callback finds the saved id among the loaded items and
            // passes it to RefreshItem without awaiting.
            DynaWindow addWindow = new AddWindow(new UserControls.TripRows.TripRowAdd(this, new TripRowModel(new TripRow()
            {
                Sequence = TripRowItems.Select(x => x.Sequence).DefaultIfEmpty(0).Max() + 1
            }),
            (id) =>
            {
                if (id != 0)
                {
                    RefreshItem(TripRowItems.FirstOrDefault(x => x.Id == id));
                }
                // The property is computed and has no backing field, so it has to be raised by
                // name for the binding to re-read it.
                NotifyPropertyChanged("CalculateCubicMetersIsEnabled");
                CalculateCubicMetersCommand.RaiseCanExecuteChanged();
            }), false);
            addWindow.SetStaticDimensions(1000, 500);
            WindowsManager.OpenWindowDialog(addWindow, Window, "TripRows.TripRowAdd.Title.Label");
        }
        #endregion

        #region Edit
        public bool CanEdit(int? tripRowId)
        {
            // Does not check IsEditable, because Edit falls back to a read-only view window when
            // editing is off.
            return !tripRowId.IsNullOrZero();
        }
        public void Edit(int? tripRowId)
        {
            DynaWindow editWindow = null;
            string text = "TripRows.TripRowEdit.Title.Label";
            // Read-only mode passes a null callback, so closing the view never refreshes the row.
            if (!IsEditable)
            {
                text = "TripRows.TripRowView.Title.Label";
                editWindow = new ViewWindow(new UserControls.TripRows.TripRowEdit(this, tripRowId.Value, null), false);
            }
            else
            {
                editWindow = new EditWindow(new UserControls.TripRows.TripRowEdit(this, tripRowId.Value,
                (id) =>
                {
                    if (id != 0)
                    {
                        RefreshItem(TripRowItems.FirstOrDefault(x => x.Id == id));
                    }
                    NotifyPropertyChanged("CalculateCubicMetersIsEnabled");
                    CalculateCubicMetersCommand.RaiseCanExecuteChanged();
                }), false);
            }
            editWindow.SetStaticDimensions(1000, 500);
            WindowsManager.OpenWindowDialog(editWindow, Window, text);
        }
        #endregion

        #region ViewCalculusParams
        public void ViewCalculusParams(TripRowItem tripRowItem)
        {
            if (tripRowItem is null)
            {
                return;
            }

            // Rows whose truck percentage is null or zero show no formula window. The cast to
            // decimal? is there so the nullable helper can be used.
            if (((decimal?)tripRowItem.TruckPercentage).IsNullOrZero())
            {
                return;
            }

            // Uses the shared DbContext; the model is disposed once the window is opened, so the
            // window relies only on the returned formula object.
            using (var tripRowModel = new TripRowModel(tripRowItem.Id, DbContext))
            {
                var viewModel = tripRowModel.GetTruckloadM3FormulaElems();
                if (viewModel == null)
                {
                    return;
                }

                // The formula elements become the DataContext of the TripPlanningRowTruckLoadInfos
                // control, which is hosted in a manually sized child window.
                var addWindow = new Child(new TripPlanningRowTruckLoadInfos()
                {
                    DataContext = viewModel,
                });
                addWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                addWindow.SizeToContent = SizeToContent.Manual;
                addWindow.SetStaticDimensions(850, 230);
                WindowsManager.OpenWindow(addWindow, "TripPalnnings.TripPlanningRowTruckLoadInfos.Text");
            }
        }
        #endregion

        #region CalculateCubicMeters
        public bool CalculateCubicMetersIsEnabled
        {
            get
            {
                // True while at least one row has a scheduled volume of exactly zero. The empty
                // setter lets a two-way binding assign it without effect.
                return TripRowItems.Any(x => x.ScheduledM3 == decimal.Zero);
            }
            set
            {
            }
        }
        public bool CanCalculateCubicMeters()
        {
            return CalculateCubicMetersIsEnabled && IsEditable;
        }
        public async Task CalculateCubicMeters()
        {
            // Takes a snapshot with ToList, because RefreshItem removes and reinserts items in
            // TripRowItems during the loop, and changing a collection while enumerating it throws.
            var tripRowItems = TripRowItems.Where(x => x.ScheduledM3 == decimal.Zero).ToList();

            foreach (var tripRowItem in tripRowItems)
            {
                // Rows are handled one at a time: each is calculated, saved, then replaced in the
                // list by a freshly read copy before the next one starts.
                using (var model = new TripRowModel(tripRowItem.Id, DbContext))
                {
                    await model.CalculateTruckloadM3();
                    model.Save(DbContext);
                    await RefreshItem(tripRowItem);
                }
            }
        }
        #endregion

        #region ViewPallets
        private bool CanViewPallets(TripRowItem tripRowItem)
        {
            if (tripRowItem == null)
            {
                return false;
            }
            return tripRowItem.IsLocked && !tripRowItem.ProductionProductionOrderRowId.IsNullOrZero();
        }
        private void ViewPallets(TripRowItem tripRowItem)
        {
            // Relies on CanViewPallets having confirmed that ProductionProductionOrderRowId has a
            // value.
            ProductionOrderRowPalletsViewModel.OpenWindow(tripRowItem.ProductionProductionOrderRowId.Value, tripRowItem.ProductId);
        }
        #endregion

        #region Items
        public async Task RefreshItem(TripRowItem tripRowItem)
        {
            // An instance that is no longer in the list is detached so the context does not keep
            // tracking it alongside the copy that replaced it.
            if (!TripRowItems.Contains(tripRowItem) && ViewsDbContext.Entry(tripRowItem).State != EntityState.Detached)
            {
                ViewsDbContext.Entry(tripRowItem).State = EntityState.Detached;
            }
            if (TripRowItems.Contains(tripRowItem))
            {
                // Removing first detaches the old instance, so attaching the refreshed copy with
                // the same key does not clash with it.
                var index = _removeItem(tripRowItem);
                TripRowItem refreshedItem = await _getRefreshedItem(tripRowItem);
                // If the row no longer exists in the database, the refreshed copy is null and the
                // row stays removed from the list.
                if (index != -1 && refreshedItem != null)
                {
                    try
                    {
                        // Attaching makes the new copy tracked like rows from a full load. Any
                        // exception from Attach is ignored so the row is still reinserted at its
                        // old position.
                        ViewsDbContext.Set<TripRowItem>().Attach(refreshedItem);
                    }
                    catch (Exception) { }
                    TripRowItems.Insert(index, refreshedItem);
                }
            }
            // The Task is not awaited; UpdateRows has no awaits, so its notifications run before
            // it returns.
            UpdateRows();
        }

        /// <summary>
        /// Reads current values through a separate short-lived context without tracking, so the
        /// returned instance is not attached anywhere and the caller can attach it to
        /// ViewsDbContext.
        /// </summary>
        private async Task<TripRowItem> _getRefreshedItem(TripRowItem tripRowItem)
        {
            using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var item = await dbContext.Set<TripRowItem>()
                        .Where(x => x.Id == tripRowItem.Id)
                        .AsNoTracking()
                        .FirstOrDefaultAsync();
                return item;
            }
        }

        /// <summary>
        /// Removes the first item with the given id, but returns -1 in every case; the index from
        /// the other overload is not passed on.
        /// </summary>
        private int _removeItem(int id)
        {
            TripRowItem foundItem = TripRowItems.Where(x => x.Id == id).FirstOrDefault();
            if (foundItem != null)
            {
                _removeItem(foundItem);
            }
            return -1;
        }

        /// <summary>
        /// Returns the position the item had, so RefreshItem can insert the replacement at the same
        /// index, or -1 when the item was not in the list.
        /// </summary>
        private int _removeItem(TripRowItem viewItem)
        {
            if (ViewsDbContext.Entry(viewItem).State != EntityState.Detached)
            {
                ViewsDbContext.Entry(viewItem).State = EntityState.Detached;
            }
            if (TripRowItems.Contains(viewItem))
            {
                var index = TripRowItems.IndexOf(viewItem);
                if (index != -1)
                {
                    TripRowItems.RemoveAt(index);
                }
                return index;
            }
            return -1;
        }
        #endregion

        #region Move
        private bool CanMoveDown()
        {
            if (SelectedItem == null || !IsEditable)
            {
                return false;
            }
            // The last row cannot move down, and the command is disabled with no selection or when
            // editing is off.
            return TripRowItems.IndexOf(SelectedItem) < TripRowItems.Count - 1;
        }
        private void MoveDown()
        {
            // Sequences are renumbered 1..n by list position before the swap, so gaps or
            // duplicates in stored values cannot break the order. For example, 2, 5, 5 becomes 1,
            // 2, 3, and moving down the first row gives 2, 1, 3.
            var order = 1;
            foreach (var item in TripRowItems)
            {
                item.Sequence = order;
                order++;
            }

            int index = TripRowItems.IndexOf(SelectedItem);
            int tempOrder = TripRowItems[index].Sequence;
            TripRowItems[index].Sequence = TripRowItems[index + 1].Sequence;
            TripRowItems[index + 1].Sequence = tempOrder;
            // Move keeps the same instances, so SelectedItem still refers to the moved row.
            TripRowItems.Move(index, index + 1);
            var tripRowIds = TripRowItems.Select(x => x.Id).ToList();
            // Every row's renumbered sequence is copied onto its TripRow entity, and all of them
            // are saved in one SaveChanges call.
            var tripRows = DbContext.TripRows.Where(x => tripRowIds.Contains(x.Id)).ToList();
            foreach (var tripRow in tripRows)
            {
                tripRow.Sequence = TripRowItems.Where(x => x.Id == tripRow.Id).Select(x => x.Sequence).FirstOrDefault();
            }
            DbContext.SaveChanges();
            // The selected row's position changed, so which move directions are allowed must be
            // checked again.
            ReloadCommands();
        }
        private bool CanMoveUp()
        {
            if (SelectedItem == null || !IsEditable)
            {
                return false;
            }
            // The first row cannot move up.
            return TripRowItems.IndexOf(SelectedItem) > 0;
        }
        private void MoveUp()
        {
            var order = 1;
            foreach (var item in TripRowItems)
            {
                item.Sequence = order;
                order++;
            }

            // Mirrors MoveDown: renumber, swap the sequences with the previous row, move the item,
            // then persist every sequence.
            int index = TripRowItems.IndexOf(SelectedItem);
            int tempOrder = TripRowItems[index].Sequence;
            TripRowItems[index].Sequence = TripRowItems[index - 1].Sequence;
            TripRowItems[index - 1].Sequence = tempOrder;
            TripRowItems.Move(index, index - 1);
            var tripRowIds = TripRowItems.Select(x => x.Id).ToList();
            var tripRows = DbContext.TripRows.Where(x => tripRowIds.Contains(x.Id)).ToList();
            foreach (var tripRow in tripRows)
            {
                tripRow.Sequence = TripRowItems.Where(x => x.Id == tripRow.Id).Select(x => x.Sequence).FirstOrDefault();
            }
            DbContext.SaveChanges();
            ReloadCommands();
        }
        #endregion

        #region Delete
        private bool CanDelete(int? id)
        {
            if (id == null)
            {
                return false;
            }
            // A row that no longer exists in the database cannot be deleted.
            var tripRow = DbContext.TripRows.Where(x => x.Id == id).FirstOrDefault();
            // The trip is loaded with its product transactions and their rows included, so the
            // checks below run in memory.
            var trip = DbContext.TripRows.Where(x => x.Id == id).Select(x => x.Trip).Include(nameof(Trip.ProductTransactions) + "." + nameof(ProductTransaction.ProductTransactionRows)).FirstOrDefault();
            if (tripRow == null || trip == null)
            {
                return false;
            }
            // Trips in picking, scheduled or closed status keep their rows.
            if (trip.StatusId == TripModel.PickingStatusId || trip.StatusId == TripModel.ScheduledStatusId || trip.StatusId == TripModel.ClosedStatusId)
            {
                return false;
            }
            // Any non-deleted product transaction row of this trip for the same delivery blocks
            // deletion.
            var hasProductTransactionRows = trip.ProductTransactions
            .SelectMany(x => x.ProductTransactionRows)
            .Where(x => !x.IsDeleted)
                .Where(x => x.ProductTransaction.TripId == trip.Id &&
                            !x.IsDeleted &&
                            x.DeliveryId == tripRow.DeliveryId)
                .Any();
            if (hasProductTransactionRows)
            {
                return false;
            }
            return true;
        }
        private async void Delete(int? id)
        {
            // FirstAsync throws when the row is gone. Because the method is async void, that
            // exception cannot be caught by the command.
            TripRow tripRow = await DbContext.TripRows.Where(x => x.Id == id).FirstAsync();
            TripRowModel tripRowModel = new TripRowModel(tripRow);
            var answer = await DialogsManager.PromptDeletionDialog(CurrentWindow);
            if (!answer)
            {
                return;
            }
            // Deletion stops if the stock-requirement check returns false.
            var result = await AlarmStockHelper.CheckAndDeleteRequirements(DbContext, tripRow, Window);
            if (!result)
            {
                return;
            }
            tripRowModel.Delete(DbContext);
            // Reloads the whole list instead of removing a single item, so sequences, markers and
            // totals are refreshed together.
            await LoadTripRows();
        }
        #endregion

        #region Load

        /// <summary>
        /// Only the commands whose state depends on the selection are raised here.
        /// </summary>
        public void ReloadCommands()
        {
            DeleteCommand.RaiseCanExecuteChanged();
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        public async Task LoadTripRows(int? id = null)
        {
            // A token other than None means an earlier load has not finished. Its source is
            // cancelled, disposed and nulled so the property creates a fresh one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // With no id, the list and the map markers are cleared before a full reload. With an
            // id, the single loaded row is added to the existing items.
            if (id == null)
            {
                GetMapViewModel().DeleteMarkers();
                TripRowItems.Clear();
            }
            if (Application.Current.MainWindow != null)
            {
                // Invoke runs the setter on the UI thread, where bindings expect change
                // notifications.
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }
            await Task.Delay(200);
            // The token is taken after the delay from whatever source is current at that point.
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                var tripRowItems = await _loadTripRows(_currentCancellationToken, id);
                // Loading-zone flags and zone ids are set before the rows are added, so they are
                // in place when the rows first appear.
                await _updateDepositLoadingZoneIds(tripRowItems);
                foreach (var tripRowItem in tripRowItems)
                {
                    // Each row gets a callback to _setDepositLoadingZoneId, so picking a zone on a
                    // row writes a trip activity.
                    tripRowItem.SetReloadDepositLoadingZonesAction(_setDepositLoadingZoneId);
                    TripRowItems.Add(tripRowItem);
                }
                foreach (var tripRowItem in tripRowItems)
                {
                    await GetMapViewModel().AddMarker(tripRowItem);
                }
                // Marks that no load is in flight. This runs only on success; after an exception
                // the token stays set, so the next load cancels the old source.
                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    // The computed totals have no backing fields, so each one is raised by name
                    // after the list has been refilled.
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("TripRowItems");
                        NotifyPropertyChanged("TotalDeposits");
                        NotifyPropertyChanged("TotalDestinations");
                        NotifyPropertyChanged("TotalM2");
                        NotifyPropertyChanged("TotalM3");
                        NotifyPropertyChanged("TotalKg");
                        NotifyPropertyChanged("TotalUdc");
                        NotifyPropertyChanged("TotalPercentage");
                        NotifyPropertyChanged("VehicleTypeM3");
                        NotifyPropertyChanged("HasMorePercentage");
                        NotifyPropertyChanged("TotalShippingQuantity");
                        NotifyPropertyChanged("TotalAmountValue");
                        NotifyPropertyChanged("CurrencyDecimals");
                        NotifyPropertyChanged("CurrencySymbol");
                        NotifyPropertyChanged("CalculateCubicMetersIsEnabled");
                        CalculateCubicMetersCommand.RaiseCanExecuteChanged();
                        ViewPalletsCommand.RaiseCanExecuteChanged();
                        DeleteCommand.RaiseCanExecuteChanged();
                    });
                }
            }
            catch (Exception ex)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        public async Task LoadDeliveryInformations(TripRowItem tripRowItem)
        {
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so the flag is set on
            // whichever thread starts this method.
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                tripRowItem.IsLoading = true;
            });
            await Task.Delay(200);
            try
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Notes are appended to the delivery before it is assigned to the row. Every
                    // exception is swallowed so the loading flag below is still cleared.
                    var deliveryItem = await dbContext.GetAvailableDeliveriesAsync(tripRowItem.DeliveryId);
                    if (deliveryItem != null)
                    {
                        var notes = await DeliveryItemWrapper._getNotes(deliveryItem);
                        if (notes.Any())
                        {
                            foreach (var note in notes)
                            {
                                deliveryItem.InfoNotes.Add(note);
                            }
                        }
                        tripRowItem.InfoDeliveryItem = deliveryItem;
                    }
                }
            }
            catch (Exception)
            {
            }
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                tripRowItem.IsLoading = false;
            });
        }

        /// <summary>
        /// Marked async but never awaits, so it runs synchronously. It raises only the
        /// volume-related totals and the recalculation command.
        /// </summary>
        public async Task UpdateRows()
        {
            NotifyPropertyChanged("TotalM3");
            NotifyPropertyChanged("VehicleTypeM3");
            NotifyPropertyChanged("TotalPercentage");
            NotifyPropertyChanged("HasMorePercentage");
            NotifyPropertyChanged("CalculateCubicMetersIsEnabled");
            CalculateCubicMetersCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region Manage Deposits

        /// <summary>
        /// Runs three queries per row on one context. Loading zones can be set when the row's
        /// deposit has a non-deleted zone. They can be changed unless the trip has an activity that
        /// has started but not ended. The zone shown is taken from the activity with the highest id
        /// at that deposit.
        /// </summary>
        private async Task _updateDepositLoadingZoneIds(List<TripRowItem> tripRowItems)
        {
            // A using declaration, so the context is disposed when the method returns.
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            foreach (var tripRowItem in tripRowItems)
            {
                var canSetDepositLoadingZone = await dbContext.DepositLoadingZones
                                    .AnyAsync(x => x.DepositId == tripRowItem.DepositId && !x.IsDeleted);
                tripRowItem.CanSetDepositLoadingZone = canSetDepositLoadingZone;
                var anyExistingNotStarted = await dbContext.TripActivities
                    .AnyAsync(x => x.TripId == tripRowItem.TripId && x.StartedAt != null && x.EndedAt == null && !x.IsDeleted);
                tripRowItem.CanUpdateDepositLoadingZone = !anyExistingNotStarted;
                var activity = await dbContext.TripActivities
                    .Where(x => x.TripId == tripRowItem.TripId && x.DepositLoadingZoneId != null && x.DepositLoadingZone.DepositId == tripRowItem.DepositId && !x.IsDeleted)
                            .OrderByDescending(x => x.Id)
                            .FirstOrDefaultAsync();
                if (activity != null)
                {
                    tripRowItem.SetDepositLoadingZoneId(activity.DepositLoadingZoneId.Value);
                }
            }
        }

        /// <summary>
        /// Reuses the trip's activity that is not started, not ended and at this deposit, or
        /// creates one for the current user (0 without a session). It then saves and recomputes
        /// every row's loading-zone state so flags reflect the new activity.
        /// </summary>
        private async Task _setDepositLoadingZoneId(int tripId, int depositLoadingZoneId, int depositId)
        {
            var activity = await DbContext.TripActivities
                    .Where(x => x.TripId == tripId && x.StartedAt == null && x.EndedAt == null && x.DepositLoadingZone.DepositId == depositId && !x.IsDeleted)
                    .FirstOrDefaultAsync();
            if (activity == null)
            {
                activity = new TripActivity
                {
                    TripId = tripId,
                    UserId = SessionHandler.CurrentSession?.UserId ?? 0,
                    DepositLoadingZoneId = depositLoadingZoneId,
                    StartedAt = null,
                    EndedAt = null,
                };
                DbContext.TripActivities.Add(activity);
            }
            activity.DepositLoadingZoneId = depositLoadingZoneId;
            await DbContext.SaveChangesAsync();
            await _updateDepositLoadingZoneIds(TripRowItems.ToList());
        }
        #endregion
        #endregion

        #region Queries
        /// <summary>
        /// With an id, loads that single row without ordering. Otherwise it loads every row of the
        /// current trip ordered by Sequence. Both queries honour the token.
        /// </summary>
        public async Task<List<TripRowItem>> _loadTripRows(CancellationToken _currentCancellationToken, int? id)
        {
            if (id != null)
            {
                return await ViewsDbContext.TripRowsEditableList
                    .Where(x => x.Id == id.Value).ToListAsync(_currentCancellationToken);
            }
            // The parameter is reused to hold the trip id once the single-row case is ruled out.
            id = GetTripModel().Entity.Id;
            return await ViewsDbContext.TripRowsEditableList
                .Where(x => x.TripId == id.Value).OrderBy(x => x.Sequence).ToListAsync(_currentCancellationToken);
        }
        #endregion

        #region TripPlanningRowTruckLoadInfo

        /// <summary>
        /// Derived values used in the truck-load formula window. Every computed property has an
        /// empty setter, so bindings can assign to it with no effect. Each linear dimension is
        /// divided by 1000 before being multiplied.
        /// </summary>
        public class TripPlanningRowTruckLoadInfo : BaseViewItem
        {
            public BomItem BomItem { get; set; }
            public ProductionOrderRowRouting LastProductionOrderRowRouting { get; set; }
            public PalletType PalletType { get; set; }
            public decimal ShippingQuantity { get; set; }
            /// <summary>
            /// Null heights count as 0. Width and Length below take the larger of the piece size
            /// and the pallet type size.
            /// </summary>
            public decimal PalletOverallHeight { get => BomItem.PalletOverallHeight.GetValueOrDefault(0) + PalletType.PalletHeight.GetValueOrDefault(0); set { } }
            public decimal Width { get => BomItem.PieceWidth > PalletType.Width ? BomItem.PieceWidth : PalletType.Width; set { } }
            public decimal Length { get => BomItem.PieceLength > PalletType.Length ? BomItem.PieceLength : PalletType.Length; set { } }
            /// <summary>
            /// The product of three dimensions is divided by 10^9. For example, 150 × 800 × 1200 =
            /// 144,000,000 gives 0.144.
            /// </summary>
            public decimal PalletTypeM3 { get => PalletType.PalletHeight.GetValueOrDefault(0) * PalletType.Width * PalletType.Length / 1000000000m; set { } }
            public decimal UdcNumberNoCeil
            {
                get
                {
                    // The last routing's quantity per pallet wins over the BOM value. A zero
                    // quantity returns 0 instead of dividing by zero. Example: shipping 250 at 100
                    // per pallet gives 2.5, so FlooredUdcNumberNoCeil = 2, UdcNumber = 3 and
                    // UdcExcess = 0.5.
                    var quantityPerPallet = LastProductionOrderRowRouting?.QuantityPerPallet ?? BomItem.QuantityPerPallet.GetValueOrDefault();
                    if (quantityPerPallet != decimal.Zero)
                    {
                        return Math.Abs(ShippingQuantity / quantityPerPallet);
                    }
                    return decimal.Zero;
                }
                set
                {
                }
            }
            public decimal FlooredUdcNumberNoCeil { get => Math.Floor(UdcNumberNoCeil); set { } }
            public int UdcNumber { get => (int)Math.Ceiling(UdcNumberNoCeil); set { } }
            public decimal UdcExcess { get => UdcNumberNoCeil - Math.Floor(UdcNumberNoCeil); set { } }
            public decimal ParsedGrossM2Unit
            {
                get
                {
                    // Type 1 uses the pallet footprint: 800 × 1200 gives 0.8 × 1.2 = 0.96. Other
                    // types use the BOM's GrossM2Unit.
                    if (BomItem.Type == 1)
                    {
                        return (Width / 1000m) * (Length / 1000m);
                    }
                    return BomItem.GrossM2Unit;
                }
                set
                {
                }
            }
            public decimal QuantityPerPallet
            {
                get
                {
                    return LastProductionOrderRowRouting?.QuantityPerPallet ?? BomItem.QuantityPerPallet.GetValueOrDefault();
                }
                set
                {
                }
            }

            public decimal UnitTruckLoadM3
            {
                get
                {
                    // Type 0 is the pallet's overall box: (BOM height + pallet height) × length ×
                    // width, each divided by 1000. Other types stack the sheet area: 0.96 × 4/1000
                    // × 100 + 0.144 = 0.528.
                    if (BomItem.Type == 0)
                    {
                        return ((BomItem.PalletOverallHeight.GetValueOrDefault(0) + PalletType.PalletHeight.GetValueOrDefault(0)) / 1000m) * (BomItem.PalletOverallLength.GetValueOrDefault(0) / 1000m) * (BomItem.PalletOverallWidth.GetValueOrDefault(0) / 1000m);
                    }
                    return ParsedGrossM2Unit * (BomItem.FluteThickness.GetValueOrDefault(decimal.Zero)/1000m) * QuantityPerPallet + PalletTypeM3;
                }
                set
                {
                }
            }

            public decimal TotalTruckLoadM3
            {
                get
                {
                    // Full pallets plus a proportional share of the last partial pallet, so a
                    // partial pallet is not rounded up. Example: 0.528 × 2 + 0.528 × 0.5 = 1.32.
                    return UnitTruckLoadM3 * Math.Floor(UdcNumberNoCeil) + UnitTruckLoadM3 * UdcExcess;
                }
                set
                {
                }
            }
        }
        #endregion
    }
}
