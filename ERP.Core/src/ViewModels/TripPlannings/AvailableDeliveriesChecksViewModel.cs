/*
 * Runs an in-trip delivery check on top of a child AvailableDeliveriesViewModel and lets the user
 * show or hide each group's shipped rows. The child is created on first access, wired to the
 * LookFor callback, marked as a deliveries check, set to InTrip, and starts with no delivery mode
 * selected. GetShippedRowsCommand passes a group name to GetShippedRows. If the group already
 * shows rows that carry a transaction row id, those rows are removed. Otherwise
 * LoadMissingDeliveries inserts matching outbound rows at the group's position, using the child's
 * cancellation token, loading flag and collections as shared state.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.TripPlannings
{
    public class AvailableDeliveriesChecksViewModel : BaseViewModel
    {
        #region Fields

        private bool disposedValue;

        #endregion

        #region Commands

        private DelegateCommand _getShippedRowsCommand;
        public DelegateCommand GetShippedRowsCommand
        {
            get
            {
                if (_getShippedRowsCommand == null)
                {
                    // The parameter is cast to string, so a command parameter of any other type
                    // throws here.
                    _getShippedRowsCommand = new DelegateCommand(param => GetShippedRows((string)param));
                }

                return _getShippedRowsCommand;
            }
        }
        #endregion

        #region Child VM's
        private AvailableDeliveriesViewModel _availableDeliveriesViewModel;

        public AvailableDeliveriesViewModel AvailableDeliveriesViewModel
        {
            get
            {
                if (_availableDeliveriesViewModel == null)
                {
                    _availableDeliveriesViewModel = new AvailableDeliveriesViewModel(LookFor);
                    _availableDeliveriesViewModel.IsDeliveriesCheck = true;
                    _availableDeliveriesViewModel.AvailabilityType = AvailabilityType.InTrip;
                    // ToList takes a snapshot, and every delivery mode item is cleared so the
                    // check starts with no mode filter selected.
                    _availableDeliveriesViewModel.DeliveryModeItems.ToList().ForEach(x => x.IsSelected = false);
                }

                return _availableDeliveriesViewModel;
            }
        }
        #endregion

        #region Translation

        public string GroupStart => ERP.Core.Properties.Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_Order_Box;

        #endregion

        #region Properties

        public Func<Func<DeliveryItemWrapper, bool>, Task> LookFor { get; set; }

        #endregion

        #region Ctor

        public AvailableDeliveriesChecksViewModel(Func<Func<DeliveryItemWrapper, bool>, Task> lookFor, bool loadAvailableDeliveries) : base(true)
        {
            LookFor = lookFor;

            // Reading the property builds the child even when no initial load is requested.
            if (loadAvailableDeliveries)
            {
                AvailableDeliveriesViewModel.LoadAvailableDeliveries();
            }
        }

        #endregion

        #region Methods
        public async Task LoadMissingDeliveries(System.Linq.Expressions.Expression<Func<ERP.Database.Views.DeliveryItem, bool>> customExpression, int index)
        {
            // A token other than None means an earlier load has not finished, so its source is
            // cancelled, disposed and cleared before a new load begins.
            if (AvailableDeliveriesViewModel._currentCancellationToken != System.Threading.CancellationToken.None)
            {
                AvailableDeliveriesViewModel.CancellationTokenSource.Cancel();
                AvailableDeliveriesViewModel.CancellationTokenSource.Dispose();
                AvailableDeliveriesViewModel.SetCancellationTokenSource(null);
            }


            // Dispatcher.Invoke runs the UI updates synchronously on the main window's thread.
            // When there is no main window, the updates are skipped.
            if (System.Windows.Application.Current.MainWindow is not null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    AvailableDeliveriesViewModel.ExportExcelCommand.RaiseCanExecuteChanged();
                    AvailableDeliveriesViewModel.IsLoading = true;
                });
            }

            await Task.Delay(200);

            // The token is stored only after the earlier source has been cleared, so the new load
            // and any cancellation check use the new source.
            AvailableDeliveriesViewModel._currentCancellationToken = AvailableDeliveriesViewModel.CancellationTokenSource.Token;

            try
            {
                var deliveryItems = await AvailableDeliveriesViewModel._loadAvailableDeliveries(AvailableDeliveriesViewModel._currentCancellationToken, customExpression);


                var lines = new List<DeliveryItemWrapper>();

                // Rows are sorted by HolderName1 and inserted one after another from index. For
                // example, with index 5 and three rows, they land at 5, 6 and 7, and the row that
                // was at 5 moves to 8.
                foreach (var line in deliveryItems.OrderBy(x => x.HolderName1).ToList())
                {
                    // While the list has fewer than 100 rows, each insert yields for 1 ms. Larger
                    // lists skip this pause.
                    if (AvailableDeliveriesViewModel.AvailableDeliveries.Count < 100)
                    {
                        await Task.Delay(1);
                    }

                    var newItem = new DeliveryItemWrapper(line, AvailableDeliveriesViewModel.AvailableDeposits);
                    lines.Add(newItem);
                    AvailableDeliveriesViewModel.AvailableDeliveries.Insert(index++, newItem);
                }

                // Resetting to None marks that no load is running, so the next call will not
                // cancel anything.
                AvailableDeliveriesViewModel._currentCancellationToken = System.Threading.CancellationToken.None;

                if (System.Windows.Application.Current.MainWindow is not null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        AvailableDeliveriesViewModel.IsLoading = false;
                        AvailableDeliveriesViewModel.ExportExcelCommand.RaiseCanExecuteChanged();
                        AvailableDeliveriesViewModel.OpenDeliveriesCommand.RaiseCanExecuteChanged();
                        AvailableDeliveriesViewModel.NotifyPropertyChanged(nameof(AvailableDeliveriesViewModel.AvailableDeliveries));
                    });
                }

                // Stocks are loaded after loading is reported finished, so the inserted rows
                // appear before their stock figures arrive.
                foreach (var line in lines)
                {
                    AvailableDeliveriesViewModel.LastUpdatedDeliveryIdStock = line.DeliveryItem.Id;

                    await line.LoadStocks(AvailableDeliveriesViewModel.AvailableDeposits, () => { });
                    await line.LoadProductionOrderRowsStocks();
                }
            }
            catch (Exception)
            {
                if (System.Windows.Application.Current.MainWindow is not null)
                {
                    System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        AvailableDeliveriesViewModel.ExportExcelCommand.RaiseCanExecuteChanged();
                        AvailableDeliveriesViewModel.OpenDeliveriesCommand.RaiseCanExecuteChanged();
                        AvailableDeliveriesViewModel.IsLoading = false;
                    });
                }
            }
        }
        #endregion

        #region Methods
        private async Task GetShippedRows(string param)
        {
            // A group is identified by matching FullName exactly against the command parameter.
            var lines = AvailableDeliveriesViewModel.AvailableDeliveries.Where(x => x.FullName == param).ToList();

            if (lines.Any(x => x.DeliveryItem.ProductTransactionRowId.HasValue))
            {
                // This loop walks the separate lines list, so removing items from
                // AvailableDeliveries does not disturb the enumeration.
                foreach (var line in lines.Where(x => x.DeliveryItem.ProductTransactionRowId.HasValue))
                {
                    await Task.Delay(1);
                    AvailableDeliveriesViewModel.AvailableDeliveries.Remove(line);
                }
            }
            else
            {
                // First throws if no row has this FullName.
                var firstLine = lines.First();
                var index = AvailableDeliveriesViewModel.AvailableDeliveries.IndexOf(firstLine);
                AvailableDeliveriesViewModel.AvailabilityType = AvailabilityType.InOutbound;
                // The query matches rows with the same destination and holder that have both a
                // transaction row and an open sales order row. InOutbound applies only during this
                // load and is set back to InTrip afterwards.
                await LoadMissingDeliveries(x => x.DestinationCode == firstLine.DeliveryItem.DestinationCode
                && x.HolderName1 == firstLine.DeliveryItem.HolderName1
                && x.ProductTransactionRowId != null
                && x.SalesOrderRowId != null
                && !x.SalesOrderRowIsClosed.Value, index);
                AvailableDeliveriesViewModel.AvailabilityType = AvailabilityType.InTrip;
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The base class is disposed first. The child is disposed at most once, and only for an
        /// explicit dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    AvailableDeliveriesViewModel.Dispose();
                    _availableDeliveriesViewModel = null;
                }

                disposedValue = true;
            }
        }
        #endregion


    }
}
