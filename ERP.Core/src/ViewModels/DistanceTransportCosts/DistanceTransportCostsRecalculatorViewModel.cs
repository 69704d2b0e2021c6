/*
 * Loads distance-based transport cost rows whose price list is in force today, filtered by
 * supplier, vehicle type and an inclusive distance range. It then applies a percentage increase to
 * the rows the user selects and saves them as a new price list version. GetDistanceTransportCosts
 * fills DistanceTransportCostRows from the database, and UpdateDistanceTransportCosts asks each
 * selected row to compute its new cost. Save groups the selected rows by parent cost, duplicates
 * each parent from EffectiveDate onward, and expires the old parent the day before. Loading and
 * saving share the CancellationTokenSource, _currentCancellationToken and IsLoading, so a new call
 * cancels a pending load, and saving stays blocked while work runs.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DistanceTransportCosts
{
    internal class DistanceTransportCostsRecalculatorViewModel : BaseViewModel
    {
        #region Props.

        /// <summary>
        /// Created on first access with the current window and disposed in Dispose.
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _vehicleTypesComboItems;
        /// <summary>
        /// Read once on first access from vehicle types that are not deleted, keyed by Id with
        /// "Code - Description" as text. Later database changes are not seen by this instance.
        /// </summary>
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    using (var vehicleTypeModel = new VehicleTypeModel())
                    {
                        _vehicleTypesComboItems = vehicleTypeModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _vehicleTypesComboItems;
            }
        }

        #region Commands.

        private DelegateCommand _getDistanceTransportCostsCommand = null;
        /// <summary>
        /// Created on first access. CanGetDistanceTransportCosts returns true unconditionally, so
        /// loading can always be started.
        /// </summary>
        public DelegateCommand GetDistanceTransportCostsCommand
        {
            get
            {
                if (_getDistanceTransportCostsCommand == null)
                {
                    _getDistanceTransportCostsCommand = new DelegateCommand
                    (
                        param => GetDistanceTransportCosts(),
                        param => CanGetDistanceTransportCosts()
                    );
                }
                return _getDistanceTransportCostsCommand;
            }
        }

        private DelegateCommand _updateDistanceTransportCostsCommand = null;
        public DelegateCommand UpdateDistanceTransportCostsCommand
        {
            get
            {
                if (_updateDistanceTransportCostsCommand == null)
                {
                    _updateDistanceTransportCostsCommand = new DelegateCommand
                    (
                        param => UpdateDistanceTransportCosts(),
                        param => CanUpdateDistanceTransportCosts()
                    );
                }
                return _updateDistanceTransportCostsCommand;
            }
        }

        private DelegateCommand _saveCommand = null;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand
                    (
                        param => Save(),
                        param => CanSave()
                    );
                }
                return _saveCommand;
            }
        }

        private DelegateCommand _saveAndCloseCommand = null;
        /// <summary>
        /// Shares CanSave with SaveCommand, so both buttons enable and disable together.
        /// </summary>
        public DelegateCommand SaveAndCloseCommand
        {
            get
            {
                if (_saveAndCloseCommand == null)
                {
                    _saveAndCloseCommand = new DelegateCommand
                    (
                        param => SaveAndClose(),
                        param => CanSave()
                    );
                }
                return _saveAndCloseCommand;
            }
        }

        #endregion

        private int? _supplierId;
        /// <summary>
        /// Null means no supplier filter. The query keeps any row when this is null, and
        /// VehicleTypeId works the same way.
        /// </summary>
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        private int? _vehicleTypeId;
        public int? VehicleTypeId
        {
            get
            {
                return _vehicleTypeId;
            }
            set
            {
                _vehicleTypeId = value;
                NotifyPropertyChanged(nameof(VehicleTypeId));
            }
        }

        private decimal? _distanceMin;
        /// <summary>
        /// Inclusive lower bound on row Distance, or no bound when null. With DistanceMin 50 and
        /// DistanceMax 100, rows with Distance 50 through 100 are loaded.
        /// </summary>
        public decimal? DistanceMin
        {
            get
            {
                return _distanceMin;
            }
            set
            {
                _distanceMin = value;
                NotifyPropertyChanged(nameof(DistanceMin));
            }
        }

        private decimal? _distanceMax;
        public decimal? DistanceMax
        {
            get
            {
                return _distanceMax;
            }
            set
            {
                _distanceMax = value;
                NotifyPropertyChanged(nameof(DistanceMax));
            }
        }

        /// <summary>
        /// Has no change notification. A null or zero value keeps the update command disabled, and
        /// the value is passed unchanged to each selected row's Update.
        /// </summary>
        public decimal IncrementPercentage { get; set; }
        #region RoundTypes.
        /// <summary>
        /// Builds a new dictionary on every read. Its keys 0 to 2 are the values SelectedRoundType
        /// holds and Update receives.
        /// </summary>
        public Dictionary<int, string> RoundTypes
        {
            get
            {
                return new Dictionary<int, string>
                {
                    { 0, "Arrotondamento Superiore" },
                    { 1, "Arrotondamento Inferiore" },
                    { 2, "Arrotondamento Matematico" }
                };
            }
        }
        /// <summary>
        /// Starts on key 2, so the update command is not blocked by a missing round type.
        /// </summary>
        private int? _selectedRoundType = 2; // NOTE: Arrotondamento Matematico
        public int? SelectedRoundType
        {
            get
            {
                return _selectedRoundType;
            }
            set
            {
                _selectedRoundType = value;
                NotifyPropertyChanged(nameof(SelectedRoundType));
            }
        }
        #endregion

        /// <summary>
        /// Number of decimals passed to each row's Update.
        /// </summary>
        public int DecimalRound { get; set; } = 4;

        private bool _selectAll;
        /// <summary>
        /// The setter copies the value to every row loaded at that moment. Rows added by a later
        /// load are not touched until SelectAll is set again.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;
                _setIsSelectedToAll();
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        private ObservableCollection<DistanceTransportCostRowItem> _distanceTransportCostRows;
        /// <summary>
        /// One instance is kept for the view's lifetime. It is cleared and refilled in place, so
        /// bindings to it stay valid.
        /// </summary>
        public ObservableCollection<DistanceTransportCostRowItem> DistanceTransportCostRows
        {
            get
            {
                if (_distanceTransportCostRows == null)
                {
                    _distanceTransportCostRows = new ObservableCollection<DistanceTransportCostRowItem>();
                }
                return _distanceTransportCostRows;
            }
        }

        private DateTime _effectiveDate = DateTime.Today;
        /// <summary>
        /// Becomes the EffectiveDate of each saved new version, and the old version expires one day
        /// earlier.
        /// </summary>
        public DateTime EffectiveDate
        {
            get
            {
                return _effectiveDate;
            }
            set
            {
                _effectiveDate = value;
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        #region Loading.

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// After a cancellation the setter stores null, so the next read creates a fresh source
        /// whose token is not cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        /// <summary>
        /// CancellationToken.None means nothing is pending. Any other value makes the next load or
        /// save cancel and replace the source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading;
        /// <summary>
        /// While true, CanSave returns false.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        #endregion

        #endregion

        public DistanceTransportCostsRecalculatorViewModel() : base()
        { }

        public bool CanGetDistanceTransportCosts()
        {
            return true;
        }
        public async Task GetDistanceTransportCosts()
        {
            // Cancels a load still waiting in its delay or query. The old call then stops or
            // throws, and clearing the source makes the getter below create a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            // Old rows are removed before the query so no stale selection can reach Save.
            DistanceTransportCostRows.Clear();

            Window?.Dispatcher.Invoke(() => IsLoading = true);

            // The token is taken before the delay, so a call arriving during the delay sees it and
            // cancels this one, which then stops without loading.
            var cancellationToken = CancellationTokenSource.Token;
            _currentCancellationToken = cancellationToken;

            await Task.Delay(200); // NOTE: Necessario per permettere al task di essere cancellato correttamente.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // If the source is cancelled while the query runs, ToListAsync throws and the
                // catch only resets IsLoading, so no rows are added.
                foreach (var distanceTransportCostRow in await _getDistanceTransportCosts(_currentCancellationToken))
                {
                    DistanceTransportCostRows.Add(distanceTransportCostRow);
                }
                // Reset so the next call does not cancel a source whose work has already finished.
                _currentCancellationToken = CancellationToken.None;

                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(DistanceTransportCostRows));
                }); // NOTE: Dispatcher necessario per eseguire gli eventuali binding sul thread corrente.
            }
            catch (Exception)
            {
                Window?.Dispatcher.Invoke(() => IsLoading = false);
            }
        }
        /// <summary>
        /// Each filter property that is null drops out of the predicate. Only rows whose parent
        /// cost has started by today and not yet expired are kept, with dates compared without time
        /// of day.
        /// </summary>
        public async Task<List<DistanceTransportCostRowItem>> _getDistanceTransportCosts(CancellationToken _currentCancellationToken)
        {
            // A new context per call is disposed on return, so the returned entities are no longer
            // tracked.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var today = DateTime.Today;
                var distanceTransportCostRows = await dbContext.DistanceTransportCostRows
                    .Include(x => x.DistanceTransportCost.Supplier)
                    .Include(x => x.VehicleType)
                    .Where
                    (
                        x =>
                            !x.IsDeleted &&
                            (DistanceMin == null || x.Distance >= DistanceMin) &&
                            (DistanceMax == null || x.Distance <= DistanceMax) &&
                            (SupplierId == null || x.DistanceTransportCost.SupplierId == SupplierId) &&
                            (VehicleTypeId == null || x.VehicleTypeId == VehicleTypeId) &&
                            DbFunctions.TruncateTime(x.DistanceTransportCost.EffectiveDate) <= DbFunctions.TruncateTime((DateTime?)today) &&
                            DbFunctions.TruncateTime(x.DistanceTransportCost.ExpirationDate) >= DbFunctions.TruncateTime((DateTime?)today)
                    )
                    .ToListAsync(_currentCancellationToken);
                // Supplier and VehicleType were loaded eagerly by the Include calls, so the
                // wrappers can read them after the context is disposed.
                return distanceTransportCostRows.Select(x => new DistanceTransportCostRowItem(x)).ToList();
            }
        }

        /// <summary>
        /// All three checks must pass: a non-zero increment, a chosen round type, and at least one
        /// selected row.
        /// </summary>
        public bool CanUpdateDistanceTransportCosts()
        {
            #region Se IncrementPercentage è valorizzato correttamente.
            if (MathExtensions.IsNullOrZero(IncrementPercentage))
            {
                return false;
            }
            #endregion

            #region Se SelectedRoundType è valorizzato correttamente.
            if (SelectedRoundType == null)
            {
                return false;
            }
            #endregion

            #region Se ci sono degli elementi selezionati.
            if (!this.DistanceTransportCostRows.Any(x => x.IsSelected))
            {
                return false;
            }
            #endregion

            return true;
        }
        public async void UpdateDistanceTransportCosts()
        {
            // Takes a snapshot of the selected rows before calling Update on each one.
            var distanceTransportCostRowsToBeUpdated = DistanceTransportCostRows.Where(x => x.IsSelected).ToList();

            foreach (var distanceTransportCostRow in distanceTransportCostRowsToBeUpdated)
            {
                // Value is safe here because CanUpdateDistanceTransportCosts rejects a null
                // SelectedRoundType.
                distanceTransportCostRow.Update(IncrementPercentage, DecimalRound, SelectedRoundType.Value);
            }
        }

        /// <summary>
        /// Checks are ordered so an empty or unselected grid is rejected before the per-row
        /// UpdatedCost test.
        /// </summary>
        public bool CanSave()
        {
            // NOTE: non è stato caricato nulla.
            if (DistanceTransportCostRows.Count == 0)
            {
                return false;
            }
            // NOTE: non c'è nessuna riga selezionata.
            if (DistanceTransportCostRows.All(x => !x.IsSelected))
            {
                return false;
            }
            // NOTE: ci sono delle costi appena importati che non sono stati aggiornati.
            if (DistanceTransportCostRows.Any(x => x.IsSelected))
            {
                // Every selected row must have an UpdatedCost. With three rows selected and only
                // two updated, saving stays disabled.
                if (!DistanceTransportCostRows.Where(x => x.IsSelected).All(x => x.UpdatedCost != null))
                {
                    return false;
                }
            }

            if (this.IsLoading) {
                return false;
            }

            return true;
        }
        public async Task Save()
        {
            // Cancels a load still pending, in the same way GetDistanceTransportCosts does.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            Window?.Dispatcher.Invoke(() => IsLoading = true);

            await Task.Delay(200); // NOTE: Necessario per permettere al task di essere cancellato correttamente.
            // The token is not passed to the save. Setting it marks a save as in flight, so a load
            // started meanwhile cancels this source.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Only selected rows are sent, and they are grouped by parent cost inside the
                // helper.
                await _saveDistanceTransportCosts(
                    DistanceTransportCostRows
                    .Where(x => x.IsSelected)
                    .ToList());
            }
            finally
            {
                // Runs even when saving throws, so IsLoading is cleared and the exception still
                // reaches the caller.
                _currentCancellationToken = CancellationToken.None;

                Application.Current.MainWindow?.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(DistanceTransportCostRows));
                }); // NOTE: Dispatcher necessario per eseguire gli eventuali binding sul thread corrente.
            }
        }
        public async void SaveAndClose()
        {
            // If Save throws, the window stays open because Close is never reached.
            await Save();
            Window.Close();
        }

        private void _setIsSelectedToAll()
        {
            foreach (var distanceTransportCostRow in DistanceTransportCostRows)
            {
                distanceTransportCostRow.IsSelected = SelectAll;
            }
        }

        /// <summary>
        /// Each parent cost gets its own context and SaveChangesAsync. If one group fails, the
        /// groups already processed stay saved.
        /// </summary>
        private async Task _saveDistanceTransportCosts(List<DistanceTransportCostRowItem> distanceTransportCostRowItems)
        {
            foreach (var groupedRows in distanceTransportCostRowItems.GroupBy(x => x.DistanceTransportCostRow.DistanceTransportCostId))
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    using (var distanceTransportCostModel = new DistanceTransportCostModel())
                    {
                        // First throws if no parent cost with that Id exists.
                        var effectiveDistanceTransportCost = dbContext.DistanceTransportCosts.Where(x => x.Id == groupedRows.Key).First();
                        // The duplicate is created through the same context, so it is saved
                        // together with the old parent's new expiration date.
                        var duplicatedDistanceTransportCost = distanceTransportCostModel.Duplicate(groupedRows.Key, dbContext);

                        // The new version stays open-ended until a later recalculation sets an
                        // earlier expiration on it.
                        duplicatedDistanceTransportCost.ExpirationDate = new DateTime(2099, 12, 31);
                        duplicatedDistanceTransportCost.EffectiveDate = this.EffectiveDate;

                        // With EffectiveDate on the 10th, the old version expires on the 9th, so
                        // the two versions do not overlap.
                        effectiveDistanceTransportCost.ExpirationDate = this.EffectiveDate.AddDays(-1);

                        // Duplicated rows are matched to selected items by VehicleTypeId and
                        // Distance, and the first match wins. Rows with no match keep the cost
                        // they were copied with.
                        foreach (var distanceTransportCostRow in duplicatedDistanceTransportCost.DistanceTransportCostRows.Where(x => !x.IsDeleted))
                        {
                            // For example, an item with vehicle type 3, Distance 120 and
                            // UpdatedCost 15.5 sets Cost to 15.5 on the duplicated row with type 3
                            // and distance 120.
                            DistanceTransportCostRowItem updatedRow = groupedRows.Where(x => x.DistanceTransportCostRow.VehicleTypeId == distanceTransportCostRow.VehicleTypeId && x.DistanceTransportCostRow.Distance == distanceTransportCostRow.Distance).FirstOrDefault();
                            
                            if (updatedRow != null)
                            {
                                // Falls back to the loaded cost. CanSave normally prevents a
                                // selected row without an UpdatedCost from getting here.
                                if (updatedRow.UpdatedCost == null)
                                {
                                    distanceTransportCostRow.Cost = updatedRow.DistanceTransportCostRow.Cost;
                                }
                                else
                                {
                                    distanceTransportCostRow.Cost = (decimal)updatedRow.UpdatedCost;
                                }
                            }
                        }
                    }
                    await dbContext.SaveChangesAsync();
                }
            }
        }

        #region Dispose
        private bool disposedValue;
        /// <summary>
        /// Re-raises CanExecuteChanged on each tick, so the buttons follow changes to row
        /// selection, IncrementPercentage and IsLoading that no setter here reports to the
        /// commands.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            UpdateDistanceTransportCostsCommand.RaiseCanExecuteChanged();
            SaveCommand.RaiseCanExecuteChanged();
            SaveAndCloseCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        /// <summary>
        /// The base class is disposed first. The disposedValue flag keeps repeated calls from
        /// disposing the supplier list twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.SuppliersSearchListViewModel.Dispose();
                    _suppliersSearchListViewModel = null;

                    _updateDistanceTransportCostsCommand = null;
                    _saveCommand = null;
                    _saveAndCloseCommand = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
