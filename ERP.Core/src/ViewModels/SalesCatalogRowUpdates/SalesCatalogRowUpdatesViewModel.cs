/*
 * Loads a customer's sales catalog row updates from the database within an optional date range,
 * groups them into update items, and exposes them with a product search list and a chart for
 * binding. Filter runs GetSalesCatalogRowUpdateItems. That method cancels any load still marked as
 * running and clears the lists. It then sets IsLoading through the main window's dispatcher, runs
 * GetQueryResults on a worker task and adds the results one at a time, checking its token between
 * additions. When the load completes, it resets the running token, clears IsLoading and raises
 * notifications so bindings re-read the items, the product list and the chart. Dispose releases
 * the child view models.
 */
namespace ERP.Core.ViewModels.SalesCatalogRowUpdates
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Core.ViewModels.ProductsView;
    using ERP.Database;
    using ERP.Database.DynaSearchs;
    using ERP.Domain;
    using TomsToolbox.Essentials;

    public class SalesCatalogRowUpdatesViewModel : BaseViewModel
    {
        private DelegateCommand _filterCommand;
        private DelegateCommand _openAttachmentCommand;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        private ObservableCollection<SalesCatalogRowUpdateItem> _salesCatalogRowUpdateItems;
        private SalesCatalogRowUpdatesCartesianChartViewModel _salesCatalogRowUpdatesCartesianChartViewModel;
        /// <summary>
        /// The start date defaults to one year before today and the end date is open, so the first
        /// load covers roughly the past year.
        /// </summary>
        private DateTime? _startDate = DateTime.Today.AddYears(-1);
        private DateTime? _endDate;
        private int? _productId;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        private bool disposedValue;
        /// <summary>
        /// Holds the token of the load in progress; CancellationToken.None means no load is
        /// running, and that is the test GetSalesCatalogRowUpdateItems uses to decide whether to
        /// cancel.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public SalesCatalogRowUpdatesViewModel(int customerId) : base(true) => this.CustomerId = customerId;

        /// <summary>
        /// The task returned by Filter is dropped, so the command returns as soon as the load
        /// starts.
        /// </summary>
        public DelegateCommand FilterCommand => this._filterCommand ??= new DelegateCommand(
            param =>
            {
                this.Filter();
            });

        /// <summary>
        /// The command parameter is cast to SalesCatalogRowUpdateItem for both the action and the
        /// can-execute check.
        /// </summary>
        public DelegateCommand OpenAttachmentCommand => this._openAttachmentCommand ??= new DelegateCommand(
            param =>
            {
                this._openAttachment((SalesCatalogRowUpdateItem)param);
            },
            param =>
            {
                return this._canOpenAttachment((SalesCatalogRowUpdateItem)param);
            });

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (this._productsDynaSearchListViewModel == null)
                {
                    this._productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(this.Window);
                    this._productsDynaSearchListViewModel.CanAddPermission = false;
                    // Because products is a deferred query over the item collection, it is
                    // enumerated when the search evaluates the condition, so it reflects the items
                    // present then rather than when this list was created once.
                    var products = this.SalesCatalogRowUpdateItems.SelectMany(x => x.SalesCatalogRowUpdateRowItems).Select(x => x.SalesCatalogRow.ProductId).Distinct();
                    this._productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => products.Contains(x.Id));
                }

                return this._productsDynaSearchListViewModel;
            }
        }

        /// <summary>
        /// Loads clear and refill this same instance rather than using the setter, so bindings see
        /// collection changes.
        /// </summary>
        public ObservableCollection<SalesCatalogRowUpdateItem> SalesCatalogRowUpdateItems
        {
            get
            {
                if (this._salesCatalogRowUpdateItems == null)
                {
                    this._salesCatalogRowUpdateItems = new ObservableCollection<SalesCatalogRowUpdateItem>();
                }

                return this._salesCatalogRowUpdateItems;
            }

            set
            {
                this._salesCatalogRowUpdateItems = value;
                this.NotifyPropertyChanged(nameof(this.SalesCatalogRowUpdateItems));
            }
        }

        public SalesCatalogRowUpdatesCartesianChartViewModel SalesCatalogRowUpdatesCartesianChartViewModel
        {
            get
            {
                // No chart exists while the list is empty; the first read after items arrive
                // builds it with the current ProductId.
                if (this._salesCatalogRowUpdatesCartesianChartViewModel == null &&
                    this.SalesCatalogRowUpdateItems.Any())
                {
                    this._salesCatalogRowUpdatesCartesianChartViewModel = new SalesCatalogRowUpdatesCartesianChartViewModel(this.SalesCatalogRowUpdateItems, this.ProductId);
                }

                return this._salesCatalogRowUpdatesCartesianChartViewModel;
            }

            set
            {
                this._salesCatalogRowUpdatesCartesianChartViewModel = value;
                this.NotifyPropertyChanged(nameof(this.SalesCatalogRowUpdatesCartesianChartViewModel));
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return this._startDate;
            }

            set
            {
                // A start date later than the end date is stored as null; for example, with
                // EndDate on 1 March, setting 5 March leaves StartDate empty.
                this._startDate = value <= this.EndDate || this.EndDate == null ? value : null;
                this.NotifyPropertyChanged(nameof(this.StartDate));
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return this._endDate;
            }

            set
            {
                // Mirrors StartDate: an end date earlier than the start date is stored as null.
                this._endDate = value >= this.StartDate || this.StartDate == null ? value : null;
                this.NotifyPropertyChanged(nameof(this.EndDate));
            }
        }

        public int? ProductId
        {
            get
            {
                return this._productId;
            }

            set
            {
                this._productId = value;
                // Reading the chart property here may itself create the chart when items exist,
                // and it picks up the id that was just set.
                if (this._productId.HasValue &&
                    this.SalesCatalogRowUpdatesCartesianChartViewModel != null)
                {
                    this.SalesCatalogRowUpdatesCartesianChartViewModel.ProductId = this.ProductId;
                    this.SalesCatalogRowUpdatesCartesianChartViewModel.PopulateData();
                }
                else
                {
                    // Clearing a product, or having no chart, drops the chart; the next read
                    // rebuilds it from the current items and ProductId.
                    this.SalesCatalogRowUpdatesCartesianChartViewModel = null;
                }

                this.NotifyPropertyChanged(nameof(this.ProductId));
            }
        }

        public int CustomerId { get; set; }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // A new source is created on demand after a previous load's source has been
                // cancelled, disposed and dropped.
                if (this._cancellationTokenSource == null)
                {
                    this._cancellationTokenSource = new CancellationTokenSource();
                }

                return this._cancellationTokenSource;
            }

            set
            {
                this._cancellationTokenSource = value;
            }
        }

        public bool IsLoading
        {
            get
            {
                return this._isLoading;
            }

            set
            {
                this._isLoading = value;
                this.NotifyPropertyChanged(nameof(this.IsLoading));
            }
        }

        public async Task GetSalesCatalogRowUpdateItems()
        {
            // A token other than None means an earlier load has not finished; cancelling its
            // source makes that load stop at its next check, and dropping the source lets the
            // getter create a fresh one for this load.
            if (this._currentCancellationToken != CancellationToken.None)
            {
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }

            this.SalesCatalogRowUpdateItems.Clear();
            // The chart's own item list is cleared too, so it shows nothing stale while loading.
            if (this.SalesCatalogRowUpdatesCartesianChartViewModel != null)
            {
                this.SalesCatalogRowUpdatesCartesianChartViewModel.SalesCatalogRowUpdateItems.Clear();
            }

            // The loading flag is set on the main window's dispatcher and is skipped entirely when
            // there is no main window.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(
                    () =>
                    {
                        this.IsLoading = true;
                    });
            }

            await Task.Delay(200);
            // The token is taken after the pause, from the source the getter creates if the
            // previous one was dropped.
            this._currentCancellationToken = this.CancellationTokenSource.Token;
            CancellationToken cancellationToken = this._currentCancellationToken;

            try
            {
                // If the token is already cancelled before the worker task starts, awaiting it
                // throws TaskCanceledException, which the catch below handles by clearing
                // IsLoading.
                List<SalesCatalogRowUpdateItem> salesCatalogRowUpdateItems = await this._loadSalesCatalogRowUpdateItems(cancellationToken);
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                foreach (var salesCatalogRowUpdateItem in salesCatalogRowUpdateItems)
                {
                    // Yielding between additions keeps the UI responsive and lets a newer load's
                    // cancellation stop this loop part way through.
                    await Task.Delay(1);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    this.SalesCatalogRowUpdateItems.Add(salesCatalogRowUpdateItem);
                }

                // Marks no load as running, so the next call does not cancel anything.
                this._currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(
                        () =>
                        {
                            this.IsLoading = false;

                            this.NotifyPropertyChanged(nameof(this.SalesCatalogRowUpdateItems));
                            this.NotifyPropertyChanged(nameof(this.ProductsDynaSearchListViewModel));
                            // Raising this makes the chart getter build a chart from the loaded
                            // items if none exists; PopulateData then fills it, and the
                            // can-execute check for attachments is re-run.
                            this.NotifyPropertyChanged(nameof(this.SalesCatalogRowUpdatesCartesianChartViewModel));
                            if (this.SalesCatalogRowUpdatesCartesianChartViewModel != null)
                            {
                                this.SalesCatalogRowUpdatesCartesianChartViewModel.PopulateData();
                            }

                            this.OpenAttachmentCommand.RaiseCanExecuteChanged();
                        });
                }
            }
            catch (Exception ex)
            {
                // Any failure only clears the loading flag; items added before the failure stay in
                // the list.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(
                        () =>
                        {
                            this.IsLoading = false;
                        });
                }
            }
        }

        /// <summary>
        /// The token only decides whether the worker task starts; GetQueryResults itself does not
        /// observe it.
        /// </summary>
        private async Task<List<SalesCatalogRowUpdateItem>> _loadSalesCatalogRowUpdateItems(CancellationToken _currentCancellationToken)
        {
            var query = await Task.Run(() => this.GetQueryResults(), _currentCancellationToken);
            return query;
        }

        /// <summary>
        /// Opens a context on the currently selected connection string and disposes it once the
        /// results are fully materialized.
        /// </summary>
        public List<SalesCatalogRowUpdateItem> GetQueryResults()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Keeps updates that are not deleted and whose final row belongs to CustomerId,
                // with both date bounds inclusive when set. The rows are materialized and then
                // grouped in memory by percentage, date and user. For example, three records at 5%
                // with the same date and user become one item with three row items. That item
                // takes its Id and values from the first record, with null values becoming
                // defaults. Items are sorted newest first.
                var query = dbContext.SalesCatalogRowUpdates.Where(x => !x.IsDeleted && x.FinalSalesCatalogRow.CustomerId == this.CustomerId)
                    .Where(x => (this.StartDate.HasValue ? x.Date >= this.StartDate.Value : true) && (this.EndDate.HasValue ? x.Date <= this.EndDate.Value : true))
                    .Select(x => new
                    {
                        x.Id,
                        x.IncrementPercentage,
                        x.Date,
                        x.UserId,
                        OriginalSalesCatalogRowLots = x.OriginalSalesCatalogRow.SalesCatalogRowLots,
                        x.FinalSalesCatalogRow,
                        FinalSalesCatalogRowLots = x.FinalSalesCatalogRow.SalesCatalogRowLots,
                        Product = x.FinalSalesCatalogRow.Product,
                        Destination = x.FinalSalesCatalogRow.Destination,
                        x.Description1,
                        x.Description2,
                        x.Description3,
                    })
                    .ToList()
                    .GroupBy(x => new { x.IncrementPercentage, x.Date, x.UserId })
                    .Select(x => new SalesCatalogRowUpdateItem
                    {
                        Id = x.First().Id,
                        IncrementPercentage = x.First().IncrementPercentage.GetValueOrDefault(),
                        UserId = x.First().UserId.GetValueOrDefault(),
                        Date = x.First().Date.GetValueOrDefault(),
                        SalesCatalogRowUpdateRowItems = x.Select(y => new SalesCatalogRowUpdateRowItem
                        {
                            SalesCatalogRow = y.FinalSalesCatalogRow,
                            SalesCatalogRowLots = y.FinalSalesCatalogRowLots,
                            Description1 = y.Description1,
                            Description2 = y.Description2,
                            Description3 = y.Description3,
                            Product = y.Product,
                            Destination = y.Destination,
                        }).ToList(),
                    })
                    .OrderByDescending(x => x.Date)
                    .ToList();
                return query;
            }
        }

        public async Task Filter()
        {
            await this.GetSalesCatalogRowUpdateItems();
        }

        private bool _canOpenAttachment(SalesCatalogRowUpdateItem salesCatalogRowUpdateItem)
        {
            // The check passes for a null item, so the command stays enabled when no parameter is
            // bound; for a real item, it passes only if the item has an attachment.
            return salesCatalogRowUpdateItem == null || salesCatalogRowUpdateItem.Attachment != null;
        }

        private async Task _openAttachment(SalesCatalogRowUpdateItem salesCatalogRowUpdateItem)
        {
            if (salesCatalogRowUpdateItem == null)
            {
                return;
            }

            // Starts a process for the full path that AttachmentModel.GetFullPath builds from the
            // item's attachment.
            Process.Start(AttachmentModel.GetFullPath(salesCatalogRowUpdateItem.Attachment));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The base class is disposed first; the child view models are disposed and cleared
            // only once, and only when disposing is true.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    if (this._salesCatalogRowUpdatesCartesianChartViewModel != null)
                    {
                        this._salesCatalogRowUpdatesCartesianChartViewModel.Dispose();
                        this._salesCatalogRowUpdatesCartesianChartViewModel = null;
                    }

                    if (this._productsDynaSearchListViewModel != null)
                    {
                        this._productsDynaSearchListViewModel.Dispose();
                        this._productsDynaSearchListViewModel = null;
                    }

                    if (this._filterCommand != null)
                    {
                        // Clearing the field means a later read of FilterCommand builds a new
                        // command.
                        this._filterCommand = null;
                    }
                }

                this.disposedValue = true;
            }
        }
    }
}
