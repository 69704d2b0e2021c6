/*
 * Wraps one order-check row for a WPF view, exposing display text, quantity figures, per-deposit
 * stock tables and order-level values kept in the database. The constructor seeds the stock tables
 * with a zero entry per deposit. LoadStocks then fills them, and LoadProductionOrderRowsStocks
 * fetches the production-row stock record from which ProducedQuantity, OrderedQuantity and
 * ShippedQuantity are derived. SetItemPrice recomputes the row price from its per-m2 price and
 * records the change. Each database access opens its own short-lived context, and UI-facing flags
 * are set through the main window's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Notification;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.OrdersCheck
{
  public class OrderCheckItemWrapper : BaseViewItem
  {
    private bool _isSelected;
    private ObservableDictionary<string, decimal> _stocks;
    private Dictionary<string, int> _udcStocks;
    private Dictionary<string, decimal> _m3Stocks;
    private decimal _orderedQuantity;
    private GetProductionOrderRowStock_Result _productionOrderRowStock;
    private CancellationTokenSource _cancellationTokenSource;
    private CancellationTokenSource _productionCancellationTokenSource;
    private CancellationToken _currentCancellationToken = CancellationToken.None;
    private CancellationToken _currentProductionCancellationToken = CancellationToken.None;
    private bool _isLoading;
    private bool _isPriceEditChecked;
    private bool? _beenValidated;
    private string _priceNotes = string.Empty;
    private string _pdgNotes = string.Empty;

    /// <summary>
    /// Every deposit code gets a zero entry in Stocks, UdcStocks and M3Stocks, so the bindings and
    /// the later indexer writes in LoadStocks find a key per deposit. UdcStocks is a Dictionary,
    /// whose Add throws on a repeated key, so the deposit codes must be distinct. Only Stocks gets
    /// the extra "All" key, which holds the total loaded by _loadAllStock.
    /// </summary>
    public OrderCheckItemWrapper(OrderCheckItem OrderCheckItem, ObservableCollection<Deposit> availableDeposits)
    {
      this.OrderCheckItem = OrderCheckItem;
      foreach (Deposit availableDeposit in availableDeposits)
      {
        this.Stocks.Add(availableDeposit.Code, Decimal.Zero);
        this.UdcStocks.Add(availableDeposit.Code, 0);
        this.M3Stocks.Add(availableDeposit.Code, Decimal.Zero);
      }
      this.Stocks.Add("All", Decimal.Zero);
    }

    public OrderCheckItem OrderCheckItem { get; set; }

    /// <summary>
    /// Multiplies quantity by unit price, with a missing price yielding 0. For example, 200 pieces
    /// at 1.5 gives 300.
    /// </summary>
    public decimal OrderTotalAmount
    {
      get
      {
        decimal val1 = OrderCheckItem.OrderedQuantity;
        var price = OrderCheckItem.Price;
        decimal? nullable;
        if(!price.HasValue)
        {
          nullable = new decimal?();
        }
        else
        {
          var val2 = price.GetValueOrDefault();
          nullable = val1 * val2;
        }

        return nullable ?? 0;
      }
    }

    /// <summary>
    /// Each read opens a new context and queries the database, so every binding refresh costs a
    /// round trip. The result is null when no non-deleted default currency exists.
    /// </summary>
    public string DefaultCurrencySymbol
    {
      get
      {
        using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.Currencies.Where(x => !x.IsDeleted && x.IsDefault).Select(x => x.Symbol).FirstOrDefault();
        }
      }
    }

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        _isSelected = value;
        NotifyPropertyChanged();
      }
    }

    public string FullName => OrderCheckItem.CustomerName1 ?? "";

    public string OrderString => "Order: " + OrderCheckItem.FormattedDocumentNumber;

    /// <summary>
    /// Reads the price decimals of the product's group on every get. FirstOrDefault yields 0 when
    /// the product is not found.
    /// </summary>
    public int PriceDecimalsNumber
    {
      get
      {
        using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.Products.Where(x => x.Id == OrderCheckItem.ProductId).Select(x => x.ProductGroup.PriceDecimalsNumber).FirstOrDefault();
        }
      }
    }

    public string SheetDimensions => OrderCheckItem.SheetWidth + " x " + OrderCheckItem.SheetLength;

    public string InternalBoxDimensions => OrderCheckItem.BoxInternalWidth + " x " + OrderCheckItem.BoxInternalLength + " x " + OrderCheckItem.BoxInternalHeight;

    /// <summary>
    /// The stock tables are created lazily on first access, so they are never null even before the
    /// constructor fills them.
    /// </summary>
    public ObservableDictionary<string, decimal> Stocks => _stocks ?? (_stocks = new ObservableDictionary<string, decimal>());

    public Dictionary<string, int> UdcStocks => _udcStocks ?? (_udcStocks = new Dictionary<string, int>());

    public Dictionary<string, decimal> M3Stocks => _m3Stocks ?? (_m3Stocks = new Dictionary<string, decimal>());

    /// <summary>
    /// An expression tree rather than a delegate, so a LINQ query provider can translate it when it
    /// filters deposits to non-deleted trip-departure ones.
    /// </summary>
    public static Expression<Func<Deposit, bool>> DepositExpression => x => x.IsTripDeparture && !x.IsDeleted;

    /// <summary>
    /// Returns the quantity of pieces produced
    /// </summary>
    public decimal ProducedQuantity
    {
      // Without a stock record the result is 0. When nothing was produced internally, the first
      // positive figure among Arrived, ArrivedFromSubcontractor and ThirdPartyLoaded is returned.
      get
      {
        if(ProductionOrderRowStock != null)
        {
          if(ProductionOrderRowStock.ProducedInternally.IsNullOrZero())
          {
            if(!ProductionOrderRowStock.Arrived.IsNullOrZero() && ProductionOrderRowStock.Arrived > 0)
            {
              return ProductionOrderRowStock.Arrived ?? 0;
            }
            if(!ProductionOrderRowStock.ArrivedFromSubcontractor.IsNullOrZero() && ProductionOrderRowStock.ArrivedFromSubcontractor > 0)
            {
              return ProductionOrderRowStock.ArrivedFromSubcontractor ?? 0;
            }
            if(!ProductionOrderRowStock.ThirdPartyLoaded.IsNullOrZero() && ProductionOrderRowStock.ThirdPartyLoaded > 0)
            {
              return ProductionOrderRowStock.ThirdPartyLoaded ?? 0;
            }
          }
          // With internal production, subcontractor movements are netted in. For example, produced
          // 100, shipped to subcontractor 40, arrived back 35 and consumed 10 gives 100 - 40 + 35
          // - 10 = 85.
          if(!ProductionOrderRowStock.ArrivedFromSubcontractor.IsNullOrZero() && ProductionOrderRowStock.ArrivedFromSubcontractor > 0)
          {
            return (ProductionOrderRowStock.ProducedInternally ?? 0) - (ProductionOrderRowStock.ShippedToSubcontractor ?? 0) + (ProductionOrderRowStock.ArrivedFromSubcontractor ?? 0) - (ProductionOrderRowStock.Consumed ?? 0);
          }
          // Here no subcontractor return is positive, so only consumption is subtracted: produced
          // 100 and consumed 10 gives 90. With nothing produced and 5 consumed, the result is -5.
          return (ProductionOrderRowStock.ProducedInternally ?? 0) - (ProductionOrderRowStock.Consumed ?? 0);
        }
        return Decimal.Zero;
      }
    }

    /// <summary>
    /// Max nb pieces to be produced = Ordered quantity
    /// </summary>
    public decimal OrderedQuantity
    {
      get
      {
        // _orderedQuantity is filled by _getProductionOrderRowStock from the sales order row
        // quantity when no production stock record was found. Before any load it is 0.
        if(ProductionOrderRowStock == null)
        {
          return _orderedQuantity;
        }

        var ordered = ProductionOrderRowStock?.Ordered;
        return ordered ?? 0;
      }
    }

    /// <summary>
    /// Does the article have multiple stocks
    /// </summary>
    public bool HasStocksOnMultipleDeposits => Stocks.Where(x => x.Key != "All" && x.Value > Decimal.Zero).Count() > 1;

    /// <summary>
    /// Returns the quantity of pieces shipped
    /// </summary>
    public decimal ShippedQuantity
    {
      get
      {
        var shipped = ProductionOrderRowStock?.ShippedToCustomer;
        return shipped ?? 0;
      }
    }

    public GetProductionOrderRowStock_Result ProductionOrderRowStock
    {
      get => _productionOrderRowStock;
      set
      {
        _productionOrderRowStock = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Created lazily. Setting it to null makes the next read produce a fresh source, which
    /// LoadStocks relies on after disposing the old one.
    /// </summary>
    public CancellationTokenSource CancellationTokenSource
    {
      get => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());
      set => _cancellationTokenSource = value;
    }

    public CancellationTokenSource ProductionCancellationTokenSource
    {
      get => _productionCancellationTokenSource ?? (_productionCancellationTokenSource = new CancellationTokenSource());
      set => _productionCancellationTokenSource = value;
    }

    /// <summary>
    /// Plain auto-property that raises no change notification. The load methods set it inside the
    /// dispatcher call before raising notifications for the stock properties.
    /// </summary>
    public bool HasLoadedStock { get; set; }

    public bool IsLoading
    {
      get => _isLoading;
      set
      {
        _isLoading = value;
        NotifyPropertyChanged();
      }
    }

    public bool IsPriceEditChecked
    {
      get => _isPriceEditChecked;
      set
      {
        // The old value is tested, so any assignment made while editing is on, including true
        // again, triggers a price recomputation. The returned task is not awaited, so the new
        // value is stored and notified while SetItemPrice runs.
        if (_isPriceEditChecked)
          SetItemPrice();

        _isPriceEditChecked = value;
        NotifyPropertyChanged();
      }
    }

    public bool? BeenValidated
    {
      get
      {
        // A null cache forces a database read. If the order has no "IsPDGValid" field yet, one is
        // first created with value "False" through an OrderModel for the order.
        if(!_beenValidated.HasValue)
        {
          using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            if(!dbContext.AdditionalFields.Where(x => x.AdditionalFieldDefinition.Name == "IsPDGValid" && x.RecordId == OrderCheckItem.OrderId).Any())
            {
              using(OrderModel orderModel = new OrderModel(OrderCheckItem.OrderId, dbContext))
              {
                orderModel.AddAdditionalField(
                  dbContext,
                  new AdditionalField
                  {
                    RecordId = -1,
                    Value = false.ToString(),
                    AdditionalFieldDefinitionId = dbContext.AdditionalFieldDefinitions.Where(x => x.Name == "IsPDGValid").Select(x => x.Id).First()
                  });
                // The read below uses First and expects a field whose record id equals the order
                // id to exist after this save; it throws otherwise.
                dbContext.SaveChanges();
              }
            }

            // bool.Parse accepts only "True" or "False" (any case); the setter stores
            // "True" or "False", with null stored as "False".
            _beenValidated = bool.Parse(dbContext.AdditionalFields.Where(x => x.AdditionalFieldDefinition.Name == "IsPDGValid" && x.RecordId == OrderCheckItem.OrderId).Select(x => x.Value).First());
          }
        }
        return _beenValidated;
      }
      // Persists the value into the existing field, where First throws if the getter has never
      // created it. Assigning null stores "False" but caches null, so the next get re-reads the
      // database and returns false.
      set
      {
        using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          AdditionalField statusValue = dbContext.AdditionalFields.Where(x => x.AdditionalFieldDefinition.Name == "IsPDGValid" && x.RecordId == OrderCheckItem.OrderId).First();
          statusValue.Value = value.GetValueOrDefault().ToString();

          dbContext.SaveChanges();
        }

        _beenValidated = value;
        NotifyPropertyChanged();
      }
    }

    
    public string PriceNotes
    {
      get
      {
        // An empty cache triggers a database read. A note created here gets the text "-", so later
        // reads normally hit the cache, but a note set to an empty string is re-queried on every
        // get.
        if(String.IsNullOrEmpty(_priceNotes))
        {
          using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            if(!dbContext.Notes.Where(x => x.NoteUsage.Name == "Fiche: Control Prix" && x.TableRecordId == OrderCheckItem.OrderId).Any())
            {
              using(OrderModel orderModel = new OrderModel(OrderCheckItem.OrderId, dbContext))
              {
                orderModel.AddNote(
                  dbContext,
                  new Note
                  {
                    TableRecordId = -1,
                    Text = "-",
                    UsageId= dbContext.NoteUsages.Where(x => x.Name == "Fiche: Control Prix").Select(x => x.Id).First()
                  });
                dbContext.SaveChanges();
              }
            }

            _priceNotes = dbContext.Notes.Where(x => x.NoteUsage.Name == "Fiche: Control Prix" && x.TableRecordId == OrderCheckItem.OrderId).Select(x => x.Text).First();
          }
        }
        return _priceNotes;
      }
      set
      {
        // Writes the text into the order's existing "Fiche: Control Prix" note, where First throws
        // when none exists. The cache is then updated and a change notification raised.
        using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Note statusValue = dbContext.Notes.Where(x => x.NoteUsage.Name == "Fiche: Control Prix" && x.TableRecordId == OrderCheckItem.OrderId).First();
          statusValue.Text = value.ToString();

          dbContext.SaveChanges();
        }

        _priceNotes = value;
        NotifyPropertyChanged();
      }
    }

    public string PdgNotes
    {
      get
      {
        // Same lazy load-or-create pattern as PriceNotes, using the "Fiche: OBS PDG" note usage
        // and "-" as the initial text.
        if(String.IsNullOrEmpty(_pdgNotes))
        {
          using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            if(!dbContext.Notes.Where(x => x.NoteUsage.Name == "Fiche: OBS PDG" && x.TableRecordId == OrderCheckItem.OrderId).Any())
            {
              using(OrderModel orderModel = new OrderModel(OrderCheckItem.OrderId, dbContext))
              {
                orderModel.AddNote(
                  dbContext,
                  new Note
                  {
                    TableRecordId = -1,
                    Text = "-",
                    UsageId= dbContext.NoteUsages.Where(x => x.Name == "Fiche: OBS PDG").Select(x => x.Id).First()
                  });
                dbContext.SaveChanges();
              }
            }

            _pdgNotes = dbContext.Notes.Where(x => x.NoteUsage.Name == "Fiche: OBS PDG" && x.TableRecordId == OrderCheckItem.OrderId).Select(x => x.Text).First();
          }
        }
        return _pdgNotes;
      }
      set
      {
        // Updates the order's existing "Fiche: OBS PDG" note, which must already exist because
        // First throws otherwise.
        using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Note statusValue = dbContext.Notes.Where(x => x.NoteUsage.Name == "Fiche: OBS PDG" && x.TableRecordId == OrderCheckItem.OrderId).First();
          statusValue.Text = value.ToString();

          dbContext.SaveChanges();
        }

        _pdgNotes = value;
        NotifyPropertyChanged();
      }
    }

    public async Task LoadStocks(ObservableCollection<Deposit> availableDeposits, Action onLoad)
    {
      // A token other than None means an earlier call has not finished. Its source is cancelled,
      // disposed and nulled, so the lazy getter hands this call a fresh source.
      if(_currentCancellationToken != CancellationToken.None)
      {
        CancellationTokenSource.Cancel();
        CancellationTokenSource.Dispose();
        CancellationTokenSource = null;
      }

      // Without a main window the dispatcher is skipped, so IsLoading stays unchanged for headless
      // use.
      if(Application.Current.MainWindow != null)
        Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = true);

      _currentCancellationToken = CancellationTokenSource.Token;
      try
      {
        // Awaiting a short delay returns control to the caller before any database work begins.
        await Task.Delay(1);
        // The order of steps is per-deposit stock, then pallet counts per deposit, then the
        // overall total under "All". Each step writes through a callback into the dictionaries
        // seeded by the constructor.
        await _loadStocks(_currentCancellationToken, availableDeposits, (deposit, stock) => Stocks[deposit.Code] = stock);
        await _loadUdcStocks(_currentCancellationToken, availableDeposits, (deposit, stock) => UdcStocks[deposit.Code] = stock);
        Stocks["All"] = await _loadAllStock(_currentCancellationToken);

        // onLoad runs before IsLoading is cleared and before the change notifications are raised.
        onLoad?.Invoke();

        _currentCancellationToken = CancellationToken.None;
        if(Application.Current.MainWindow != null)
          Application.Current.MainWindow.Dispatcher.Invoke(() =>
          {
            IsLoading = false;
            HasLoadedStock = true;
            NotifyPropertyChanged(nameof(Stocks));
            NotifyPropertyChanged(nameof(UdcStocks));
            NotifyPropertyChanged(nameof(M3Stocks));
            NotifyPropertyChanged(nameof(HasStocksOnMultipleDeposits));
          });
      }
      catch(Exception)
      {
        if(Application.Current.MainWindow != null)
          Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = false);
      }
    }

    /// <summary>
    /// Uses one context for all deposits and awaits each deposit's stock in turn. The order-check
    /// item id goes to the helper together with the deposit id.
    /// </summary>
    private async Task _loadStocks(CancellationToken _currentCancellationToken, ObservableCollection<Deposit> availableDeposits, Action<Deposit, decimal> action)
    {
      using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        foreach(var deposit in availableDeposits)
        {
          var stock = await ProductTransactionHelpers.GetProductCurrentStockAsync(
            dbContext,
            OrderCheckItem.ProductId,
            DateTime.Today,
            null,
            deposit.Id,
            null,
            null,
            OrderCheckItem.Id
          );
          action(deposit, stock);
        }
      }
    }

    /// <summary>
    /// Same helper call as _loadStocks but with no deposit id. The caller stores the result under
    /// the "All" key.
    /// </summary>
    private async Task<decimal> _loadAllStock(CancellationToken _currentCancellationToken)
    {
      using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var stock = await ProductTransactionHelpers.GetProductCurrentStockAsync(
          dbContext,
          OrderCheckItem.ProductId,
          DateTime.Today,
          null,
          null,
          null,
          null,
          OrderCheckItem.Id
        );

        return stock;
      }
    }

    /// <summary>
    /// For each deposit, counts the pallets of the production order row linked to this item. The
    /// count is 0 when the item id is zero or no production row resolves. The delivery lookup
    /// repeats inside the loop, once per deposit.
    /// </summary>
    private async Task _loadUdcStocks(CancellationToken _currentCancellationToken, ObservableCollection<Deposit> availableDeposits, Action<Deposit, int> action)
    {
      using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        foreach(var deposit in availableDeposits)
        {
          var productionOrderRowId = 0;
          var udcQuantity = 0;
          if(!((int?)OrderCheckItem.Id).IsNullOrZero())
          {
            // The order-check item id is used as a delivery id. FirstAsync throws when no delivery
            // matches, which aborts the whole LoadStocks call.
            var delivery = await dbContext.Deliveries.Select(x => new
            {
              Id = x.Id,
              SalesOrderRowId = x.SalesOrderRowId,
              ProductionOrderRowId = x.ProductionOrderRowId,
              IsLocked = x.SalesOrderRowId != null ? x.SalesOrderRow.Order.IsLocked : x.ProductionOrderRow.Order.IsLocked,
              RowNumber = x.SalesOrderRowId != null ? x.SalesOrderRow.RowNumber : x.ProductionOrderRow.RowNumber,
              ProductionOrderRows = x.SalesOrderRow.Order.ProductionOrderRows
            }).FirstAsync(x => x.Id == OrderCheckItem.Id);

            // A delivery on a locked sales order maps to the non-deleted production order row of
            // that order with the same row number. First throws if there is none.
            if(!delivery.SalesOrderRowId.IsNullOrZero() && delivery.IsLocked)
            {
              productionOrderRowId = delivery
                .ProductionOrderRows
                .Where(x => x.RowNumber == delivery.RowNumber && !x.IsDeleted)
                .Select(x => x.Id)
                .First();
            }
            // A production order row set directly on the delivery takes precedence over the one
            // derived from the sales order.
            if(!delivery.ProductionOrderRowId.IsNullOrZero())
              productionOrderRowId = delivery.ProductionOrderRowId ?? 0;
          }

          if(!((int?)productionOrderRowId).IsNullOrZero())
          {
            // Only pallets that are not deleted, not yet downloaded and stored at a location of
            // this deposit are counted.
            udcQuantity = dbContext.Pallets
              .Where(x => !x.IsDeleted && !x.HasBeenDownloaded && x.ProductionOrderRowId == productionOrderRowId && x.DepositLocation.DepositId == deposit.Id)
              .Count();
          }

          action(deposit, udcQuantity);
        }
      }
    }

    public async Task LoadProductionOrderRowsStocks()
    {
      // Same cancel-and-replace pattern as LoadStocks but on the production source. That source is
      // shared with SetItemPrice, so either call cancels the other's pending token.
      if(_currentProductionCancellationToken != CancellationToken.None)
      {
        ProductionCancellationTokenSource.Cancel();
        ProductionCancellationTokenSource.Dispose();
        _productionCancellationTokenSource = null;
      }

      if(Application.Current.MainWindow != null)
        Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = true);

      _currentProductionCancellationToken = ProductionCancellationTokenSource.Token;
      try
      {
        await Task.Delay(1);
        // The setter raises its own notification. The derived quantities are notified below on the
        // dispatcher once loading is done.
        ProductionOrderRowStock = await _getProductionOrderRowStock(_currentProductionCancellationToken);

        _currentProductionCancellationToken = CancellationToken.None;
        if(Application.Current.MainWindow != null)
          Application.Current.MainWindow.Dispatcher.Invoke(() =>
          {
            IsLoading = false;
            HasLoadedStock = true;
            NotifyPropertyChanged(nameof(ProducedQuantity));
            NotifyPropertyChanged(nameof(ShippedQuantity));
            NotifyPropertyChanged(nameof(OrderedQuantity));
            NotifyPropertyChanged(nameof(Stocks));
            NotifyPropertyChanged(nameof(UdcStocks));
            NotifyPropertyChanged(nameof(M3Stocks));
            NotifyPropertyChanged(nameof(HasStocksOnMultipleDeposits));
          });
      }
      catch(Exception)
      {
        if(Application.Current.MainWindow != null)
          Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = false);
      }
    }

    /// <summary>
    /// Takes the first row of the production-row stock query. When it returns nothing, the sales
    /// order row quantity (0 if the row is missing) is cached in _orderedQuantity, which
    /// OrderedQuantity then returns.
    /// </summary>
    private async Task<GetProductionOrderRowStock_Result> _getProductionOrderRowStock(CancellationToken _currentCancellationToken)
    {
      using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var result = await dbContext.GetProductionOrderRowStock(OrderCheckItem.ProductionOrderRowId, OrderCheckItem.ProductId, null, null, false, true, null, null).FirstOrDefaultAsync(_currentCancellationToken);
        if(result == null)
        {
          var orderedQuantity = await dbContext.SalesOrderRows.Where(x => x.Id == OrderCheckItem.SalesOrderRowId).Select(x => x.Quantity).FirstOrDefaultAsync();
          _orderedQuantity = orderedQuantity;
        }
        return result;
      }
    }

    /// <summary>
    /// Recomputes the sales row price as gross m2 per unit times price per m2, rounded to the
    /// product group's price decimals. A changed, nonzero result is saved with a dated
    /// price-history row.
    /// </summary>
    public async Task SetItemPrice()
    {
      if(_currentProductionCancellationToken != CancellationToken.None)
      {
        ProductionCancellationTokenSource.Cancel();
        ProductionCancellationTokenSource.Dispose();
        _productionCancellationTokenSource = null;
      }

      if(Application.Current.MainWindow != null)
        Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = true);

      _currentProductionCancellationToken = ProductionCancellationTokenSource.Token;
      try
      {
        using(var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // First throws when the sales order row is missing. The catch below then only clears
          // IsLoading.
          var salesOrderRow = dbContext.SalesOrderRows.First(x => x.Id == OrderCheckItem.SalesOrderRowId);
          int productGroupId = dbContext.Products.Where(x => x.Id == salesOrderRow.ProductId).Select(x => x.ProductGroupId).FirstOrDefault();
          int decimalNumber = dbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.PriceDecimalsNumber).FirstOrDefault();
          // Requires a nonzero price per m2, ordered quantity and m2 per sheet. A missing
          // GrossM2Unit becomes 0, which makes the total 0 and skips the update.
          if (!OrderCheckItem.PriceM2.IsNullOrZero() && !((decimal?)OrderCheckItem.OrderedQuantity).IsNullOrZero() && !OrderCheckItem.M2Sheet.IsNullOrZero())
          {
            // Math.Round on decimal rounds midpoints to even. For example, 0.8532 x 1.25 = 1.0665,
            // which at 3 decimals becomes 1.066.
            decimal totalPrice = Math.Round(OrderCheckItem.GrossM2Unit.GetValueOrDefault() * OrderCheckItem.PriceM2.GetValueOrDefault(), decimalNumber);
            if (salesOrderRow.Price != totalPrice && !((decimal?)totalPrice).IsNullOrZero())
            {
              salesOrderRow.Price = totalPrice;
              // The wrapped item is updated so the UI shows the new price. The notification for
              // Price is raised later on the dispatcher.
              OrderCheckItem.Price = salesOrderRow.Price;

              SalesOrderRowPrice rowPrice = new SalesOrderRowPrice
              {
                SalesOrderRowId = salesOrderRow.Id,
                Price = salesOrderRow.Price,
                EffectiveDate = DateTime.Today,
                UserId = SessionHandler.CurrentSession?.UserId,
                IsDeleted = false
              };
              dbContext.SalesOrderRowPrices.Add(rowPrice);

              dbContext.SaveChanges();

              // The notifications run on a background task that is not awaited, so the method
              // finishes without waiting for them. The task reads OrderCheckItem when it runs.
              Task.Run(() =>
              {
                int directionRole = 1018;
                using (var userModel = new UserModel())
                {

                  // Every non-deleted user whose role id equals directionRole receives a
                  // notification carrying the formatted document number.
                  foreach (var manager in userModel.GetEntities(x => !x.isDeleted && x.RoleId == directionRole))
                  {
                    NotificationManager.SendNotification(1, manager.Id, "Changement de prix!", "N° OF: " + OrderCheckItem.FormattedDocumentNumber, false, null, false, true);
                  }
                }
              });
            }
          }
        }

        // Runs whether or not the price changed, so IsLoading is always cleared and Price is
        // re-notified after a successful pass.
        if(Application.Current.MainWindow != null)
          Application.Current.MainWindow.Dispatcher.Invoke(() =>
          {
            IsLoading = false;
            OrderCheckItem.NotifyPropertyChanged(nameof(OrderCheckItem.Price));
          });
      }
      catch(Exception)
      {
        if(Application.Current.MainWindow != null)
          Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = false);
      }
    }
  }
}
