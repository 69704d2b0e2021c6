/*
 * Creates a new carrier movement. It supplies lookup lists for users, carrier locations, carriers
 * and trips, and links the chosen carrier location to a trip whose product transactions can
 * receive seals. Setting CarrierLocationId runs LoadCarrierTrip, which sets TripId from the
 * location's MustApplySeal flag. Setting TripId loads the Trip entity and starts
 * LoadTripOutbounds, or clears both. LoadTripOutbounds shares the cancellation source, current
 * token and busy flag with the TripId setter, so only the newest load fills TripOutbounds.
 * SaveAsync stamps or clears the seal fields on those transactions, saves the model and then runs
 * the refresh callback passed to the constructor.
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
    public class CarrierMovementAddViewModel : BaseAddViewModel<CarrierMovementModel, CarrierMovement>
    {
        /// <summary>
        /// Built once on first read and kept for the life of the view model, so later database
        /// additions show up only in a new instance.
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
                        // Only non-deleted users are listed, keyed by Id. A null Username becomes
                        // an empty string so every entry has display text. Role is passed to
                        // GetEntities as an include.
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
                    // A short-lived context is used instead of DbContext, so these location rows
                    // are never tracked by the context the movement is saved through.
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Non-deleted locations keyed by Id, with Description as the display text.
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
                    // The lambda captures this view model, so the filter reads
                    // Model.Entity.CarrierId each time it is evaluated, not the carrier set when
                    // the list was created.
                    _tripsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CarrierId == Model.Entity.CarrierId);
                }

                return _tripsSearchListViewModel;
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // A new source is created on demand: LoadTripOutbounds cancels, disposes and nulls
                // the old one, and the next read here hands out a fresh source.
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

                // Not cached: each read opens a context and queries. A CarrierLocationId of 0
                // returns null without a query, and an id with no row also yields null.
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
                // The id is written before LoadCarrierTrip runs, because that call reads
                // CarrierLocation from the new id and may in turn set TripId.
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

                // Null or 0 counts as no trip. Otherwise the Trip entity is fetched through
                // DbContext and LoadTripOutbounds starts without being awaited, so the setter
                // returns while the rows are still loading.
                if (!value.IsNullOrZero())
                {
                    // If the id matches no non-deleted trip, Trip stays null and
                    // CanModifyCarrierLocation stays true.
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
                        // The source is cancelled but not replaced, and _currentCancellationToken
                        // stays set. The next LoadTripOutbounds sees that pending token and swaps
                        // in a new source.
                        CancellationTokenSource.Cancel();
                        IsLoadingTripoutbounds = false;
                    }
                    // The cancelled load checks its token before adding rows, so the list stays
                    // empty after this clear.
                    TripOutbounds.Clear();
                }
                // Raised in both branches, because Trip changes either way.
                NotifyPropertyChanged(nameof(CanModifyCarrierLocation));
            }
        }

        public bool CanModifyCarrierLocation
        {
            get
            {
                // False whenever Model.Entity.Trip is set, which happens only for a non-zero
                // TripId that matches a non-deleted trip.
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
        /// Debounced load of the current trip's transactions. Each call replaces the previous
        /// cancellation source, waits 200 ms and quits if a newer call or the TripId setter
        /// cancelled it in the meantime. Example: TripId is set to 5 and then to 7 within 200 ms.
        /// The load for 5 is cancelled before it queries, and only the load for 7 fills
        /// TripOutbounds.
        /// </summary>
        public async Task LoadTripOutbounds()
        {
            // A token other than None means an earlier load is pending or was cancelled by the
            // TripId setter. Its source is cancelled, disposed and nulled so the getter creates a
            // new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            TripOutbounds.Clear();

            // The local token is what this call checks. The field only records that a load is
            // pending.
            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoadingTripoutbounds = true;
            });
            // This pause lets a quick later call cancel this one before any query is sent.
            await Task.Delay(200);
            if (token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // TripId is read when the query is built, so it reflects the current value. The
                // token passed to ToListAsync can abort the query itself.
                var tripOutbounds = await DbContext.ProductTransactions
                    .Include(x => x.Customer)
                    .Where(x => !x.IsDeleted && x.TripId == TripId)
                    .ToListAsync(token);

                // Rows from a load cancelled while its query ran are discarded.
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
                // After a failed or cancelled query, nothing has been added, and the busy flag is
                // cleared here.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoadingTripoutbounds = false;
                });
            }

            // A cancelled call leaves the token field and busy flag alone, because they now belong
            // to the newer call or to the TripId setter.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // None tells the next call and the TripId setter that no load is pending.
            _currentCancellationToken = CancellationToken.None;
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoadingTripoutbounds = false;
            });
        }

        public void LoadCarrierTrip()
        {
            // Each read of CarrierLocation is a separate query, so this method can run up to four
            // lookups. When the location requires a seal, the carrier's newest closed trip is
            // attached, or TripId is cleared if there is none.
            if (CarrierLocation != null && CarrierLocation.MustApplySeal)
            {
                // Id of the item named "Chiuso" in the "TripStatus" combo box, or 0 when no such
                // item exists.
                int closedTripStatus = DbContext.ComboBoxItems
                    .Where(x => x.Name == "Chiuso" && x.ComboBox.Description == "TripStatus").Select(x => x.Id).FirstOrDefault();

                // Returns the highest-Id non-deleted trip of this carrier with that status, or 0
                // when there is none. Example: trips 12 and 15 in that status give 15.
                int carrierTripId = DbContext.Trips
                    .Where(x => x.StatusId == closedTripStatus && x.CarrierId == Model.Entity.CarrierId && !x.IsDeleted).OrderByDescending(x => x.Id).Select(x => x.Id).FirstOrDefault();

                // A result of 0 sets TripId to null, which also drops any trip chosen before.
                if (!((int?)carrierTripId).IsNullOrZero())
                {
                    TripId = carrierTripId;
                }
                else
                {
                    TripId = null;
                }
            }

            // A location with no seal requirement detaches any trip. When CarrierLocation is null,
            // TripId is left unchanged.
            if (CarrierLocation != null && CarrierLocation.MustApplySeal == false)
            {
                TripId = null;
            }
        }

        /// <summary>
        /// Refresh callback from the owner, awaited only after a successful save.
        /// </summary>
        public Func<Task> UpdateCarrierMovemenstList;

        public CarrierMovementAddViewModel(CarrierMovementModel entityModel, Func<Task> updateCarrierMovemenstList) : base(entityModel)
        {
            UpdateCarrierMovemenstList = updateCarrierMovemenstList;
        }

        public override async Task<bool> SaveAsync()
        {
            // The movement is attributed to the current session's user, replacing any UserId it
            // held.
            Model.Entity.UserId = SessionHandler.CurrentSession.UserId;

            foreach (var transaction in TripOutbounds)
            {
                if (!string.IsNullOrEmpty(transaction.SealIdentifier))
                {
                    // Every transaction with a seal gets the current time, overwriting any earlier
                    // value.
                    transaction.SealApplicationDateTime = DateTime.Now;
                }

                if (string.IsNullOrEmpty(transaction.SealIdentifier))
                {
                    // An empty identifier is stored as null, and its time is dropped with it.
                    transaction.SealIdentifier = null;
                    transaction.SealApplicationDateTime = null;
                }
            }

            // A non-null result means success. The list is refreshed before the confirmation
            // message is queued.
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
    }
}
