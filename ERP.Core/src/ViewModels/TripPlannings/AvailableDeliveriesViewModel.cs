/*
 * Loads delivery rows from the views database for trip planning and keeps them in
 * AvailableDeliveries. Each row is wrapped with the shared deposit list so the stocks on each
 * deposit are shown beside it. LoadAvailableDeliveries drives the load: it cancels a load still
 * pending, clears the list, calls _loadAvailableDeliveries with the current filters and adds the
 * results sorted by holder name. _loadAvailableDeliveries can also take a custom expression, which
 * then takes the place of the date, mode and text filters. Delivery modes and deposits are read
 * once, on first access, and kept; the commands stay disabled while IsLoading is true.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// The deliveries of open sales order rows to plan into trips: filtered by shipping dates,
    /// delivery modes, a free text and their availability (to plan, in a trip, shipped), with the
    /// stocks of each delivery on the deposits.
    /// </summary>
    public class AvailableDeliveriesViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The token of the load running; None when no load runs.
        /// </summary>
        public CancellationToken _currentCancellationToken = CancellationToken.None;

        #endregion

        #region Properties

        /// <summary>
        /// Stored from the constructor argument; it takes a predicate over wrapped deliveries.
        /// </summary>
        public Func<Func<DeliveryItemWrapper, bool>, Task> LookFor { get; set; }

        public bool IsDeliveriesCheck { get; set; }

        /// <summary>
        /// Defaults to Available, so the first load shows only deliveries still to plan.
        /// </summary>
        public AvailabilityType AvailabilityType { get; set; } = AvailabilityType.Available;

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily. After LoadAvailableDeliveries cancels and drops the current source, the
        /// next read creates a fresh one, so a new load gets a token that has not been cancelled.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource => _cancellationTokenSource ??= new CancellationTokenSource();

        /// <summary>
        /// Both dates default to today, so the first load covers a single shipping day.
        /// </summary>
        private DateTime? _startDate = DateTime.Today;
        public DateTime? StartDate
        {
            get => _startDate;
            set { _startDate = value; NotifyPropertyChanged(); }
        }

        private DateTime? _endDate = DateTime.Today;
        public DateTime? EndDate
        {
            get => _endDate;
            set { _endDate = value; NotifyPropertyChanged(); }
        }

        private string _mixedFilterString;
        /// <summary>
        /// Free text matched against the order, holder, destination and product of a delivery.
        /// </summary>
        public string MixedFilterString
        {
            get => _mixedFilterString;
            set { _mixedFilterString = value; NotifyPropertyChanged(); }
        }

        private int _selectedTimespan;
        public int SelectedTimespan
        {
            get => _selectedTimespan;
            set { _selectedTimespan = value; NotifyPropertyChanged(); }
        }

        private int _lastUpdatedDeliveryIdStock;
        /// <summary>
        /// The delivery whose stocks are being read.
        /// </summary>
        public int LastUpdatedDeliveryIdStock
        {
            get => _lastUpdatedDeliveryIdStock;
            set { _lastUpdatedDeliveryIdStock = value; NotifyPropertyChanged(); }
        }

        private ObservableCollection<ReportDeliveryModeItem> _deliveryModeItems;
        /// <summary>
        /// The delivery modes to show; all are shown when none is picked.
        /// </summary>
        public ObservableCollection<ReportDeliveryModeItem> DeliveryModeItems
        {
            get
            {
                // Filled once, on first access, by a DeliveryModeModel that is disposed straight
                // away. Only non-deleted modes are included, each wrapped with an empty callback.
                if (_deliveryModeItems == null)
                {
                    using (var model = new DeliveryModeModel())
                    {
                        _deliveryModeItems = new ObservableCollection<ReportDeliveryModeItem>(model.GetEntities(x => x.IsDeleted == false)
                                                                                                    .Select(x => new ReportDeliveryModeItem(x.Id, x.Description, x.IsExecutive, () => { }))
                                                                                                    .ToList());
                    }
                }
                return _deliveryModeItems;
            }
        }

        /// <summary>
        /// Read once: non-deleted deposits ordered by code, untracked. The same collection is given
        /// to every DeliveryItemWrapper and to the export.
        /// </summary>
        private ObservableCollection<Deposit> _availableDeposits;
        /// <summary>
        /// The deposits whose stocks are shown beside each delivery.
        /// </summary>
        public ObservableCollection<Deposit> AvailableDeposits => _availableDeposits ??= new ObservableCollection<Deposit>(DbContext.Deposits.Where(x => !x.IsDeleted).OrderBy(x => x.Code).AsNoTracking().ToList());

        private ObservableCollection<DeliveryItemWrapper> _availableDeliveries;
        /// <summary>
        /// Created empty on first access; only LoadAvailableDeliveries fills it.
        /// </summary>
        public ObservableCollection<DeliveryItemWrapper> AvailableDeliveries => _availableDeliveries ??= new ObservableCollection<DeliveryItemWrapper>();

        private DelegateCommand _loadAvailableDeliveriesCommand;
        /// <summary>
        /// Disabled while IsLoading is true, so the command cannot start a second load while one
        /// runs.
        /// </summary>
        public DelegateCommand LoadAvailableDeliveriesCommand => _loadAvailableDeliveriesCommand ??= new DelegateCommand(param => LoadAvailableDeliveries(), param => !IsLoading);

        private DelegateCommand _exportExcelCommand;
        /// <summary>
        /// Export needs a finished load with at least one delivery in the list.
        /// </summary>
        public DelegateCommand ExportExcelCommand => _exportExcelCommand ??= new DelegateCommand(param => ExportExcel(), param => !IsLoading && AvailableDeliveries.Any());

        private DelegateCommand _openDeliveriesCommand;
        /// <summary>
        /// Enabled only for a wrapper whose delivery has a sales order row id, which OpenDeliveries
        /// then reads with Value.
        /// </summary>
        public DelegateCommand OpenDeliveriesCommand => _openDeliveriesCommand ??= new DelegateCommand(param => OpenDeliveries(param as DeliveryItemWrapper), param => !IsLoading && (param as DeliveryItemWrapper)?.DeliveryItem.SalesOrderRowId != null);

        #endregion

        #region Constructor

        public AvailableDeliveriesViewModel(Func<Func<DeliveryItemWrapper, bool>, Task> lookFor) : base(true)
        {
            LookFor = lookFor;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Passing null makes the CancellationTokenSource property create a new source the next
        /// time it is read.
        /// </summary>
        public void SetCancellationTokenSource(CancellationTokenSource cancellationTokenSource)
        {
            _cancellationTokenSource = cancellationTokenSource;
        }

        /// <summary>
        /// Reads the deliveries again with the filters set, replacing the list; a load still
        /// running is cancelled first.
        /// </summary>
        public async void LoadAvailableDeliveries()
        {
            // A token other than None means an earlier load has not completed, since the token is
            // reset only after a successful load. Its source is cancelled, disposed and dropped;
            // the cancelled query then throws OperationCanceledException, which that run's catch
            // swallows.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                SetCancellationTokenSource(null);
            }

            // The flag is raised first and the export command re-evaluated, so export is off while
            // the list is empty and refilling.
            IsLoading = true;
            ExportExcelCommand.RaiseCanExecuteChanged();
            AvailableDeliveries.Clear();
            // The token is captured before the await, so this run keeps its own token even if a
            // later call replaces the source.
            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                var deliveryItems = await _loadAvailableDeliveries(_currentCancellationToken, null);
                // Sorted in memory by HolderName1, each delivery wrapped with the shared deposits.
                foreach (var deliveryItem in deliveryItems.OrderBy(x => x.HolderName1))
                    AvailableDeliveries.Add(new DeliveryItemWrapper(deliveryItem, AvailableDeposits));
                // Reset only after a successful load; a cancelled run leaves the token set.
                _currentCancellationToken = CancellationToken.None;
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Runs after success, cancellation or any other exception, so the loading flag is
                // always cleared and the commands are re-evaluated.
                IsLoading = false;
                ExportExcelCommand.RaiseCanExecuteChanged();
                OpenDeliveriesCommand.RaiseCanExecuteChanged();
                // Raised for the whole collection so bindings to it refresh once the load ends.
                NotifyPropertyChanged(nameof(AvailableDeliveries));
            }
        }

        /// <summary>
        /// The deliveries of open sales order rows in the availability chosen. With a custom
        /// expression only that expression narrows them further; else the shipping dates, the
        /// delivery modes picked and the free text do.
        /// </summary>
        public async Task<List<DeliveryItem>> _loadAvailableDeliveries(CancellationToken cancellationToken, Expression<Func<DeliveryItem, bool>> customExpression)
        {
            // A views context is created for each call and disposed after the query; the results
            // are untracked.
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                IQueryable<DeliveryItem> query = viewsDbContext.DeliveriesEditableList.AsNoTracking();

                // Available means no trip row, no outbound row and a sales order row that is not
                // closed. InTrip means a trip row but no outbound row yet. InOutbound means an
                // outbound row, whatever the trip. Any other value adds no condition.
                switch (AvailabilityType)
                {
                    case AvailabilityType.Available:
                        query = query.Where(x => x.TripRowId == null && x.ProductTransactionRowId == null && x.SalesOrderRowIsClosed != true);
                        break;
                    case AvailabilityType.InTrip:
                        query = query.Where(x => x.TripRowId != null && x.ProductTransactionRowId == null);
                        break;
                    case AvailabilityType.InOutbound:
                        query = query.Where(x => x.ProductTransactionRowId != null);
                        break;
                }

                // A custom expression replaces the date, mode and text filters entirely; only the
                // availability condition still applies.
                if (customExpression != null)
                {
                    query = query.Where(customExpression);
                }
                else
                {
                    if (StartDate.HasValue)
                    {
                        // Date drops the time of day, so the whole start day is included.
                        var startDate = StartDate.Value.Date;
                        query = query.Where(x => x.ShippingDate >= startDate);
                    }
                    if (EndDate.HasValue)
                    {
                        // The upper bound is midnight of the following day, used with a strict
                        // less-than. For example, an end date set at 15:00 still includes
                        // deliveries shipping late that evening.
                        var endDate = EndDate.Value.Date.AddDays(1);
                        query = query.Where(x => x.ShippingDate < endDate);
                    }

                    // Only the picked modes narrow the query; when none is picked, no mode
                    // condition is added and all modes show. Contains on the id list becomes an IN
                    // over those ids.
                    var deliveryModeIds = DeliveryModeItems.Where(x => x.IsSelected).Select(x => x.Id).ToList();
                    if (deliveryModeIds.Any())
                        query = query.Where(x => deliveryModeIds.Contains(x.DeliveryModeId));

                    // Blank or whitespace-only text adds no condition. Otherwise the trimmed text
                    // is matched as a substring of the order name, holder code, holder name or
                    // holder product reference.
                    if (!string.IsNullOrWhiteSpace(MixedFilterString))
                    {
                        var text = MixedFilterString.Trim();
                        query = query.Where(x => x.OrderFullName.Contains(text) || x.HolderCode.Contains(text) || x.HolderName1.Contains(text) || x.HolderProductReference.Contains(text));
                    }
                }

                // The token is passed to the query, so cancelling it aborts the read with an
                // OperationCanceledException.
                return await query.ToListAsync(cancellationToken);
            }
        }

        private void ExportExcel()
        {
            // Exports the wrappers currently listed, with the same deposit columns, through an
            // export window opened as a dialog of this window.
            var viewModel = new AvailableDeliveriesViewExportViewModel(AvailableDeliveries, AvailableDeposits);
            WindowsManager.OpenWindowDialog(new DynaExportWindow(viewModel), Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Opens the deliveries of the delivery's sales order row.
        /// </summary>
        private void OpenDeliveries(DeliveryItemWrapper deliveryItemWrapper)
        {
            // The command enables this only when SalesOrderRowId has a value, which the Value
            // access relies on.
            OrderRowsViewListViewModel.OpenDeliveries(deliveryItemWrapper.DeliveryItem.SalesOrderRowId.Value, DbContext, Window);
        }

        #endregion
    }
}
