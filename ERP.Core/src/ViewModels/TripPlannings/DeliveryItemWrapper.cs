/*
 * Wraps one trip-planning delivery row and keeps per-deposit stock figures keyed by deposit code,
 * plus an "All" entry, all loaded asynchronously from the database. The constructor seeds every
 * figure dictionary with zero for each given deposit and for "All". LoadStocks then fills piece
 * stock, pallet counts, m2, m3, truck share, the overall stock and the notes, and raises change
 * notifications through the main window dispatcher. LoadProductionOrderRowsStocks separately
 * fetches production order row stock, from which the produced, ordered and shipped quantities are
 * derived. Selecting the item adds or removes its marker on an optional map view model, and
 * changing the delivery mode is written straight to the database.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DeliveryItem = ERP.Database.Views.DeliveryItem;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels.TripPlannings
{
    public class DeliveryItemWrapper : Database.Views.BaseViewItem
    {
        #region Fields
        //deposit code is the key, stock is the value
        private Domain.Components.ObservableDictionary<string, decimal> _stocks;
        /// <summary>
        /// Pallet counts per deposit code, with a running total under "All".
        /// </summary>
        private Dictionary<string, int> _udcStocks;
        /// <summary>
        /// Cubic metres per deposit code. Depending on ShouldUsePalletStocks, these come from piece
        /// stock or from pallet counts.
        /// </summary>
        private Dictionary<string, decimal> _m3Stocks;
        private Dictionary<string, decimal> _m2Stocks;
        /// <summary>
        /// Per-deposit truck share. Each deposit that reports gets the item's default percentage,
        /// whatever its stock.
        /// </summary>
        private Dictionary<string, decimal> _totalTruckPercentage;
        /// <summary>
        /// Fallback for OrderedQuantity. It is filled from the sales order row only when the
        /// production order row stock query returns no row.
        /// </summary>
        private decimal _orderedQuantity;
        private GetProductionOrderRowStock_Result _productionOrderRowStock;
        private ObservableCollection<string> _notes;
        private CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenSource _productionCancellationTokenSource;
        /// <summary>
        /// None means no stock load is running. While LoadStocks runs, this holds the token of its
        /// current source.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        private CancellationToken _currentProductionCancellationToken = CancellationToken.None;
        private bool _isLoading;
        /// <summary>
        /// Cache for MaxLoadDate, filled on its first read when the row has a max load date.
        /// </summary>
        public DateTime? _maxLoadDate;
        #endregion

        public bool IsSelected
        {
            get
            {
                return DeliveryItem.IsSelected;
            }
            set
            {
                // The flag lives on the wrapped row, so replacing DeliveryItem changes what
                // IsSelected reports.
                DeliveryItem.IsSelected = value;
                // The marker update is asynchronous and is not awaited here, so the setter can
                // return before the marker is added.
                _manageMap();
                NotifyPropertyChanged();
            }
        }

        public int DeliveryModeId
        {
            get
            {
                return DeliveryItem.DeliveryModeId;
            }
            set
            {
                // The row is changed first and then the Deliveries record with the same Id is
                // saved at once. If no record matches, First throws after the in-memory value has
                // already changed, and no notification is raised.
                DeliveryItem.DeliveryModeId = value;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var delivery = dbContext.Deliveries.Where(x => x.Id == DeliveryItem.Id).First();
                    delivery.DeliveryModeId = value;
                    dbContext.SaveChanges();
                }

                NotifyPropertyChanged();
            }
        }

        public DeliveryItem DeliveryItem { get; set; }
        public string FullName
        {
            get
            {
                // Joins holder name, destination code, city, address and carriage type code, for
                // example "Holder: D1 - City Street - CT".
                return DeliveryItem.HolderName1 + ": " + DeliveryItem.DestinationCode + " - "
                    + DeliveryItem.DestinationCity + " " + DeliveryItem.DestinationAddress
                    + " - " + DeliveryItem.CarriageTypeCode;
            }
        }

        public string OrderString
        {
            get
            {
                return "Order: " + DeliveryItem.OrderFullName;
            }
        }

        /// <summary>
        /// Created on first use. The constructor relies on this to add the deposit keys.
        /// </summary>
        public Domain.Components.ObservableDictionary<string, decimal> Stocks => this._stocks ?? (this._stocks = new Domain.Components.ObservableDictionary<string, decimal>());

        public Dictionary<string, int> UdcStocks => this._udcStocks ?? (this._udcStocks = new Dictionary<string, int>());

        public Dictionary<string, decimal> M3Stocks => this._m3Stocks ?? (this._m3Stocks = new Dictionary<string, decimal>());

        public Dictionary<string, decimal> M2Stocks => this._m2Stocks ?? (this._m2Stocks = new Dictionary<string, decimal>());

        public Dictionary<string, decimal> TotalTruckPercentage => this._totalTruckPercentage ?? (this._totalTruckPercentage = new Dictionary<string, decimal>());

        /// <summary>
        /// Returned as an expression tree, so an Entity Framework query can translate it to SQL:
        /// trip departure deposits that are not deleted.
        /// </summary>
        public static Expression<Func<Deposit, bool>> DepositExpression
        {
            get
            {
                Expression<Func<Deposit, bool>> func = (x) => x.IsTripDeparture && !x.IsDeleted;
                return func;
            }
        }

        public decimal ProducedQuantity
        {
            get
            {
                // Stays zero until LoadProductionOrderRowsStocks has stored a row.
                if (ProductionOrderRowStock != null)
                {
                    // With no internal production, the first positive value among Arrived,
                    // ArrivedFromSubcontractor and ThirdPartyLoaded is used. For example, Arrived
                    // 0 and ArrivedFromSubcontractor 20 gives 20. If none of them is positive,
                    // control falls through to the formulas below.
                    if (ProductionOrderRowStock.ProducedInternally.IsNullOrZero())
                    {
                        if (!ProductionOrderRowStock.Arrived.IsNullOrZero() && ProductionOrderRowStock.Arrived > 0)
                        {
                            return ProductionOrderRowStock.Arrived ?? 0;
                        }
                        if (!ProductionOrderRowStock.ArrivedFromSubcontractor.IsNullOrZero() && ProductionOrderRowStock.ArrivedFromSubcontractor > 0)
                        {
                            return ProductionOrderRowStock.ArrivedFromSubcontractor ?? 0;
                        }
                        if (!ProductionOrderRowStock.ThirdPartyLoaded.IsNullOrZero() && ProductionOrderRowStock.ThirdPartyLoaded > 0)
                        {
                            return ProductionOrderRowStock.ThirdPartyLoaded ?? 0;
                        }
                    }
                    // Subcontracted flow: produced minus shipped out, plus arrived back, minus
                    // consumed. For example, 100 - 40 + 35 - 5 = 90.
                    if (!ProductionOrderRowStock.ArrivedFromSubcontractor.IsNullOrZero() && ProductionOrderRowStock.ArrivedFromSubcontractor > 0)
                    {
                        return (ProductionOrderRowStock.ProducedInternally ?? 0) - (ProductionOrderRowStock.ShippedToSubcontractor ?? 0) + (ProductionOrderRowStock.ArrivedFromSubcontractor ?? 0) - (ProductionOrderRowStock.Consumed ?? 0);
                    }
                    else
                    {
                        // With nothing back from a subcontractor, the result is produced minus
                        // consumed. When every field is null or zero, this gives minus Consumed,
                        // or 0.
                        return (ProductionOrderRowStock.ProducedInternally ?? 0) - (ProductionOrderRowStock.Consumed ?? 0);
                    }

                }
                return decimal.Zero;
            }
        }

        public decimal OrderedQuantity
        {
            get
            {
                // Before a production row is loaded, or when none exists, the sales order row
                // quantity read in _getProductionOrderRowStock is used. Until then, that value is
                // 0.
                if (ProductionOrderRowStock == null)
                    return _orderedQuantity;
                return ProductionOrderRowStock?.Ordered ?? 0;
            }
        }

        public bool HasStocksOnMultipleDeposits
        {
            get
            {
                // Counts deposits with positive stock, leaving out the "All" total. Two or more
                // such deposits give true.
                return Stocks.Where(x => x.Key != "All" && x.Value > decimal.Zero).Count() > 1;
            }
        }

        public decimal ShippedQuantity
        {
            get
            {
                // Reads 0 until production order row stock has been loaded.
                return ProductionOrderRowStock?.ShippedToCustomer ?? 0;
            }
        }

        public GetProductionOrderRowStock_Result ProductionOrderRowStock
        {
            get
            {
                return _productionOrderRowStock;
            }
            set
            {
                _productionOrderRowStock = value;

                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Called again on every selection change, so each call has to return the map view model
        /// currently in use.
        /// </summary>
        public Func<GoogleMapsViewModel> GetMapViewModel { get; set; }

        public ObservableCollection<string> Notes => this._notes ?? (this._notes = new ObservableCollection<string>());
        public string FirstNote
        {
            get
            {
                return Notes.FirstOrDefault();
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            // Created on demand. The load methods null the field after cancelling, so the next
            // read yields a fresh source.
            get => this._cancellationTokenSource ?? (this._cancellationTokenSource = new CancellationTokenSource());
            set => this._cancellationTokenSource = value;
        }
        public CancellationTokenSource ProductionCancellationTokenSource
        {
            get => this._productionCancellationTokenSource ?? (this._productionCancellationTokenSource = new CancellationTokenSource());
            set => this._productionCancellationTokenSource = value;
        }

        /// <summary>
        /// Set to true after either load succeeds. It raises no change notification of its own.
        /// </summary>
        public bool HasLoadedStock { get; set; }
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }
        public DateTime? MaxLoadDate
        {
            get
            {
                // The calendar lookup runs only once, on the first read after the row has a max
                // load date. Later reads return the cached value without database access.
                if (DeliveryItem != null)
                {
                    if (DeliveryItem.MaxLoadDate.HasValue && !_maxLoadDate.HasValue)
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            _maxLoadDate = _getValidLoadDate(DeliveryItem.MaxLoadDate.Value, dbContext);
                        }
                    }
                }
                return _maxLoadDate;
            }
        }
        #region Ctors and Methods

        /// <summary>
        /// The same deposit list is expected later by LoadStocks. A duplicate deposit code, or one
        /// equal to "All", makes adding the repeated key to the dictionaries throw.
        /// </summary>
        public DeliveryItemWrapper(DeliveryItem deliveryItem, ObservableCollection<Deposit> availableDeposits, Func<GoogleMapsViewModel> getMapViewModel = null)
        {
            GetMapViewModel = getMapViewModel;
            DeliveryItem = deliveryItem;
            foreach (var d in availableDeposits)
            {
                Stocks.Add(d.Code, decimal.Zero);
                UdcStocks.Add(d.Code, 0);
                M3Stocks.Add(d.Code, decimal.Zero);
                M2Stocks.Add(d.Code, decimal.Zero);
                TotalTruckPercentage.Add(d.Code, decimal.Zero);
            }
            // "All" is added last and holds totals, so code that loops over deposits has to skip
            // it, as HasStocksOnMultipleDeposits does.
            Stocks.Add("All", decimal.Zero);
            UdcStocks.Add("All", 0);
            M3Stocks.Add("All", decimal.Zero);
            M2Stocks.Add("All", decimal.Zero);
            TotalTruckPercentage.Add("All", decimal.Zero);
        }

        public async Task LoadStocks(ObservableCollection<Deposit> availableDeposits, Action onLoad)
        {
            // A token that is still set means an earlier load has not reached its end. The catch
            // block below also leaves the token set after a failed load. The old source is
            // cancelled, disposed and dropped, so the getter used a few lines later creates a new
            // one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // IsLoading is bound in the UI, so it is set through the main window dispatcher.
            // Without a main window, no flag is set.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(delegate
                {
                    IsLoading = true;
                });
            }

            _currentCancellationToken = CancellationTokenSource.Token;
            // The totals start again from zero, so a repeated load does not add onto the last one.
            M2Stocks["All"] = M3Stocks["All"] = TotalTruckPercentage["All"] = decimal.Zero;
            UdcStocks["All"] = 0;
            try
            {
                await Task.Delay(1);//always call this, we need to have the work on the other thread.
                                    //Now loading the stocks
                await _loadStocks(_currentCancellationToken, availableDeposits, (deposit, stock) =>
                {
                    // Area and truck share are accumulated into "All" as each deposit reports. The
                    // values in "All" only grow during a load. For example, stock 10 at UnitM2 1.5
                    // gives 15 m2.
                    Stocks[deposit.Code] = stock;
                    M2Stocks[deposit.Code] = stock * DeliveryItem.UnitM2;
                    M2Stocks["All"] += M2Stocks[deposit.Code];
                    // The default percentage is stored for each reporting deposit, so "All"
                    // becomes that default times the number of deposits. For example, 3 deposits
                    // at 20 give 60.
                    TotalTruckPercentage[deposit.Code] = DeliveryItem.DefaultTruckPercentage.GetValueOrDefault();
                    TotalTruckPercentage["All"] += TotalTruckPercentage[deposit.Code];
                    // Exactly one of the two callbacks fills M3Stocks. Here the m3 comes from
                    // piece stock, in the pallet callback from pallet counts. For example, 4
                    // pallets at UnitM3 2 give 8.
                    if (!DeliveryItem.ShouldUsePalletStocks)
                    {
                        M3Stocks[deposit.Code] = stock * DeliveryItem.UnitM3;
                        M3Stocks["All"] += M3Stocks[deposit.Code];
                    }
                });
                await _loadUdcStocks(_currentCancellationToken, availableDeposits, (deposit, stock) =>
                {
                    UdcStocks[deposit.Code] = stock;
                    UdcStocks["All"] += UdcStocks[deposit.Code];
                    if (DeliveryItem.ShouldUsePalletStocks)
                    {
                        M3Stocks[deposit.Code] = stock * DeliveryItem.UnitM3;
                        M3Stocks["All"] += M3Stocks[deposit.Code];
                    }
                });
                // The overall stock is taken from its own query rather than summed from the
                // per-deposit values.
                Stocks["All"] = await _loadAllStock(_currentCancellationToken);

                // Notes replace those of an earlier load.
                await _loadNotes(_currentCancellationToken);

                // The callback runs after every figure is filled, but before IsLoading is cleared
                // and before the change notifications below.
                if (onLoad != null)
                    onLoad();

                // Clearing the token marks the load as finished, so the next call does not cancel
                // anything.
                _currentCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(delegate
                    {
                        IsLoading = false;
                        HasLoadedStock = true;
                        NotifyPropertyChanged("FirstNote");
                        NotifyPropertyChanged("Stocks");
                        NotifyPropertyChanged("UdcStocks");
                        NotifyPropertyChanged("M3Stocks");
                        NotifyPropertyChanged("M2Stocks");
                        NotifyPropertyChanged("TotalTruckPercentage");
                        NotifyPropertyChanged("HasStocksOnMultipleDeposits");
                    });
                }
            }
            catch (Exception)
            {
                // Any exception, cancellation included, only clears IsLoading. Figures already
                // written stay in place, HasLoadedStock and the token are left unchanged, and no
                // notifications are raised.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(delegate
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Collects note texts for the delivery's destination as "UsageName: text". It uses only
        /// usages linked to the "Delivery" entity. Destination notes come before customer notes, so
        /// FirstNote prefers them. An empty list results when DestinationId is null or zero, or
        /// when no customer destination matches.
        /// </summary>
        public static async Task<List<string>> _getNotes(DeliveryItem deliveryItem, CancellationToken? currentCancellationToken = null)
        {
            List<string> notes = new List<string>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var noteUsageRules = dbContext.NoteUsageLinkingRules.Where(x => x.LinkedEntityName == "Delivery" && !x.IsDeleted).Include("NoteUsage").ToList();
                if (!deliveryItem.DestinationId.IsNullOrZero())
                {
                    var customerDestination = dbContext.CustomersDestinations.Where(x => x.DestinationId == deliveryItem.DestinationId).FirstOrDefault();
                    if (customerDestination != null)
                    {
                        var noteUsageIds = noteUsageRules.Where(x => x.NoteUsage.EntityName == "CustomerDestination").Select(x => x.NoteUsageId).ToList();
                        var destinationNotes = dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == customerDestination.Id).ToList();
                        foreach (var note in destinationNotes)
                        {
                            notes.Add(note.NoteUsage.Name + ": " + note.Text);
                        }
                    }
                    // Customer notes are keyed by the customer id of the same destination record,
                    // so they are skipped when that id is zero.
                    if (customerDestination != null && !((int?)customerDestination.CustomerId).IsNullOrZero())
                    {
                        var noteUsageIds = noteUsageRules.Where(x => x.NoteUsage.EntityName == "Customer").Select(x => x.NoteUsageId).ToList();
                        var destinationNotes = dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == customerDestination.CustomerId).ToList();
                        foreach (var note in destinationNotes)
                        {
                            notes.Add(note.NoteUsage.Name + ": " + note.Text);
                        }
                    }
                }
            }
            return notes;
        }
        /// <summary>
        /// Clears and refills the existing collection instead of replacing it, so bindings to Notes
        /// keep seeing the same instance.
        /// </summary>
        private async Task _loadNotes(CancellationToken currentCancellationToken)
        {
            var notes = await _getNotes(DeliveryItem, currentCancellationToken);
            Notes.Clear();
            foreach (var note in notes)
            {
                Notes.Add(note);
            }
        }

        /// <summary>
        /// Deposits are queried one after another on a single context. The callback runs after each
        /// result, so the totals build up in deposit order.
        /// </summary>
        private async Task _loadStocks(CancellationToken _currentCancellationToken, ObservableCollection<Deposit> availableDeposits, Action<Deposit, decimal> action)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var deposit in availableDeposits)
                {
                    //we are going to query stock directly from the database, for that date, for that deposit
                    decimal stock = await ProductTransactionHelpers.GetProductCurrentStockAsync(dbContext, DeliveryItem.ProductId, DateTime.Today, depositId: deposit.Id, deliveryId: DeliveryItem.Id);

                    action(deposit, stock);
                }
            }
        }

        private async Task<decimal> _loadAllStock(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Passes no deposit, unlike the per-deposit query above, and its result becomes
                // the "All" piece stock.
                return await ProductTransactionHelpers.GetProductCurrentStockAsync(dbContext, DeliveryItem.ProductId, DateTime.Today, null, null, null, null, DeliveryItem.Id, false);
            }
        }

        /// <summary>
        /// For each deposit, this finds the production order row that backs the delivery and counts
        /// its pallets there. The result is 0 when the delivery id is zero or no row is found.
        /// </summary>
        private async Task _loadUdcStocks(CancellationToken _currentCancellationToken, ObservableCollection<Deposit> availableDeposits, Action<Deposit, int> action)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {

                foreach (var deposit in availableDeposits)
                {
                    int stock = 0;
                    int productionOrderRowId = 0;
                    int productId = 0;
                    //in most of the cases we should get the productionorderid
                    if (!((int?)DeliveryItem.Id).IsNullOrZero())
                    {
                        // The delivery is read again for every deposit. Order lock state and row
                        // number come from the sales order row when one is set, and otherwise from
                        // the production order row. FirstAsync throws when no delivery matches,
                        // which ends LoadStocks in its catch block.
                        var delivery = await dbContext.Deliveries.Select(x => new
                        {
                            x.Id,
                            x.SalesOrderRowId,
                            x.ProductionOrderRowId,
                            IsLocked = x.SalesOrderRowId != null ? x.SalesOrderRow.Order.IsLocked : x.ProductionOrderRow.Order.IsLocked,
                            RowNumber = x.SalesOrderRowId != null ? x.SalesOrderRow.RowNumber : x.ProductionOrderRow.RowNumber,
                            ProductionOrderRows = x.SalesOrderRow.Order.ProductionOrderRows

                        }).FirstAsync(x => x.Id == DeliveryItem.Id);
                        // For a locked sales order, the production row with the same row number on
                        // that order is used. First throws if no undeleted row matches.
                        if (!delivery.SalesOrderRowId.IsNullOrZero() && delivery.IsLocked)
                        {
                            var productionOrderRow = delivery.ProductionOrderRows.Where(x => x.RowNumber == delivery.RowNumber && !x.IsDeleted);
                            productionOrderRowId = productionOrderRow.Select(x => x.Id).First();
                        }
                        // A production order row set directly on the delivery takes precedence
                        // over the one found through the sales order.
                        if (!delivery.ProductionOrderRowId.IsNullOrZero())
                            productionOrderRowId = delivery.ProductionOrderRowId ?? 0;
                        productId = DeliveryItem.ProductId;
                    }
                    if (!((int?)productionOrderRowId).IsNullOrZero())
                    {
                        // Counts pallets of that row and product whose location belongs to this
                        // deposit, leaving out deleted and downloaded pallets.
                        stock = dbContext.Pallets.Count(x => x.ProductionOrderRowId == productionOrderRowId
                            && x.ProductId == productId
                            && x.DepositLocation.DepositId == deposit.Id
                            && !x.IsDeleted
                            && !x.HasBeenDownloaded);
                    }
                    action(deposit, stock);
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as LoadStocks but with its own token source, so the two loads
        /// do not cancel each other. Both share IsLoading, so whichever finishes first clears it.
        /// </summary>
        public async Task LoadProductionOrderRowsStocks()
        {
            if (_currentProductionCancellationToken != CancellationToken.None)
            {
                ProductionCancellationTokenSource.Cancel();
                ProductionCancellationTokenSource.Dispose();
                _productionCancellationTokenSource = null;
            }

            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(delegate
                {
                    IsLoading = true;
                });
            }

            _currentProductionCancellationToken = ProductionCancellationTokenSource.Token;
            try
            {
                await Task.Delay(1);//always call this, we need to have the work on the other thread.

                // Assigning the row notifies only ProductionOrderRowStock. The quantities derived
                // from it are notified below on the dispatcher.
                ProductionOrderRowStock = await _getProductionOrderRowStock(_currentProductionCancellationToken);

                _currentProductionCancellationToken = CancellationToken.None;
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(delegate
                    {
                        IsLoading = false;
                        HasLoadedStock = true;
                        NotifyPropertyChanged("ProducedQuantity");
                        NotifyPropertyChanged("ShippedQuantity");
                        NotifyPropertyChanged("OrderedQuantity");
                        NotifyPropertyChanged("Stocks");
                        NotifyPropertyChanged("UdcStocks");
                        NotifyPropertyChanged("M2Stocks");
                        NotifyPropertyChanged("TotalTruckPercentage");
                        NotifyPropertyChanged("M3Stocks");
                        NotifyPropertyChanged("HasStocksOnMultipleDeposits");
                    });
                }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(delegate
                    {
                        IsLoading = false;
                    });
                }
            }
        }
        private async Task<GetProductionOrderRowStock_Result> _getProductionOrderRowStock(CancellationToken _currentCancellationToken)
        {

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Takes the first row of the database function for the production order row and
                // product, passing the token to the query.
                var productionOrderRowStock = await dbContext.GetProductionOrderRowStock(DeliveryItem.ProductionProductionOrderRowId, DeliveryItem.ProductId, filterForTruckLoadingPeriod: false).FirstOrDefaultAsync(_currentCancellationToken);
                if (productionOrderRowStock == null)
                {
                    // With no production row, the sales order row quantity is cached for
                    // OrderedQuantity. It is 0 when that row is missing too.
                    _orderedQuantity = await dbContext.SalesOrderRows.Where(x => x.Id == DeliveryItem.SalesOrderRowId).Select(x => x.Quantity).FirstOrDefaultAsync();
                }
                return productionOrderRowStock;
            }
        }

        private async Task _manageMap()
        {
            // Lists shown without a map hand no map view model.
            if (GetMapViewModel == null)
                return;

            if (IsSelected)
            {
                // Adding a marker is awaited, while removal by delivery Id is not.
                await GetMapViewModel().AddMarker(DeliveryItem);
            }
            else
            {
                GetMapViewModel().RemoveMarker(DeliveryItem.Id);
            }
        }

        /// <summary>
        /// Moves a load date that falls on a calendar holiday back to the latest earlier
        /// non-holiday calendar date, keeping the hour and minute and dropping the seconds. For
        /// example, a holiday at 14:30 whose nearest earlier working day is two days before becomes
        /// that day at 14:30. Dates that are not in the calendar, or are not holidays, are returned
        /// unchanged.
        /// </summary>
        private DateTime _getValidLoadDate(DateTime date, ErpDatabaseContainer dbContext)
        {
            DateTime validDate = date;

            var deliveryDate = dbContext.LeadTimeCalendarDates.FirstOrDefault(x => DbFunctions.TruncateTime(x.Date) == DbFunctions.TruncateTime(date));
            if (deliveryDate != null && deliveryDate.IsHoliday)
            {
                // When no earlier non-holiday date exists, FirstOrDefault returns null and reading
                // Date throws.
                validDate = dbContext.LeadTimeCalendarDates.Where(x => DbFunctions.TruncateTime(x.Date) < DbFunctions.TruncateTime(date) && !x.IsHoliday).OrderByDescending(x => x.Date).FirstOrDefault().Date;
                validDate = validDate.AddHours(date.Hour);
                validDate = validDate.AddMinutes(date.Minute);
            }

            return validDate;
        }
        #endregion Ctors and Methods
    }
}
