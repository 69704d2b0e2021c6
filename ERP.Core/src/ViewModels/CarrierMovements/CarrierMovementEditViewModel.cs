/*
 * Edits an existing carrier movement, loaded by id together with its trip and that trip's product
 * transactions. Setting CarrierLocationId picks a trip through LoadCarrierTrip. Setting TripId
 * loads the trip and starts LoadTripOutbounds, and the cancellation source, current token and busy
 * flag let only the newest load fill TripOutbounds. SaveAsync keeps existing seal times,
 * CancelAsync reloads the movement from the database, and Delete clears seals on loaded
 * transactions before deleting. The owner's refresh callback runs after a successful save and
 * after a delete.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.CarrierMovements
{
    public class CarrierMovementEditViewModel : BaseEditViewModel<CarrierMovementModel, CarrierMovement>
    {
        /// <summary>
        /// Filled on first read and reused afterwards, so rows added later appear only in a new
        /// view model.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _carrierLocationComboItems;

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        private TripsSearchListViewModel _tripsSearchListViewModel;
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        // Non-deleted users keyed by Id, with an empty string standing in for a
                        // missing Username. Role is requested as an include.
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" })
                            .Select(x => new KeyValuePair<int, string>(x.Id, x.Username ?? string.Empty))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _userComboItems;
            }
        }

        public Dictionary<int, string> CarrierLocationComboItems
        {
            get
            {
                if (_carrierLocationComboItems == null)
                {
                    // Uses its own context, disposed at once, so these rows are never tracked by
                    // DbContext.
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _carrierLocationComboItems = context.CarrierLocations.Where(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _carrierLocationComboItems;
            }
        }

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                    _carriersSearchListViewModel.isAddEnabled = true; 
                }

                return _carriersSearchListViewModel;
            }
        }

        public TripsSearchListViewModel TripsSearchListViewModel
        {
            get
            {
                if (_tripsSearchListViewModel == null)
                {
                    _tripsSearchListViewModel = new TripsSearchListViewModel(null);
                    // Because the lambda captures the view model, the carrier filter follows
                    // Model.Entity.CarrierId as it stands when the query is evaluated.
                    _tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CarrierId == Model.Entity.CarrierId);
                }

                return _tripsSearchListViewModel;
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Replaced lazily: after LoadTripOutbounds disposes and drops a cancelled source,
                // the next access creates a new one.
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }


                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        private System.Collections.ObjectModel.ObservableCollection<ProductTransaction> _tripOutbounds;
        public System.Collections.ObjectModel.ObservableCollection<ProductTransaction> TripOutbounds
        {
            get
            {
                if (_tripOutbounds == null)
                {
                    _tripOutbounds = new System.Collections.ObjectModel.ObservableCollection<ProductTransaction>();
                }
                return _tripOutbounds;
            }
        }

        public CarrierLocation CarrierLocation
        {
            get
            {
                CarrierLocation carrierLocation;

                // Every access opens a context and queries. Id 0 returns null at once, and an
                // unknown id also gives null.
                if (!((int?)Model.Entity.CarrierLocationId).IsNullOrZero())
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        carrierLocation = context.CarrierLocations.Where(x => x.Id == Model.Entity.CarrierLocationId).FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }

                return carrierLocation;
            }
        }

        public int CarrierLocationId
        {
            get { return Model.Entity.CarrierLocationId; }
            set
            {
                // The id is written first so LoadCarrierTrip reads the new location. That call may
                // set TripId and start a load.
                Model.Entity.CarrierLocationId = value;
                NotifyPropertyChanged(nameof(CarrierLocationId));
                NotifyPropertyChanged(nameof(CarrierLocation));

                LoadCarrierTrip();
            }
        }

        public int? TripId
        {
            get { return Model.Entity.TripId; }
            set
            {
                Model.Entity.TripId = value;
                NotifyPropertyChanged(nameof(TripId));

                // Null or 0 means no trip. A real id fetches the trip through DbContext and starts
                // LoadTripOutbounds without awaiting it, so the rows arrive after the setter
                // returns.
                if (!value.IsNullOrZero())
                {
                    // An id that matches no non-deleted trip leaves Trip null, so the location
                    // stays editable.
                    Model.Entity.Trip = DbContext.Trips.Where(x => !x.IsDeleted && x.Id == value).FirstOrDefault();
                    LoadTripOutbounds();
                }
                else
                {
                    Model.Entity.Trip = null;
                    // A load still running is cancelled and returns early, so the busy flag is
                    // cleared here.
                    if (_currentCancellationToken != CancellationToken.None)
                    {
                        // The cancelled source stays in place and the token field stays set. The
                        // next LoadTripOutbounds uses that to replace the source.
                        CancellationTokenSource.Cancel();
                        IsLoadingTripoutbounds = false;
                    }
                    // The cancelled load checks its token before adding rows, so this cleared list
                    // stays empty.
                    TripOutbounds.Clear();
                }
                NotifyPropertyChanged(nameof(CanModifyCarrierLocation));
            }
        }

        public bool CanModifyCarrierLocation
        {
            get
            {
                // Trip is set either by the TripId setter or by the constructor's includes. In
                // either case the location is locked.
                if (Model.Entity.Trip != null)
                    return false;
                return true;
            }
        }

        private bool _isLoadingTripoutbounds;
        public bool IsLoadingTripoutbounds
        {
            get { return _isLoadingTripoutbounds; }
            set
            {
                _isLoadingTripoutbounds = value;
                NotifyPropertyChanged(nameof(IsLoadingTripoutbounds));
            }
        }

        /// <summary>
        /// Each call supersedes the last: it cancels any pending source, waits 200 ms and gives up
        /// if it was cancelled in that window. Example: setting TripId to 3 and then quickly to 9
        /// leaves only the load for 9 adding rows.
        /// </summary>
        public async Task LoadTripOutbounds()
        {
            // A token other than None means an earlier load is pending or the TripId setter
            // cancelled one. The old source is cancelled, disposed and dropped so a fresh token is
            // handed out.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Rows from the previous trip are removed before the new load begins.
            TripOutbounds.Clear();

            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoadingTripoutbounds = true;
            });
            // During this pause, a later call or a cleared TripId can cancel the load before it
            // queries.
            await Task.Delay(200);
            if (token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // TripId is read as the query is built, so it follows the current value. The token
                // can abort ToListAsync itself.
                var tripOutbounds = await DbContext.ProductTransactions
                    .Include(x => x.Customer)
                    .Where(x => !x.IsDeleted && x.TripId == TripId)
                    .ToListAsync(token);

                // Rows from a load cancelled mid-query are dropped.
                if (!token.IsCancellationRequested)
                {
                    foreach (var transaction in tripOutbounds)
                    {
                        TripOutbounds.Add(transaction);
                    }
                }
            }
            catch (Exception)
            {
                // A failed or cancelled query has added nothing, so only the busy flag needs
                // clearing.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoadingTripoutbounds = false;
                });
            }

            // Once cancelled, this call leaves the token field and busy flag to whoever cancelled
            // it.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // None marks that no load is pending.
            _currentCancellationToken = CancellationToken.None;
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoadingTripoutbounds = false;
            });
        }

        public void LoadCarrierTrip()
        {
            // For a location that requires a seal, the carrier's newest closed trip is attached,
            // or the trip is cleared when there is none. Each CarrierLocation read here is a
            // separate query.
            if (CarrierLocation != null && CarrierLocation.MustApplySeal)
            {
                // 0 when no "Chiuso" item exists under "TripStatus".
                int closedTripStatus = DbContext.ComboBoxItems
                    .Where(x => x.Name == "Chiuso" && x.ComboBox.Description == "TripStatus").Select(x => x.Id).FirstOrDefault();

                // The highest Id wins among the carrier's non-deleted trips in that status. For
                // example, trips 20 and 31 give 31, and no match gives 0.
                int carrierTripId = DbContext.Trips
                    .Where(x => x.StatusId == closedTripStatus && x.CarrierId == Model.Entity.CarrierId && !x.IsDeleted).OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();

                if (!((int?)carrierTripId).IsNullOrZero())
                {
                    TripId = carrierTripId;
                }
                else
                {
                    TripId = null;
                }
            }

            // A location without a seal requirement drops the trip. A null location changes
            // nothing.
            if (CarrierLocation != null && CarrierLocation.MustApplySeal == false)
            {
                TripId = null;
            }
        }

        public Func<Task> UpdateCarrierMovemenstList;

        /// <summary>
        /// Eager-loads Trip and its ProductTransactions with the movement, so the constructor
        /// already knows whether a trip is attached.
        /// </summary>
        public List<string> DefaultIncludes
        {
            get
            {
                return new List<string>()
                {
                    nameof(Model.Entity.Trip),
                    $"{nameof(Model.Entity.Trip)}.{nameof(Model.Entity.Trip.ProductTransactions)}"
                };
            }
        }

        public CarrierMovementEditViewModel(int carrierMovementId, Func<Task> updateCarrierMovements) : base(carrierMovementId)
        {
            // The model is built here with DbContext and DefaultIncludes, so the movement is
            // tracked by the same context that SaveAsync, CancelAsync and the TripId setter use.
            Model = new CarrierMovementModel(carrierMovementId, DbContext, DefaultIncludes);

            UpdateCarrierMovemenstList = updateCarrierMovements;

            // LoadTripOutbounds is called directly rather than through the TripId setter, so the
            // included Trip is kept. The call is not awaited, so it carries on after the
            // constructor returns.
            if (Model.Entity.Trip != null)
            {
                LoadTripOutbounds();
            }

            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            foreach (var transaction in TripOutbounds)
            {
                // A seal that already has a time keeps it. Only seals without a time get the
                // current time.
                if (!string.IsNullOrEmpty(transaction.SealIdentifier))
                {
                    if (transaction.SealApplicationDateTime == null)
                    {
                        transaction.SealApplicationDateTime = DateTime.Now;
                    }
                }

                if (string.IsNullOrEmpty(transaction.SealIdentifier))
                {
                    // An empty identifier is stored as null along with its time.
                    transaction.SealIdentifier = null;
                    transaction.SealApplicationDateTime = null;
                }
            }

            // UserId is left as loaded. A non-null result means success, and the list is refreshed
            // before the message is queued.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                await UpdateCarrierMovemenstList();

                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }

            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public override async Task CancelAsync()
        {
            // Reload overwrites this entity's values with the database values, discarding unsaved
            // edits to the movement itself.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }

        /// <summary>
        /// async void: whoever calls this cannot await the list refresh.
        /// </summary>
        public override async void AfterDelete()
        {
            await UpdateCarrierMovemenstList();
        }

        public override void Delete()
        {
            // With a trip attached, seals on the transactions already in TripOutbounds are cleared
            // before base.Delete runs. Transactions not yet loaded are not touched.
            if (Model.Entity.Trip != null)
            {
                foreach (var transaction in TripOutbounds)
                {
                    transaction.SealIdentifier = null;
                    transaction.SealApplicationDateTime = null;
                }
            }
            
            base.Delete();
        }
    }
}
