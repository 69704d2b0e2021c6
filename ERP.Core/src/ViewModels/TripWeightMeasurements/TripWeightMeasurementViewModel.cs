/*
 * Backs a screen that lists trips for weighing. From it the user can read tare and gross weights,
 * edit weights, create a bare trip for a chosen or newly added carrier, and export trip rows to
 * Excel. The filter properties are read by GetQueryResults, which BuildList runs on a worker
 * thread against a lazily created views context. Results are copied into Trips one at a time, so a
 * newer BuildList call can cancel an older one partway through. Weight reads and edits write
 * through the base DbContext, and RefreshItem then replaces the changed row with a fresh copy at
 * the same index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DynaConnect.XPORT;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Carriers;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.Orders;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.Dictionary;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.Carriers;
using MaterialDesignThemes.Wpf;
using Notification.Wpf;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels.TripWeightMeasurements
{
    public class TripWeightMeasurementViewModel : Base.BaseViewModel
    {
        #region Override

        /// <summary>
        /// Re-queries CanExecute on each tick. The weight commands depend on today's date and on
        /// trip state, and neither of those raises a change event.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            GetTareWeightCommand.RaiseCanExecuteChanged();
            GetGrossWeightCommand.RaiseCanExecuteChanged();
            ExportExcelCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region Commands
        
        private DelegateCommand _getTareWeightCommand;

        /// <summary>
        /// The command parameter is the row's TripItem. Passing false to GetWeight requests the
        /// tare reading, and the button is only enabled while CanGetTareWeight holds for that row.
        /// </summary>
        public DelegateCommand GetTareWeightCommand => _getTareWeightCommand ??= new DelegateCommand(param =>
            GetWeight(param as TripItem, false), param => CanGetTareWeight(param as TripItem));

        private DelegateCommand _getGrossWeightCommand;

        /// <summary>
        /// Same as the tare command, but passes true to request the gross reading.
        /// CanGetGrossWeight also requires a tare weight to be present.
        /// </summary>
        public DelegateCommand GetGrossWeightCommand => _getGrossWeightCommand ??= new DelegateCommand(param =>
            GetWeight(param as TripItem, true), param => CanGetGrossWeight(param as TripItem));
        private DelegateCommand _filterCommand;

        /// <summary>
        /// Filter properties are not applied when they are set. The list only changes when this
        /// command, the constructor or a trip creation calls BuildList.
        /// </summary>
        public DelegateCommand FilterCommand => _filterCommand ??= new DelegateCommand(param =>
            BuildList());
        
        private DelegateCommand _createTripHeadCommand;

        /// <summary>
        /// The parameter must be a TripWeightCommands value, normally taken from an AddTypes entry;
        /// any other type makes the cast throw.
        /// </summary>
        public DelegateCommand CreateTripHeadCommand => _createTripHeadCommand ??=
            new DelegateCommand(param =>
                CreateTripHead((TripWeightCommands)param));

        private DelegateCommand _exportExcelCommand;

        /// <summary>
        /// Export is enabled only while Trips holds at least one row.
        /// </summary>
        public DelegateCommand ExportExcelCommand =>
            _exportExcelCommand ??= new DelegateCommand(param => ExportExcel(), param => CanExportExcel());
        #endregion
        #region Properties
        
        #region Search Lists

        private Dictionary<KeyWrapper<int>, string> _hasBeenWeightedStates;

        /// <summary>
        /// Options for the weighed-state filter, built once on first read. The null key means show
        /// all and leaves HasBeenWeighted null. The other keys carry the enum's int value, which
        /// GetQueryResults maps back to a bool.
        /// </summary>
        public Dictionary<KeyWrapper<int>, string> HasBeenWeightedStates
        {
            get
            {
                if (_hasBeenWeightedStates is null)
                {
                    _hasBeenWeightedStates = new Dictionary<KeyWrapper<int>, string>();
                    _hasBeenWeightedStates.Add(new KeyWrapper<int>(null), Resources.Entities_Drivers_Properties_ShowAll_Label);
                    _hasBeenWeightedStates.Add(new KeyWrapper<int>((int)HasBeenWeightedStateEnum.Weighted), Resources.TripWeightMeasurements_ShowWeightedTrips_Text);
                    _hasBeenWeightedStates.Add(new KeyWrapper<int>((int)HasBeenWeightedStateEnum.NotWeighted), Resources.TripWeightMeasurements_ShowNotWeightedTrips_Text);
                }
                return _hasBeenWeightedStates;
            }
        }
        
        private OrdersSearchListViewModel _ordersSearchListViewModel;

        /// <summary>
        /// Created on first read against the current Window; a replacement assigned through the
        /// setter is announced to the view.
        /// </summary>
        public OrdersSearchListViewModel OrdersSearchListViewModel
        {
            get
            {
                if (_ordersSearchListViewModel is null)
                {
                    _ordersSearchListViewModel = new OrdersSearchListViewModel(Window);
                }
                return _ordersSearchListViewModel;
            }
            set
            {
                _ordersSearchListViewModel = value;
                NotifyPropertyChanged();
            }
        }
        
        private CarriersSearchListViewModel _carriersSearchListViewModel;

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel is null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }
                return _carriersSearchListViewModel;
            }
            set 
            {
                _carriersSearchListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;

        /// <summary>
        /// Created on first read with CanAddPermission turned off, so this screen can pick
        /// customers but not add them.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel is null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }
                return _customersDynaSearchListViewModel;
            }
            set 
            {
                _customersDynaSearchListViewModel = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Created lazily. BuildList cancels, disposes and nulls the field, so the next read here
        /// yields a fresh source for the new run.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource is null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }

        /// <summary>
        /// None means no BuildList run is in progress. BuildList sets it to the live token while
        /// loading and resets it only when a run finishes uncancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }

        private ObservableCollection<TripItem> _trips;

        public ObservableCollection<TripItem> Trips
        {
            get
            {
                if (_trips == null)
                {
                    _trips = new ObservableCollection<TripItem>();
                }
                return _trips;
            }
            set
            {
                _trips = value;
                NotifyPropertyChanged();
            }
        }

        private int? _hasBeenWeighted;

        public int? HasBeenWeighted
        {
            get => _hasBeenWeighted;
            set
            {
                _hasBeenWeighted = value;
                NotifyPropertyChanged();
            }
        }

        private string _tripDocumentNumber;

        public string TripDocumentNumber
        {
            get => _tripDocumentNumber;
            set
            {
                _tripDocumentNumber = value;
                NotifyPropertyChanged();
            }
        }

        private int? _carrierId;

        public int? CarrierId
        {
            get => _carrierId;
            set
            {
                _carrierId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _orderId;

        public int? OrderId
        {
            get => _orderId;
            set
            {
                _orderId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _customerId;

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }
        private DateTime? _startDate = DateTime.Today;

        /// <summary>
        /// Setting a start on or after the end shifts the end to keep the previous span. With start
        /// Jan 1 and end Jan 3, setting Jan 5 gives extraDays 2 and adds 2 - (-2) = 4 to the end,
        /// which gives Jan 7. If the old span was zero, the end simply moves to the new start. A
        /// null value is stored only when EndDate is null; otherwise the start keeps its old value.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                if (EndDate != null && value != null && value.Value >= EndDate.Value)
                {
                    int extraDays = (EndDate.Value - _startDate.Value).Days;
                    _startDate = value;
                    if (extraDays == 0)
                    {
                        _endDate = _startDate;
                    }
                    else
                    {
                        _endDate = _endDate.Value.AddDays(extraDays - (_endDate.Value - _startDate.Value).Days);
                    }
                }
                if (EndDate != null && value < EndDate || EndDate == null)
                {
                    _startDate = value;
                }

                // Both dates are announced because the setter may have changed the other backing
                // field directly.
                NotifyPropertyChanged();
                NotifyPropertyChanged("EndDate");
            }
        }

        private DateTime? _endDate = DateTime.Today;

        /// <summary>
        /// Setting an end before the start shifts the start to keep the previous span. With start
        /// Jan 5 and end Jan 7, setting Jan 2 gives extraDays -2 and adds -2 - 3 = -5 to the start,
        /// which gives Dec 31. A null end, or an end on or after the start, is stored as given.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                if (StartDate != null && value != null && value.Value < StartDate.Value)
                {
                    int extraDays = (StartDate.Value - _endDate.Value).Days;
                    _endDate = value;
                    if (extraDays == 0)
                    {
                        _startDate = _endDate;
                    }
                    else
                    {
                        _startDate = _startDate.Value.AddDays(extraDays - (_startDate.Value - _endDate.Value).Days);
                    }
                }
                if (value == null || StartDate != null && value >= StartDate || StartDate == null)
                {
                    _endDate = value;
                }

                NotifyPropertyChanged();
                NotifyPropertyChanged("StartDate");
            }
        }

        private ViewsDbContext _viewsDbContext;

        /// <summary>
        /// Opened on first read from the selected views connection string. BuildList disposes it
        /// before each load, so every list load uses a new context and rows in Trips are tracked by
        /// that context.
        /// </summary>
        public ViewsDbContext ViewsDbContext =>
            _viewsDbContext ??=
                new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString);

        private List<AddType> _addTypes;

        /// <summary>
        /// Entries for the create menu, built once. Each one pairs a resource label and an icon
        /// with the TripWeightCommands value that CreateTripHeadCommand receives.
        /// </summary>
        public List<AddType> AddTypes
        {
            get
            {
                if (_addTypes is null)
                {
                    _addTypes = new List<AddType>();
                    _addTypes.Add(new AddType(App.Resources.GetByKey("TripWeight.CreateCarrierAndTrip.Label"), TripWeightCommands.CreateCarrierAndTrip, (PackIconKind)1153));
                    _addTypes.Add(new AddType(App.Resources.GetByKey("TripWeight.CreateTrip.Label"), TripWeightCommands.CreateTrip, (PackIconKind)3571));
                }
                return _addTypes;
            }
        }
        #endregion

        public TripWeightMeasurementViewModel() : base(true)
        {
            // Starts the first load without awaiting it, so the constructor returns while the list
            // is still filling.
            BuildList();
        }

        /// <summary>
        /// Any earlier run still in progress is cancelled first. The token it captured then reports
        /// cancellation, and its copy loop stops adding rows.
        /// </summary>
        public async Task BuildList()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Dropping the views context here stops the next query from reusing entities cached or
            // tracked by the previous load.
            if (_viewsDbContext != null)
            {
                _viewsDbContext.Dispose();
                _viewsDbContext = null;
            }
            Trips.Clear();
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }
            // The short pause lets the loading state reach the view before the query starts.
            await Task.Delay(200);
            // Reading CancellationTokenSource here creates a new source if the previous one was
            // cancelled and nulled above.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                var token = _currentCancellationToken;
                // The token passed to Task.Run only prevents the query from starting if
                // cancellation came first; a query already running goes on to completion.
                var items = await _buildList(token);
                foreach (var item in items)
                {
                    // Rows are added one at a time with a yield between them, so a newer BuildList
                    // call can get in and cancel this loop. A cancelled run returns without
                    // clearing IsLoading and leaves that to the newer run.
                    await Task.Delay(1);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    Trips.Add(item);
                }
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Marks the run as finished, so the next BuildList call has nothing to cancel.
                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged("Trips");
                    });
                }
            }
            catch (Exception ex)
            {
                // A failed load only clears the loading state; the error is not reported and Trips
                // keeps whatever rows were added before the failure.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = false; });
                }
            }
        }
        private async Task<List<TripItem>> _buildList(CancellationToken _currentCancellationToken)
        {
            var items = await Task.Run(GetQueryResults, _currentCancellationToken);
            return items;
        }

        /// <summary>
        /// Runs on a worker thread and reads the filter properties as they are at that moment. Each
        /// optional filter is written as a condition that yields true when its value is unset, so
        /// one query shape covers every combination. TripRowItems are loaded eagerly for the order
        /// filter and for the export.
        /// </summary>
        public List<TripItem> GetQueryResults()
        {
            var notAvailableStatuses = new List<int>
            {
                TripModel.EditingStatusId
            };

            var shouldFilterByTrip = !string.IsNullOrWhiteSpace(TripDocumentNumber);
            // The customer filter is a text containment test on the trip's CustomerIds string, so
            // the id is turned into text first.
            var customerId = CustomerId != null ? CustomerId.Value.ToString() : string.Empty;

            bool? hasBeenWeighted = null;
            if (HasBeenWeighted != null)
            {
                // Maps the enum value to the bool column: Weighted (0) gives true, NotWeighted (1)
                // gives false.
                hasBeenWeighted = HasBeenWeighted == (int)HasBeenWeightedStateEnum.Weighted;
            }

            // Trips in the editing status are always left out. Date bounds compare calendar days
            // only, so with StartDate and EndDate both today, any transport time today matches.
            var queryable = ViewsDbContext.TripsEditableList.Include("TripRowItems")
                .Where(x => !notAvailableStatuses.Contains(x.StatusId))
                .Where(x => shouldFilterByTrip ? x.DocumentNumber.Contains(TripDocumentNumber) : true)
                .Where(x => StartDate != null ? DbFunctions.TruncateTime(x.TransportDateTime) >= 
                            DbFunctions.TruncateTime(StartDate.Value) : true)
                .Where(x => EndDate != null ? DbFunctions.TruncateTime(x.TransportDateTime) <= 
                            DbFunctions.TruncateTime(EndDate.Value) : true)
                .Where(x => HasBeenWeighted != null 
                    ? x.HasBeenWeighted == hasBeenWeighted.Value : true)
                .Where(x => CarrierId.HasValue ? x.CarrierId == CarrierId.Value : true)
                .Where(x => CustomerId.HasValue ? x.CustomerIds.Contains(customerId) : true)
                .Where(x => OrderId.HasValue ? x.TripRowItems.Any(y=>y.OrderId == OrderId.Value) : true);
            
            return queryable.ToList();
        }
        
        /// <summary>
        /// Weighing is allowed only for a trip that is not yet marked as weighed and whose
        /// transport date is today. A trip from yesterday is rejected even if it is unweighed.
        /// </summary>
        private bool CanGetTareWeight(TripItem tripItem)
        {
            if (tripItem != null && !tripItem.HasBeenWeighted)
            {
                return tripItem.TransportDateTime.Date == DateTime.Today;
            }
            return false;
        }

        private bool CanGetGrossWeight(TripItem tripItem)
        {
            // Adds to the tare rule that TareWeight must not satisfy IsNullOrZero. If
            // CanGetTareWeight fails, the second operand is skipped, so a null row never reaches
            // TareWeight.
            return CanGetTareWeight(tripItem) && !tripItem.TareWeight.IsNullOrZero();
        }

        /// <summary>
        /// Shows a non-cancelable, indeterminate progress dialog while the weight is read. The
        /// dialog is closed on the success path, on the error-message path and on the exception
        /// path.
        /// </summary>
        private async Task GetWeight(TripItem tripItem, bool isGrossWeight)
        {
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty,
                                                        string.Empty, isCancelable: false);
            loader.SetIndeterminate();
            try
            {
                // A non-blank string returned here is treated as a failure message and shown to
                // the user; a blank result means the weight was stored and the row is reloaded.
                var errorMessage = await XPORTManager.GetTripWeight(tripItem.Id, DbContext, isGrossWeight);
                if (!string.IsNullOrWhiteSpace(errorMessage))
                {
                    NotificationAlertManager.Send(Resources.Default_Messages_SaveError_Snackbar,
                        errorMessage,
                        NotificationType.Error);
                }
                else
                {
                    await RefreshItem(tripItem);
                }

                await loader.CloseAsync();
            }
            catch (Exception e)
            {
                await loader.CloseAsync();
                NotificationAlertManager.Send(Resources.Default_Messages_SaveError_Snackbar,
                        e.Message,
                        NotificationType.Error);
            }
        }
        
        /// <summary>
        /// Writes a manually edited weight to the tracked Trip entity from the base DbContext. If
        /// the trip no longer exists, the edit is dropped silently.
        /// </summary>
        public void UpdateEditedValue(decimal? value, string propertyName, TripItem tripItem)
        {
            var trip = DbContext.Trips.FirstOrDefault(x => x.Id == tripItem.Id);
            if (trip is null)
            {
                return;
            }
            
            // The helper receives a callback that saves the context and reloads the row. It
            // decides whether that callback runs after it applies the value.
            TripWeightMeasurementHelper.SetWeightAndUpdateOthers(trip, propertyName, value, () =>
            {
                DbContext.SaveChanges();
                RefreshItem(tripItem);
            });
        }

        /// <summary>
        /// If the item is no longer listed, it is only detached from the views context. If it is
        /// listed, it is removed, reloaded and reinserted at the same index, so the grid keeps its
        /// order.
        /// </summary>
        private async Task RefreshItem(TripItem viewItem)
        {
            if (!Trips.Contains(viewItem))
            {
                if (ViewsDbContext.Entry(viewItem).State != EntityState.Detached)
                {
                    ViewsDbContext.Entry(viewItem).State = EntityState.Detached;
                }
            }
            
            if (Trips.Contains(viewItem))
            {
                var index = _removeItem(viewItem);
                // If the reload finds nothing, the row stays removed from Trips.
                var refreshedItem = await _getRefreshedItem(viewItem);

                if (index != -1 && refreshedItem != null)
                {
                    try
                    {
                        // The fresh copy is attached so later Entry calls on it find it tracked. A
                        // failure to attach is ignored and the copy is still shown.
                        ViewsDbContext.Set<TripItem>().Attach(refreshedItem);
                    }
                    catch (Exception e)
                    {
                        // Ignored
                    }
                    Trips.Insert(index, refreshedItem); 
                }
            }
        }

        /// <summary>
        /// Uses a separate short-lived context without tracking, so the values come from the
        /// database rather than from entities already cached in the shared views context.
        /// </summary>
        private async Task<TripItem> _getRefreshedItem(TripItem viewItem)
        {
            using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var result = await dbContext.Set<TripItem>().Where(x => x.Id == viewItem.Id).AsNoTracking().FirstOrDefaultAsync();
                return result;
            }
        }
        
        /// <summary>
        /// Finds the first listed row with the given id and removes it through the item overload.
        /// </summary>
        int _removeItem(int id)
        {
            var item = Trips.Where(x => x.Id == id).FirstOrDefault();
            if (item != null)
            {
                _removeItem(item);
            }
            return -1;
        }

        /// <summary>
        /// Detaches the entity before removing it, so a refreshed instance with the same key can
        /// later be attached to the same context. Returns the removed index, or -1 when the item
        /// was not listed.
        /// </summary>
        int _removeItem(TripItem viewItem)
        {
            if (ViewsDbContext.Entry(viewItem).State != EntityState.Detached)
            {
                ViewsDbContext.Entry(viewItem).State = EntityState.Detached;
            }
            if (Trips.Contains(viewItem))
            {
                var index = Trips.IndexOf(viewItem);
                if(index != -1)
                {
                    Trips.RemoveAt(index);
                }
                return index;
            }
            return -1;
        }

        /// <summary>
        /// For CreateCarrierAndTrip, a carrier-add dialog sets carrierId through its save callback.
        /// If the id is still 0 right after the dialog call, the method stops. For CreateTrip, the
        /// user picks an existing carrier from a search list instead, and 0 there also means
        /// nothing was chosen.
        /// </summary>
        private async Task CreateTripHead(TripWeightCommands tripWeightCommands)
        {
            int carrierId = 0;
            if (tripWeightCommands == TripWeightCommands.CreateCarrierAndTrip)
            {
                WindowsManager.OpenWindowDialog(
                    new AddWindow(new CarrierAdd(null, new CarrierModel(new Carrier()), id => { carrierId = id; })),
                    Application.Current.MainWindow as MetroWindow, "Carriers.CarrierAdd.Title.Label");
                if (carrierId == 0)
                {
                    return;
                }
            }
            if(carrierId == 0)
            {
                using (var carriersSearchListViewModel = new CarriersSearchListViewModel(Window))
                {
                    var id = await carriersSearchListViewModel.SelectItem();
                    carrierId = id;
                }
            }
            if (carrierId == 0)
            {
                return;
            }
            await _createTripHead(carrierId);
        }

        /// <summary>
        /// Saves a trip in the picking status for the carrier through the base DbContext. A null
        /// result from Save counts as a failure. On success, the new document number is shown and
        /// the list is rebuilt so the trip appears.
        /// </summary>
        private async Task _createTripHead(int carrierId)
        {
            var tripModel = new TripModel(new Trip());
            using (tripModel)
            {
                tripModel.Entity.StatusId = TripModel.PickingStatusId;
                tripModel.CarrierId = carrierId;
                var trip = tripModel.Save(DbContext);
                if (trip == null)
                {
                    NotificationAlertManager.Send(String.Empty, Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
                    return;
                }

                NotificationAlertManager.Send(String.Empty, 
                    string.Format(Resources.TripWeight_LightTripCreated_Text, tripModel.Entity.DocumentNumber) ?? "",
                    NotificationType.Success);
                await BuildList();
            }
        }

        private bool CanExportExcel()
        {
            return Trips.Any();
        }
        /// <summary>
        /// Builds the export rows from the trips currently listed, not from a new query. If there
        /// are none, it returns without opening the window.
        /// </summary>
        private async Task ExportExcel()
        {
            var excelItems = await _getExportItems();
            if (excelItems == null || !excelItems.Any())
            {
                return;
            }
            BaseViewExportViewModel<TripWeightMeasurementExportItem> viewModel =
                    new TripWeightMeasurementExportViewModel(excelItems);
            var window = new DynaExportWindow(viewModel);
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }
        /// <summary>
        /// Produces one export item per trip row, each paired with its trip. Two trips with 3 and 0
        /// rows give 3 items, so a trip without rows does not appear in the export.
        /// </summary>
        private async Task<ObservableCollection<TripWeightMeasurementExportItem>> _getExportItems()
        {
            var allItems = new List<TripWeightMeasurementExportItem>();

            foreach (var trip in Trips)
            {
                foreach (var row in trip.TripRowItems)
                {
                    var item = new TripWeightMeasurementExportItem();
                    item.TripItem = trip;
                    item.TripRowItem = row;
                    allItems.Add(item);
                }
            }

            return new ObservableCollection<TripWeightMeasurementExportItem>(allItems);
        }
        #region Dispose
        private bool disposedValue;
        /// <summary>
        /// The base class is disposed first on every call, while disposedValue makes the release of
        /// this class's own members run only once. Command references are cleared, so any later
        /// read would create them again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_carriersSearchListViewModel != null)
                    {
                        _carriersSearchListViewModel.Dispose();
                        _carriersSearchListViewModel = null;
                    }

                    if (_ordersSearchListViewModel != null)
                    {
                        _ordersSearchListViewModel.Dispose();
                        _ordersSearchListViewModel = null;
                    }

                    if (_customersDynaSearchListViewModel != null)
                    {
                        _customersDynaSearchListViewModel.Dispose();
                        _customersDynaSearchListViewModel = null;
                    }

                    if (_getTareWeightCommand is not null)
                    {
                        _getTareWeightCommand = null;
                    }

                    if (_getGrossWeightCommand is not null)
                    {
                        _getGrossWeightCommand = null;
                    }

                    _hasBeenWeightedStates?.Clear();
                    _hasBeenWeightedStates = null;

                    if (_viewsDbContext is not null)
                    {
                        _viewsDbContext.Dispose();
                        _viewsDbContext = null;
                    }

                }

                disposedValue = true;
            }
        }

        #endregion

        #region Enums

        /// <summary>
        /// The int values of these members, Weighted = 0 and NotWeighted = 1, are the keys of
        /// HasBeenWeightedStates and the values stored in HasBeenWeighted.
        /// </summary>
        public enum HasBeenWeightedStateEnum
        {
            Weighted,
            NotWeighted,
        }

        /// <summary>
        /// Chooses how CreateTripHead gets a carrier: by adding one first, or by picking an
        /// existing one.
        /// </summary>
        public enum TripWeightCommands
        {
            CreateCarrierAndTrip,
            CreateTrip
        }
        #endregion
    }
}
