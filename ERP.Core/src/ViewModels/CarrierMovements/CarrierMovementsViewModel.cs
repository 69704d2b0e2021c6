/*
 * Shows the carrier movements for a selected carrier and day, along with the rows of that
 * carrier's latest outbound trip. A pick in the embedded carriers list goes through
 * _updateSelectedCarrier into the SelectedCarrierItem setter, which reloads the movements and the
 * last trip; a date change reloads the movements only. Both loads cancel the previous token
 * source, wait 200 ms, query a fresh ViewsDbContext and then fill an observable collection, so a
 * burst of changes leaves only the newest result. The add and edit windows receive
 * LoadCarrierMovements as a callback.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CarrierMovements;
using ERP.Core.UserControls.Carriers;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Carriers;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.CarrierMovements
{
    public class CarrierMovementsViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts at today's date and no carrier, so the constructor's first load shows today's
        /// movements for all carriers.
        /// </summary>
        DateTime? _selectedDate = DateTime.Today;

        #endregion Fields

        #region Properties

        private UserControl _carriersViewList;
        public UserControl CarriersViewList
        {
            get
            {
                if (_carriersViewList == null)
                {
                    // Built once on first read. The carriers list gets _updateSelectedCarrier, so
                    // its selection flows into SelectedCarrierItem. The cast relies on the
                    // template keeping CarriersViewListViewModel as the DataContext.
                    _carriersViewList = ContentPresenterTemplate.BuildContentPresenterTemplate(new CarriersViewList(_updateSelectedCarrier));
                    (_carriersViewList.DataContext as CarriersViewListViewModel).CustomTitleNameResourceKey = App.Resources.GetByKey("Views.MainWindow.Menu.Items.Carriers.Text");
                }
                return _carriersViewList;
            }
        }
        /// <summary>
        /// Returns null until CarriersViewList has been read, because this getter doesn't trigger
        /// the lazy creation.
        /// </summary>
        public CarriersViewListViewModel CarriersViewListViewModel => _carriersViewList?.DataContext as CarriersViewListViewModel;

        private ObservableCollection<CarrierMovementItem> _carrierMovements;
        public ObservableCollection<CarrierMovementItem> CarrierMovements
        {
            get
            {
                if (_carrierMovements == null)
                    _carrierMovements = new ObservableCollection<CarrierMovementItem>();
                return _carrierMovements;
            }
        }

        private ObservableCollection<OutboundProductTransactionRowItem> _outboundProductTransactionRowItems;
        public ObservableCollection<OutboundProductTransactionRowItem> OutboundProductTransactionRowItems
        {
            get
            {
                if (_outboundProductTransactionRowItems == null)
                    _outboundProductTransactionRowItems = new ObservableCollection<OutboundProductTransactionRowItem>();
                return _outboundProductTransactionRowItems;
            }
        }

        private CarrierItem _selectedCarrierItem;
        public CarrierItem SelectedCarrierItem
        {
            get
            {
                return _selectedCarrierItem;
            }
            set
            {
                // Both loads below start without being awaited; each one handles its own
                // cancellation and loading flag.
                _selectedCarrierItem = value;
                NotifyPropertyChanged("SelectedCarrierItem");

                LoadCarrierMovements();
                CheckForLastTrip();
            }
        }

        public DateTime? SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                _selectedDate = value;
                NotifyPropertyChanged("SelectedDate");

                // Only the movements depend on the date; the last trip depends on the carrier
                // alone.
                LoadCarrierMovements();
            }
        }

        private bool _isLoadingCarrierMovements;
        public bool IsLoadingCarrierMovements
        {
            get
            {
                return _isLoadingCarrierMovements;
            }

            set
            {
                this._isLoadingCarrierMovements = value;
                NotifyPropertyChanged("IsLoadingCarrierMovements");
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Recreated on demand after LoadCarrierMovements cancels, disposes and nulls the
                // previous source, so each load gets an uncancelled token.
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }

            set
            {
                _cancellationTokenSource = value;
            }
        }
        /// <summary>
        /// Token of the movement load in flight. CancellationToken.None means no load is running,
        /// and that is how LoadCarrierMovements decides whether there is anything to cancel.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoadingLastTrip;
        public bool IsLoadingLastTrip
        {
            get
            {
                return _isLoadingLastTrip;
            }

            set
            {
                this._isLoadingLastTrip = value;
                NotifyPropertyChanged("IsLoadingLastTrip");
            }
        }

        private CancellationTokenSource _tripCancellationTokenSource;
        public CancellationTokenSource TripCancellationTokenSource
        {
            get
            {
                if (_tripCancellationTokenSource == null)
                    _tripCancellationTokenSource = new CancellationTokenSource();

                return _tripCancellationTokenSource;
            }

            set
            {
                _tripCancellationTokenSource = value;
            }
        }
        /// <summary>
        /// Same role as _currentCancellationToken, but for CheckForLastTrip.
        /// </summary>
        private CancellationToken _currentTripCancellationToken = CancellationToken.None;

        #endregion Properties

        #region DelegateCommands

        private DelegateCommand _changeSelectedDateCommand;
        public DelegateCommand ChangeSelectedDateCommand
        {
            get
            {
                if (_changeSelectedDateCommand == null)
                    _changeSelectedDateCommand = new DelegateCommand(param => ChangeSelectedDate((string)param), param => CanChangeSelectedDate());
                return _changeSelectedDateCommand;
            }
        }

        private DelegateCommand _addCarrierMovementCommand;
        public DelegateCommand AddCarrierMovementCommand
        {
            get
            {
                if (_addCarrierMovementCommand == null)
                    _addCarrierMovementCommand = new DelegateCommand(param => AddCarrierMovement(), param => CanAddCarrierMovement());
                return _addCarrierMovementCommand;
            }
        }

        private DelegateCommand _editCarrierMovementCommand;
        public DelegateCommand EditCarrierMovementCommand
        {
            get
            {
                if (_editCarrierMovementCommand == null)
                    _editCarrierMovementCommand = new DelegateCommand(param => EditCarrierMovement((CarrierMovementItem)param), param => CanEditCarrierMovementCommand((CarrierMovementItem)param));
                return _editCarrierMovementCommand;
            }
        }
        #endregion DelegateCommands

        #region Constructor

        public CarrierMovementsViewModel() : base(true)
        {
            LoadCarrierMovements();
        }

        #endregion Cosntructor

        #region Methods

        public bool CanChangeSelectedDate()
        {
            return SelectedDate != null;
        }

        public void ChangeSelectedDate(string param)
        {
            // For example, a parameter of "-1" moves the date one day back, and the SelectedDate
            // setter then reloads the movements. int.Parse throws on a non-numeric string.
            int operand = int.Parse(param);

            SelectedDate = SelectedDate.Value.AddDays(operand);

            ChangeSelectedDateCommand.RaiseCanExecuteChanged();
        }

        public bool CanAddCarrierMovement()
        {
            return SelectedCarrierItem != null;
        }

        public void AddCarrierMovement()
        {
            // The new movement is prefilled with the selected carrier's Id and the current time.
            // The add control also receives LoadCarrierMovements as a callback.
            AddWindow addWindow = new AddWindow(new CarrierMovementAdd(new CarrierMovementModel(new CarrierMovement
            {
                CarrierId = SelectedCarrierItem.Id,
                DateTime = DateTime.Now
            }), LoadCarrierMovements), false)
            {
                // A fixed size for this small form, set before the window is opened.
                Height = 500,
                Width = 300
            };

            WindowsManager.OpenWindow(addWindow, "CarrierMovement.CarrierMovementAdd.Title.Label");
        }

        public bool CanEditCarrierMovementCommand(CarrierMovementItem item)
        {
            return item != null;
        }

        public void EditCarrierMovement(CarrierMovementItem item)
        {
            // The edit control gets only the movement Id plus the reload callback.
            WindowsManager.OpenWindow(new EditWindow(new CarrierMovementEdit(item.Id, LoadCarrierMovements), false), "CarrierMovement.CarrierMovementEdit.Title.Label");
        }

        public async Task CheckForLastTrip()
        {
            // A non-None token means an earlier call is still running. Its source is cancelled,
            // disposed and cleared, so the getter below creates a new one.
            if (_currentTripCancellationToken != CancellationToken.None)
            {
                TripCancellationTokenSource.Cancel();
                TripCancellationTokenSource.Dispose();
                _tripCancellationTokenSource = null;
            }

            _currentTripCancellationToken = TripCancellationTokenSource.Token;
            // This local copy lets the call later tell whether it was superseded, even after the
            // field has been replaced by a newer call.
            CancellationToken token = _currentTripCancellationToken;

            // Old rows are cleared at once, so the grid stays empty while loading.
            OutboundProductTransactionRowItems.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoadingLastTrip = true);

            try
            {
                // Debounces quick successive selections. If a newer call cancels this token during
                // the delay, the delay throws before any query runs.
                await Task.Delay(200, token).ConfigureAwait(true);

                // With no carrier selected, the throw goes to the catch, which only clears the
                // loading flag.
                if (SelectedCarrierItem == null)
                    throw new Exception("No Carrier Selected");

                OutboundProductTransactionItem outboundProductTransactionItem;
                using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                {
                    // The carrier's most recent transaction by TransportDateTime identifies the
                    // trip whose rows are shown.
                    outboundProductTransactionItem = await dbContext.OutboundProductTransactionsEditableList.Where(x => x.CarrierId == SelectedCarrierItem.Id).OrderByDescending(x => x.TransportDateTime).FirstOrDefaultAsync(token).ConfigureAwait(true);

                    if (outboundProductTransactionItem != null)
                    {
                        // Loads the rows of every transaction that shares that TripId, ordered by
                        // document number and then row number, with the parent transaction
                        // included.
                        var outboundProductTransactionRowItems = await dbContext.OutboundProductTransactionRowsEditableList.Where(x => x.OutboundProductTransactionItem.TripId == outboundProductTransactionItem.TripId).Include(x => x.OutboundProductTransactionItem).OrderBy(x => x.OutboundProductTransactionItem.DocumentNumber).ThenBy(x => x.RowNumber).ToListAsync(token).ConfigureAwait(true);

                        // Checked again after the query, so a call that was superseded meanwhile
                        // adds no rows.
                        token.ThrowIfCancellationRequested();
                        foreach (var item in outboundProductTransactionRowItems)
                            OutboundProductTransactionRowItems.Add(item);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception, including cancellation and the no-carrier case, is absorbed here
                // after the loading flag is cleared.
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoadingLastTrip = false);
            }

            // A superseded call stops here, so it leaves the newer load's token in place.
            if (token.IsCancellationRequested)
                return;

            // Only a call that wasn't superseded gets here; it marks that no trip load is running.
            _currentTripCancellationToken = CancellationToken.None;
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoadingLastTrip = false);
        }

        public async Task LoadCarrierMovements()
        {
            // Same cancel-and-replace pattern as CheckForLastTrip, applied to the movement token
            // source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            _currentCancellationToken = CancellationTokenSource.Token;
            CancellationToken token = _currentCancellationToken;

            CarrierMovements.Clear();
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoadingCarrierMovements = true);

            try
            {
                // A new date or carrier within 200 ms cancels this delay, so only the last change
                // queries the database.
                await Task.Delay(200, token).ConfigureAwait(true);

                using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                {
                    // With no carrier selected, this filter passes every carrier's movements;
                    // otherwise it matches the carrier's Id.
                    Expression<Func<CarrierMovementItem, bool>> filterExpression = SelectedCarrierItem == null ? (Expression<Func<CarrierMovementItem, bool>>)(x => true) : x => x.CarrierId == SelectedCarrierItem.Id;
                    // TruncateTime drops the time part on the database side, so any movement on
                    // the selected calendar day matches. A null date turns the date filter off.
                    Expression<Func<CarrierMovementItem, bool>> filterDateExpression = !SelectedDate.HasValue ? (Expression<Func<CarrierMovementItem, bool>>)(x => true) : x => DbFunctions.TruncateTime(x.CarrierMovementDate) == DbFunctions.TruncateTime(SelectedDate);
                    // A superseded load is cancelled during the delay or the query, and adds no
                    // rows.
                    var filteredCarrierMovements = await dbContext.CarrierMovementsEditableList.Where(filterExpression).Where(filterDateExpression).OrderByDescending(x => x.CarrierMovementDate).ToListAsync(token).ConfigureAwait(true);

                    token.ThrowIfCancellationRequested();
                    foreach (var item in filteredCarrierMovements)
                        CarrierMovements.Add(item);
                }
            }
            catch (Exception)
            {
                // Errors, cancellation included, are absorbed here after the loading flag is
                // cleared.
                Dispatcher.CurrentDispatcher.Invoke(() => IsLoadingCarrierMovements = false);
            }

            if (token.IsCancellationRequested)
                return;

            // Reached only by the newest load, which marks that no movement load is running.
            _currentCancellationToken = CancellationToken.None;
            Dispatcher.CurrentDispatcher.Invoke(() => IsLoadingCarrierMovements = false);
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-evaluates CanExecute for the date and add commands on each validation tick,
            // because their conditions depend on SelectedDate and SelectedCarrierItem.
            ChangeSelectedDateCommand.RaiseCanExecuteChanged();
            AddCarrierMovementCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }


        /// <summary>
        /// Callback handed to the carriers list. It sends the selection through the
        /// SelectedCarrierItem setter, which starts both loads.
        /// </summary>
        public void _updateSelectedCarrier(CarrierItem item)
        {
            SelectedCarrierItem = item;
        }
        #endregion Methods
    }
}
