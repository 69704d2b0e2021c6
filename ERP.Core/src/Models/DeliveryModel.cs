/*
 * Wraps a Delivery entity as a bindable model. Most getters open their own short-lived
 * ErpDatabaseContainer on the selected connection string, run an untracked query and return
 * display values; a few cache results in private fields until CleanUp or a Refresh method clears
 * them. A delivery hangs off a sales order row or a production order row, and most getters branch
 * on which id is set, usually trying the sales row first. For a locked sales order, the paired
 * production row is the non-deleted one with ProductionOrderId equal to SalesOrderId and the same
 * RowNumber. Static helpers link deliveries and trip rows and fill defaults.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static ERP.Database.ErpDatabaseContainer;
using ERP.Core.Components;
using BaseEntity = ERP.Database.BaseEntity;

namespace ERP.Core.Models
{
  /// <summary>
  /// The cached fields keep their first non-null result for the life of the instance, so link
  /// changes made elsewhere only show up after a Refresh method or CleanUp clears them.
  /// </summary>
  public class DeliveryModel : ERP.Domain.BaseModel<Delivery, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Read from application settings on every access, with no caching; when true and no quote or
    /// contract applies, CalculatePrice fills Entity.Price from the sales catalog.
    /// </summary>
    public static bool ShouldDeliveryCalculatePrice => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldDeliveryCalculatePrice");

    /// <summary>
    /// An instance property, but it reads the same setting each time and does not depend on the
    /// entity.
    /// </summary>
    public int PriceDecimalsNumber => AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

    /// <summary>
    /// When true, PopulateWithDefaults copies valid sales agents from the destination onto the
    /// delivery as well as onto the sales order row.
    /// </summary>
    public static bool ShouldInheritSalesAgentsFromDestination => AppSettings.GetValue<bool>("Deliveries.ShouldInheritSalesAgentsFromDestination");

    /// <summary>
    /// Not cached: each read opens a context and returns a fresh wrapper around the first
    /// non-deleted product transaction row pointing at this delivery, or null when there is none.
    /// SendedQuantityM2 references it several times, and each reference is a separate query.
    /// </summary>
    public DynaOutboundProductTransactionRowModel ProductTransactionRowModel
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // The Include loads ProductTransaction while the context is still open, because the
          // context is disposed before the caller uses the row.
          var dynaProductTransactionRow = dbContext.ProductTransactionRows.Include("ProductTransaction").FirstOrDefault(x => !x.IsDeleted && x.DeliveryId == Entity.Id);
          return dynaProductTransactionRow != null ? new DynaOutboundProductTransactionRowModel(dynaProductTransactionRow) : null;
        }
      }
    }

    #region ProductTransaction

    /// <summary>
    /// Cache for LinkedProductTransactionModel. Only CleanUp disposes and clears it.
    /// </summary>
    private ProductTransactionModel _linkedProductTransactionModel;

    public ProductTransactionModel LinkedProductTransactionModel
    {
      get
      {
        // A null result is not cached, so while no link exists every read queries again. Once a
        // transaction is found, the model is kept until CleanUp.
        if (_linkedProductTransactionModel == null)
        {
          using (var model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // Matches a non-deleted transaction with at least one non-deleted row whose DeliveryId
            // is this delivery, the same predicate HasLinkedProductTransactionRow uses.
            // AsNoTracking returns detached entities, so the model can be used after the context
            // is gone.
            var productTransaction = model.ProductTransactions.Include("ProductTransactionRows").Where(x => !x.IsDeleted && x.ProductTransactionRows.Any(y => y.DeliveryId == Entity.Id && !y.IsDeleted)).AsNoTracking().FirstOrDefault();
            if (productTransaction != null)
            {
              _linkedProductTransactionModel = new ProductTransactionModel(productTransaction);
            }
          }
        }
        return _linkedProductTransactionModel;
      }
    }


    /// <summary>
    /// Cache for LinkedProductTransactionRowModel, reset by RefreshLinkedProductTransactionRowModel
    /// and by CleanUp.
    /// </summary>
    private ProductTransactionRowModel _linkedProductTransactionRowModel;

    public ProductTransactionRowModel LinkedProductTransactionRowModel
    {
      get
      {
        if (_linkedProductTransactionRowModel == null)
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // Loads the transaction, its type and its destination together with the row, so
            // callers can read them after the context closes. Unlike the transaction lookup above,
            // this query does not check the parent transaction's IsDeleted flag.
            var productTransationRow = model.ProductTransactionRows
                .Include("ProductTransaction")
                .Include("ProductTransaction.TransactionType")
                .Include("ProductTransaction.Destination")
                .Where(x => x.DeliveryId == Entity.Id && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            if (productTransationRow != null)
            {
              _linkedProductTransactionRowModel = new ProductTransactionRowModel(productTransationRow);
            }
          }
        }
        return _linkedProductTransactionRowModel;
      }
    }
    /// <summary>
    /// Forces the re-evaluation of LinkedProductTransactionRowModel
    /// Has a very limited use: a new ProductTransactionRow DB instance
    /// must be retrieved after an input barcode has been fully confirmed and
    /// a ProductTransactionRow has been created but before the next input barcode is typed
    /// </summary>
    public void RefreshLinkedProductTransactionRowModel()
    {
      // Only drops the reference; the old model is not disposed. The next read of the property
      // runs a new query, and the notification makes bound views re-read it.
      _linkedProductTransactionRowModel = null;
      NotifyPropertyChanged(nameof(LinkedProductTransactionRowModel));
    }

    #endregion

    /// <summary>
    /// Runs the base cleanup first. Then it disposes and clears the three cached link models, so a
    /// later read queries the database again.
    /// </summary>
    public override void CleanUp()
    {
      base.CleanUp();
      if (_linkedProductTransactionModel != null)
      {
        _linkedProductTransactionModel.Dispose();
        _linkedProductTransactionModel = null;
      }
      if (_linkedProductTransactionRowModel != null)
      {
        _linkedProductTransactionRowModel.Dispose();
        _linkedProductTransactionRowModel = null;
      }
      if (_linkedTripRowModel != null)
      {
        _linkedTripRowModel.Dispose();
        _linkedTripRowModel = null;
      }
    }

    /// <summary>
    /// Runs a fresh existence query on each read with the same predicate as
    /// LinkedProductTransactionModel, but builds no model.
    /// </summary>
    public bool HasLinkedProductTransactionRow
    {
      get
      {
        using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return model.ProductTransactions.Include("ProductTransactionRows").Where(x => !x.IsDeleted && x.ProductTransactionRows.Any(y => y.DeliveryId == Entity.Id && !y.IsDeleted)).AsNoTracking().Any();
        }
      }
    }

    /// <summary>
    /// A fresh existence check on each read for any non-deleted trip row whose DeliveryId is this
    /// delivery.
    /// </summary>
    public bool HasLinkedTripRow
    {
      get
      {
        using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return model.TripRows.Where(x => x.DeliveryId == Entity.Id && !x.IsDeleted).AsNoTracking().Any();
        }
      }
    }

    /// <summary>
    /// Trip rows are checked first. Because || short-circuits, the transaction query runs only when
    /// no trip row exists, so each read costs one or two queries.
    /// </summary>
    public bool HasLinkedDocument => HasLinkedTripRow || HasLinkedProductTransactionRow;

    #region TripRow

    /// <summary>
    /// Cache for LinkedTripRowModel, reset by RefreshLinkedTripRowModel and by CleanUp.
    /// </summary>
    private TripRowModel _linkedTripRowModel;

    public TripRowModel LinkedTripRowModel
    {
      get
      {
        if (_linkedTripRowModel == null)
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // Include("Trip") loads the trip so that TripDocumentNumber, TransportDateTime and
            // TripStatus can read it from the detached row. A missing row is not cached, so the
            // next read queries again.
            var tripRow = model.TripRows.Include("Trip").Where(x => x.DeliveryId == Entity.Id && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            if (tripRow != null)
            {
              _linkedTripRowModel = new TripRowModel(tripRow);
            }
          }
        }
        return _linkedTripRowModel;
      }
    }
    public void RefreshLinkedTripRowModel()
    {
      // Drops the cached trip row without disposing it. Bound views re-read the property after the
      // notification.
      _linkedTripRowModel = null;
      NotifyPropertyChanged(nameof(LinkedTripRowModel));
    }

    /// <summary>
    /// Returns an empty string, not null, when the delivery is on no trip.
    /// </summary>
    public string TripDocumentNumber
    {
      get
      {
        if (LinkedTripRowModel != null)
        {
          return LinkedTripRowModel.Entity.Trip.DocumentNumber;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns the trip's TransportDateTime, or null when there is no linked trip row, so callers
    /// cannot tell a missing trip from a trip with no time.
    /// </summary>
    public DateTime? TransportDateTime
    {
      get
      {
        if (LinkedTripRowModel != null)
        {
          return LinkedTripRowModel.Entity.Trip.TransportDateTime;
        }
        return null;
      }
    }

    /// <summary>
    /// Looks up the trip's StatusId through ComboBoxItemModel and returns the localized text for
    /// its NameResourceKey, or an empty string when there is no linked trip. The item model is
    /// created and disposed on every read, even when there is no trip.
    /// </summary>
    public string TripStatus
    {
      get
      {
        using (ComboBoxItemModel itemModel = new ComboBoxItemModel())
        {
          if (LinkedTripRowModel != null)
          {
            return App.Resources.GetByKey(itemModel.GetEntity(LinkedTripRowModel.Entity.Trip.StatusId).NameResourceKey);
          }
          return string.Empty;
        }
      }
    }
    #endregion

    /// <summary>
    /// A public auto-property despite the underscore name. Every assignment to TransactionTypeId
    /// sets it to true, whatever the value, and nothing in this class resets it.
    /// </summary>
    public bool _isProductionDelivery { get; set; }

    public int? TransactionTypeId
    {
      get { return Entity.TransactionTypeId; }
      set
      {
        // The flag is raised before the id changes. Both TransactionTypeId and
        // TransactionTypeModel are notified because the model is derived from the id.
        _isProductionDelivery = true;
        Entity.TransactionTypeId = value;
        NotifyPropertyChanged(nameof(TransactionTypeId));
        NotifyPropertyChanged(nameof(TransactionTypeModel));
      }
    }

    public DynaTransactionTypeModel TransactionTypeModel
    {
      get
      {
        // Returns null for a null or zero id without touching the database; otherwise it queries
        // on each read. ToList materializes the entities first, so DynaTransactionTypeModel is
        // constructed in memory; LINQ to Entities cannot translate a constructor that takes
        // arguments.
        if (TransactionTypeId.IsNotNullNorZero())
        {
          using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            return dbContext.TransactionTypes.Where(x => x.Id == TransactionTypeId && !x.IsDeleted).ToList().Select(x => new DynaTransactionTypeModel(x)).FirstOrDefault();
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Builds a new ProductModel on each read. When both order row ids are set, the production
    /// order row's product wins because it is assigned second. With neither set the result is null.
    /// </summary>
    public ProductModel ProductModel
    {
      get
      {
        Product product = null;
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        { product = SalesOrderRowModel.Entity.Product; }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        { product = ProductionOrderRowModel.Entity.Product; }

        if (product != null)
        { return new ProductModel(product); }
        return null;
      }
    }

    /// <summary>
    /// Cached sales order row wrapper. It is filled once and then kept.
    /// </summary>
    private SalesOrderRowModel _salesOrderRowModel;
    public SalesOrderRowModel SalesOrderRowModel
    {
      get
      {
        // Skips the query while no SalesOrderRowId is set, so the property is null then. The
        // includes load the order's customer and the product with its group and category, which
        // DeliveryHolderName1, OrderDocumentNumber and other getters read from the detached
        // entity.
        if (_salesOrderRowModel == null && Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            var salesOrderRow = model.SalesOrderRows.Include("Order.Customer").Include("Product").Include("Product.ProductGroup").Include("Product.ProductCategory").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().FirstOrDefault();
            // FirstOrDefault's result is passed as it is, so the constructor also receives null
            // when no row has this id, and that wrapper is cached.
            _salesOrderRowModel = new SalesOrderRowModel(salesOrderRow);
          }
        }
        return _salesOrderRowModel;
      }
    }

    /// <summary>
    /// Cached production order row wrapper, loaded like the sales one with the same includes and
    /// the same handling of a missing row.
    /// </summary>
    private ProductionOrderRowModel _productionOrderRowModel;
    public ProductionOrderRowModel ProductionOrderRowModel
    {
      get
      {
        if (_productionOrderRowModel == null && Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            var productionOrderRow = model.ProductionOrderRows.Include("Order.Customer").Include("Product").Include("Product.ProductGroup").Include("Product.ProductCategory").Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().FirstOrDefault();
            _productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow);
          }
        }
        return _productionOrderRowModel;
      }
    }

    /// <summary>
    /// For a sales row the value comes through the sales row model's own production order row
    /// model; for a production row it comes from that row directly. Null when neither id is set.
    /// </summary>
    public decimal? StocksReportProducedQuantity
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.ProductionOrderRowModel.StocksReportProducedQuantity;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          return ProductionOrderRowModel.StocksReportProducedQuantity;
        }
        return null;
      }
    }

    public decimal ProducedQtyFromSales
    {
      get
      {
        // Reading SalesOrderRowModel here may itself open a context and cache the row before the
        // query below runs.
        if (SalesOrderRowModel != null)
        {
          using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // Pairs the sales row with a production order row by ProductionOrderId equal to
            // SalesOrderId and the same RowNumber, without checking whether the order is locked.
            // That row's entity is passed to GetProducedQuantity. The result is zero when there is
            // no sales row model or no pair.
            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.RowNumber == SalesOrderRowModel.Entity.RowNumber && SalesOrderRowModel.Entity.SalesOrderId == x.ProductionOrderId && !x.IsDeleted).FirstOrDefault();
            if (productionOrderRow != null)
            {
              var model = new ProductionOrderRowModel(productionOrderRow);
              return ProductionOrderRowModel.GetProducedQuantity(model.Entity);
            }
          }
        }
        return decimal.Zero;
      }
    }

    /// <summary>
    /// Covers direct production rows only. It is zero whenever ProductionOrderRowId is unset, even
    /// for a delivery on a sales row; ProducedQtyFromSales handles that case.
    /// </summary>
    public decimal ProducedQuantity
    {
      get
      {
        if (ProductionOrderRowModel != null)
        {
          return ProductionOrderRowModel.GetProducedQuantity(ProductionOrderRowModel.Entity);
        }
        return decimal.Zero;
      }
    }

    /// <summary>
    /// Cached destination with city, province and region. A model is built even when no row
    /// matches.
    /// </summary>
    private DestinationModel _destinationModel;

    public DestinationModel DestinationModel
    {
      get
      {
        // The includes feed CityFullName, which reads City and Province from the detached entity.
        if (_destinationModel == null && Entity.DestinationId.IsNotNullNorZero())
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            var destination = model.Destinations.Include("City").Include("City.Province")
                                                          .Include("City.Province.Region")
                                                          .Where(x => x.Id == Entity.DestinationId).AsNoTracking()
                                                          .FirstOrDefault();
            _destinationModel = new DestinationModel(destination);
          }
        }
        return _destinationModel;
      }
    }

    /// <summary>
    /// Cached plant with its city chain and SupplierPlants; HolderProductReferenceString reads
    /// SupplierPlants from it.
    /// </summary>
    private PlantModel _plantModel;

    public PlantModel PlantModel
    {
      get
      {
        if (_plantModel == null && Entity.PlantId.IsNotNullNorZero())
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            var plant = model.Plants.Include("City").Include("City.Province")
                                                          .Include("City.Province.Region")
                                                          .Include("SupplierPlants")
                                                          .Where(x => x.Id == Entity.PlantId).AsNoTracking()
                                                          .FirstOrDefault();
            _plantModel = new PlantModel(plant);
          }
        }
        return _plantModel;
      }
    }
    /// <summary>
    /// Caches the raw Deposit entity rather than a model. As with the others, a null result is
    /// queried again on the next read.
    /// </summary>
    private Deposit _holderDeposit;

    public Deposit HolderDeposit
    {
      get
      {
        if (_holderDeposit == null && Entity.DepositId.IsNotNullNorZero())
        {
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            _holderDeposit = model.Deposits.Include("City")
                                           .Include("City.Province")
                                           .Include("City.Province.Region")
                                           .Where(x => x.Id == Entity.DepositId)
                                           .AsNoTracking()
                                           .FirstOrDefault();
          }
        }
        return _holderDeposit;
      }
    }

    /// <summary>
    /// Tries the destination first, then the plant, then the deposit. The province code is added in
    /// parentheses only when the city has a ProvinceId, so a city Name with province Code gives
    /// "Name (Code)", and a city without a province gives just the name.
    /// </summary>
    public string CityFullName
    {
      get
      {
        if (Entity.DestinationId.IsNotNullNorZero())
        {
          return DestinationModel.Entity.City.Name + (DestinationModel.Entity.City.ProvinceId.HasValue ? " (" + DestinationModel.Entity.City.Province.Code + ")" : string.Empty);
        }
        if (Entity.PlantId.IsNotNullNorZero())
        {
          return PlantModel.Entity.City.Name + (PlantModel.Entity.City.ProvinceId.HasValue ? " (" + PlantModel.Entity.City.Province.Code + ")" : string.Empty);
        }
        if (Entity.DepositId.IsNotNullNorZero())
        {
          return HolderDeposit.City.Name + (HolderDeposit.City.ProvinceId.HasValue ? " (" + HolderDeposit.City.Province.Code + ")" : string.Empty);
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Uses the sales row's product first, then the production row's. Dimensions are joined with "
    /// x ", and building stops at the first null or zero one: 100, 0 and 50 give "100", while 100,
    /// 200 and null give "100 x 200".
    /// </summary>
    public string Dimensions
    {
      get
      {
        var dimensions = string.Empty;
        Product product = null;
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          product = SalesOrderRowModel.Entity.Product;
        }
        else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          product = ProductionOrderRowModel.Entity.Product;
        }

        if (product != null)
        {
          if (product.Dimension1.IsNotNullNorZero())
          {
            dimensions += $"{product.Dimension1}";
          }
          else { return dimensions; }
          if (product.Dimension2.IsNotNullNorZero())
          {
            dimensions += $" x {product.Dimension2}";
          }
          else { return dimensions; }
          if (product.Dimension3.IsNotNullNorZero())
          {
            dimensions += $" x {product.Dimension3}";
          }
        }
        return dimensions;
      }
    }

    /// <summary>
    /// True as soon as any non-deleted product transaction row references this delivery. Unlike
    /// HasLinkedProductTransactionRow, it does not check the parent transaction's deletion flag.
    /// </summary>
    public bool HasBeenShipped
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.DeliveryId == Entity.Id).AsNoTracking().Any();
        }
      }
    }
    public string Background
    {
      get
      {
        // Returns an empty string when no delivery mode is set. First throws when DeliveryModeId
        // points to no row, so the id must exist.
        if (Entity.DeliveryModeId.IsNotNullNorZero())
        {
          string background;
          using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            var type = model.DeliveryModes.Where(x => x.Id == Entity.DeliveryModeId).AsNoTracking().First();
            background = type.DisplayColor;
          }
          return background;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Compares the full date and time with the local clock, so a delivery due earlier today
    /// already warns.
    /// </summary>
    public bool ShouldWarn => Entity.ShippingDate < DateTime.Now;

    /// <summary>
    /// Text form of ShouldWarn for exports, using the localized Yes and No button texts from the
    /// resource manager.
    /// </summary>
    public string IsLate_Export => ShouldWarn ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");

    /// <summary>
    /// Reading this property reads StockQuantity once and sets QuantityBackground and
    /// QuantityMessage from it; it returns true in every case. The message shows ShippingQuantity
    /// and stock with format N0, which rounds to whole numbers with group separators, so a stock of
    /// 1234.6 shows as 1,235 in an English culture.
    /// </summary>
    public bool HasMissingQuantityToSend
    {
      get
      {
        var stock = StockQuantity;
        // The two comparisons cover every case, so exactly one color is applied: stock of 80
        // against a shipping quantity of 100 picks the first, and 100 or more picks the second.
        if (stock < Entity.ShippingQuantity) { QuantityBackground = "#FFF0C400"; }//orange
        if (stock >= Entity.ShippingQuantity) { QuantityBackground = "#FF567E00"; }//green
        QuantityMessage = $"{App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatusReport.Properties.ProductionOrderQuantity.Label")}: {string.Format("{0:N0}", Entity.ShippingQuantity)} | {App.Resources.GetByKey("Entities.ProductValues.Properties.Stock.Label")}: {string.Format("{0:N0}", stock)}";
        return true;
      }
    }

    /// <summary>
    /// Starts empty. The getter turns null or empty into the first color, so a bound view never
    /// gets a blank quantity background.
    /// </summary>
    private string _quantityBackground = string.Empty;

    public string QuantityBackground
    {
      get
      {
        // The fallback is written into the field without a change notification.
        if (string.IsNullOrEmpty(_quantityBackground)) { _quantityBackground = "#FFF0C400"; }
        return _quantityBackground;
      }
      set
      {
        _quantityBackground = value;
        NotifyPropertyChanged(nameof(QuantityBackground));
      }
    }


    /// <summary>
    /// Backing field for QuantityMessage. It stays null until HasMissingQuantityToSend is read or a
    /// caller sets it.
    /// </summary>
    private string _quantityMessage;

    public string QuantityMessage
    {
      get { return _quantityMessage; }
      set
      {
        _quantityMessage = value;
        NotifyPropertyChanged(nameof(QuantityMessage));
      }
    }
    /// <summary>
    /// Each part falls back from the delivery to the order row and then to the order. A sales row
    /// reference "ABC", a CustomerReferenceRow of 3 and a delivery CallOffReference "X1" give "ABC
    /// / 3 / X1". When a reference date exists, " - " and the date are inserted before the call-off
    /// part.
    /// </summary>
    public string HolderReferenceString
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          string reference = string.Empty;
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            // Include("Order") is needed for the order-level reference fallback below.
            var salesOrderRow = dbContext.SalesOrderRows.Include("Order").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().First();
            if (salesOrderRow != null)
            {
              reference = Entity.CustomerReference ?? salesOrderRow.CustomerReference ?? salesOrderRow.Order.CustomerReference;
              var customerReferenceRow = Entity.CustomerReferenceRow ?? salesOrderRow.CustomerReferenceRow;
              if (customerReferenceRow.HasValue)
              {
                // If all three references were null, concatenating onto null gives just " / 3",
                // because C# treats a null string operand as empty.
                reference += " / " + customerReferenceRow;
              }
              var customerReferenceDate = Entity.CustomerReferenceDate ?? salesOrderRow.CustomerReferenceDate;
              if (customerReferenceDate.HasValue)
              {
                // In a custom format the / stands for the current culture's date separator, so the
                // output follows the culture.
                reference += string.Format(" - {0:dd/MM/yyyy}", customerReferenceDate);
              }
              if (!string.IsNullOrEmpty(Entity.CallOffReference) && Entity.CallOffReference != "")
              {
                reference = reference + " / " + Entity.CallOffReference;
              }
            }
          }
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            // Same chain as the sales branch, using the production order row and its order.
            var productionOrderRow = dbContext.ProductionOrderRows.Include("Order").Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();
            if (productionOrderRow != null)
            {
              reference = Entity.CustomerReference ?? productionOrderRow.CustomerReference ?? productionOrderRow.Order.CustomerReference;
              var customerReferenceRow = Entity.CustomerReferenceRow ?? productionOrderRow.CustomerReferenceRow;
              if (customerReferenceRow.HasValue)
              {
                reference += " / " + customerReferenceRow;
              }
              var customerReferenceDate = Entity.CustomerReferenceDate ?? productionOrderRow.CustomerReferenceDate;
              if (customerReferenceDate.HasValue)
              {
                reference += string.Format(" - {0:dd/MM/yyyy}", customerReferenceDate);
              }
              if (!string.IsNullOrEmpty(Entity.CallOffReference) && Entity.CallOffReference != "")
              {
                reference = reference + " / " + Entity.CallOffReference;
              }
            }
          }
          // Returns an empty string when no order row id is set or every reference level is null.
          return reference ?? string.Empty;
        }
      }
    }
    /// <summary>
    /// Joins the Text of each entry in Notes, in collection order, one per line. An empty
    /// collection gives an empty string.
    /// </summary>
    public string AllNotesString
    {
      get
      {
        return string.Join(Environment.NewLine, Notes.Select(x => x.Text).ToList());
      }
    }

    /// <summary>
    /// For a sales row, returns the reference kept for this product and the sales order's customer,
    /// or null when none exists. It reads Entity.SalesOrderRow.Order through the entity's
    /// navigation properties, and it uses ProductModel, so both must be available.
    /// </summary>
    public string HolderProductReferenceString
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            var productCustomerReference = dbContext.ProductCustomerReferences.Where(x => !x.IsDeleted && x.ProductId == ProductModel.Entity.Id && x.CustomerId == Entity.SalesOrderRow.Order.CustomerId).FirstOrDefault();
            return productCustomerReference?.Reference;
          }
          // For a production row sent to a plant, the plant's first non-deleted supplier link
          // picks the supplier whose product reference is returned. The result is null when that
          // reference is missing, and empty when there is no supplier link or neither branch
          // applies.
          if (Entity.ProductionOrderRowId.IsNotNullNorZero() && Entity.PlantId.IsNotNullNorZero())
          {
            var supplierPlant = PlantModel.Entity.SupplierPlants.Where(x => !x.IsDeleted).FirstOrDefault();

            if (supplierPlant != null)
            {
              var productSupplierReference = dbContext.ProductSupplierReferences.Where(x => !x.IsDeleted && x.ProductId == ProductModel.Entity.Id && x.SupplierId == supplierPlant.SupplierId).FirstOrDefault();
              return productSupplierReference?.Reference;
            }
          }
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Finds the product through the order row, then the product's first non-deleted BOM component,
    /// and returns the pallet type Code and Description1 joined with " - ". productId stays 0 when
    /// neither order row is set, which skips the BOM lookup.
    /// </summary>
    public string PalletTypeDescription
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          var productId = 0;
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.SalesOrderRows.Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
          }
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
          }

          if (productId.IsNotNullNorZero())
          {
            var bomComponent = dbContext.BomComponents.Include("BomRouting.PalletType").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            if (bomComponent != null && bomComponent.BomRouting.PalletType != null)
            {
              return bomComponent.BomRouting.PalletType.Code + " - " + bomComponent.BomRouting.PalletType.Description1;
            }
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Opens a context and delegates to the static GetUdcNumber, which GetTotalM3 also calls with a
    /// context it already holds.
    /// </summary>
    public int UdcNumber
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return GetUdcNumber(Entity, dbContext);
        }
      }
    }

    /// <summary>
    /// ConaiWeight (0 when null) divided by 100000 and multiplied by ShippingQuantity: 500 and 2000
    /// give 500 / 100000 × 2000 = 10. Requires an order row, since ProductModel is null without
    /// one.
    /// </summary>
    public decimal WeightQ => (ProductModel.Entity.ConaiWeight ?? decimal.Zero) / 100000 * Entity.ShippingQuantity;

    public decimal TotalM3
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return GetTotalM3(Entity, dbContext);
        }
      }
    }

    /// <summary>
    /// Returns zero for a null delivery or context. Otherwise the pallet volume is height × length
    /// × width from the BOM routing, each divided by 1000 with null read as 0, times GetUdcNumber:
    /// 1200, 800 and 1500 give 1.2 × 0.8 × 1.5 = 1.44, and 3 pallets give 4.32.
    /// </summary>
    public static decimal GetTotalM3(Delivery delivery, ErpDatabaseContainer dbContext)
    {
      if (delivery == null || dbContext == null)
      {
        return decimal.Zero;
      }

      var productId = 0;
      // The sales row is tried first. The product id lookups use First, so the referenced row must
      // exist.
      if (delivery.SalesOrderRowId.IsNotNullNorZero())
      {
        productId = dbContext.SalesOrderRows.Where(x => x.Id == delivery.SalesOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
      }
      else if (delivery.ProductionOrderRowId.IsNotNullNorZero())
      {
        productId = dbContext.ProductionOrderRows.Where(x => x.Id == delivery.ProductionOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
      }

      if (productId.IsNotNullNorZero())
      {
        var bomComponent = dbContext.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
        // Any missing pallet size makes the volume zero, because that factor becomes 0.
        if (bomComponent != null)
        {
          decimal height = bomComponent.BomRouting.PalletOverallHeight.GetValueOrDefault() / 1000m;
          decimal width = bomComponent.BomRouting.PalletOverallWidth.GetValueOrDefault() / 1000m;
          decimal length = bomComponent.BomRouting.PalletOverallLength.GetValueOrDefault() / 1000m;
          decimal palletM3 = height * length * width;
          return palletM3 * GetUdcNumber(delivery, dbContext);
        }
      }
      return decimal.Zero;
    }

    /// <summary>
    /// Returns the number of pallets needed for ShippingQuantity, rounded up: 250 with a
    /// QuantityPerPallet of 100 gives 2.5 and then 3. It returns zero when there is no order row,
    /// no BOM component or no quantity per pallet, and when the quantity per pallet is zero.
    /// </summary>
    public static int GetUdcNumber(Delivery delivery, ErpDatabaseContainer dbContext)
    {
      var productId = 0;
      if (delivery.SalesOrderRowId.IsNotNullNorZero())
      {
        productId = dbContext.SalesOrderRows.Where(x => x.Id == delivery.SalesOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
      }
      else if (delivery.ProductionOrderRowId.IsNotNullNorZero())
      {
        productId = dbContext.ProductionOrderRows.Where(x => x.Id == delivery.ProductionOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
      }

      if (productId.IsNotNullNorZero())
      {
        var bomComponent = dbContext.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
        if (bomComponent != null && bomComponent.BomRouting.QuantityPerPallet.HasValue)
        {
          // Checked before dividing, because decimal division by zero throws
          // DivideByZeroException.
          if (bomComponent.BomRouting.QuantityPerPallet.IsNullOrZero())
          {
            return 0;
          }
          decimal shippingQuantity = delivery.ShippingQuantity;
          // Convert.ToInt32 throws OverflowException if the rounded count does not fit in an int.
          return Convert.ToInt32(Math.Ceiling(shippingQuantity / bomComponent.BomRouting.QuantityPerPallet.Value));
        }
      }
      return 0;
    }

    /// <summary>
    /// The value on the production order row routing wins, then the BOM routing's, then zero. For a
    /// sales row the paired production row is used only when the sales order is locked; a
    /// production row uses its own id directly.
    /// </summary>
    public decimal QuantityPerPallet
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          var productId = 0;
          var productionOrderRowId = 0;
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == Entity.SalesOrderRowId).Include("Order").First();
            productId = salesOrderRow.ProductId;
            if (salesOrderRow.Order.IsLocked)
            {
              // DefaultIfEmpty(0) makes First return 0 instead of throwing when the locked order
              // has no matching row, and that 0 skips the routing lookup below.
              productionOrderRowId = dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == salesOrderRow.SalesOrderId && x.RowNumber == salesOrderRow.RowNumber && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).First();
            }
          }
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId.Value).Select(x => x.ProductId).First();
            productionOrderRowId = Entity.ProductionOrderRowId.Value;
          }

          if (productionOrderRowId.IsNotNullNorZero())
          {
            // Takes the first routing with a non-null value. A stored zero falls through to the
            // BOM value.
            var value = dbContext.ProductionOrderRowRoutings.Where(x => x.ProductionOrderRowId == productionOrderRowId && x.QuantityPerPallet != null && x.QuantityPerPallet != null && !x.IsDeleted)
                                                            .Select(x => x.QuantityPerPallet).DefaultIfEmpty(0).First();
            if (value.IsNotNullNorZero())
            {
              return value.Value;
            }
          }

          if (productId.IsNotNullNorZero())
          {
            var bomComponent = dbContext.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            if (bomComponent != null)
            {
              // A BOM routing without a quantity per pallet returns 0 here and ends the lookup.
              return bomComponent.BomRouting.QuantityPerPallet ?? decimal.Zero;
            }
          }

          return decimal.Zero;
        }
      }
    }

    /// <summary>
    /// Joins the width and length of the BOM routing with " x ". A null size is interpolated as
    /// empty text, so a missing width gives " x 800".
    /// </summary>
    public string PalletDimensions
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          var productId = 0;
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.SalesOrderRows.Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
          }
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
          }

          if (productId.IsNotNullNorZero())
          {
            var bomComponent = dbContext.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            if (bomComponent != null)
            {
              return $"{bomComponent.BomRouting.PalletOverallWidth} x {bomComponent.BomRouting.PalletOverallLength}";
            }
          }
          return string.Empty;
        }
      }
    }

    public string Pallet3Dimensions
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          var productId = 0;
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.SalesOrderRows.Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
          }
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            productId = dbContext.ProductionOrderRows.Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().Select(x => x.ProductId).First();
          }

          if (productId.IsNotNullNorZero())
          {
            var bomComponent = dbContext.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
            if (bomComponent != null)
            {
              // Needs width and length and adds height only when it is set: 1200, 800 and 1500
              // give "1200 x 800 x 1500", no height gives "1200 x 800", and a missing width or
              // length gives an empty string.
              if (bomComponent.BomRouting.PalletOverallWidth.HasValue)
              {
                if (bomComponent.BomRouting.PalletOverallLength.HasValue)
                {
                  if (bomComponent.BomRouting.PalletOverallHeight.HasValue)
                  {
                    return $"{bomComponent.BomRouting.PalletOverallWidth} x {bomComponent.BomRouting.PalletOverallLength} x {bomComponent.BomRouting.PalletOverallHeight}";
                  }
                  return $"{bomComponent.BomRouting.PalletOverallWidth} x {bomComponent.BomRouting.PalletOverallLength}";
                }
              }
            }
          }
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// Loads the parent order row's deliveries with Include and counts the non-deleted ones in
    /// memory. It is true only for a count of exactly one, and false when the delivery has no order
    /// row. A delivery not yet saved is not in that count.
    /// </summary>
    public bool IsTheOnlyDelivery
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            var salesOrderRow = dbContext.SalesOrderRows.Include("Deliveries").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().First();
            return salesOrderRow.Deliveries.Where(x => !x.IsDeleted).Count() == 1;
          }

          if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            var productionOrderRow = dbContext.ProductionOrderRows.Include("Deliveries").Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();
            return productionOrderRow.Deliveries.Where(x => !x.IsDeleted).Count() == 1;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Returns a new, uncached model on each read: the paired production row of a locked sales
    /// order, or the delivery's own non-deleted production row, or null otherwise. The model is not
    /// disposed here, so the caller holds it.
    /// </summary>
    public ProductionOrderRowModel StockProductionOrderRowModel
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            var salesOrderRow = dbContext.SalesOrderRows.Include("Product").Include("Order").Include("Deliveries").Include("Deliveries.ProductTransactionRows").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().First();
            if (salesOrderRow.Order.IsLocked)
            {
              var productionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted && x.ProductionOrderId == salesOrderRow.SalesOrderId && x.RowNumber == salesOrderRow.RowNumber).AsNoTracking().FirstOrDefault();
              if (productionOrderRow != null)
              {
                return new ProductionOrderRowModel(productionOrderRow);
              }
            }
          }
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted && x.Id == Entity.ProductionOrderRowId).AsNoTracking().FirstOrDefault();
            if (productionOrderRow != null)
            {
              return new ProductionOrderRowModel(productionOrderRow);
            }
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Cache for StockQuantity; null means not computed yet. A path that leaves it null returns 0
    /// and queries again on the next read.
    /// </summary>
    private decimal? _stockQuantity = null;
    public decimal StockQuantity
    {
      get
      {
        if (_stockQuantity == null)
        {
          using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            if (Entity.SalesOrderRowId.IsNotNullNorZero())
            {
              var salesOrderRow = dbContext.SalesOrderRows.Include("Product").Include("Order").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().First();
              // For a locked sales order, the stock is the paired production row's produced
              // quantity minus its shipped quantity from the stocks report, each null read as 0:
              // 500 produced and 320 shipped give 180. For an unlocked order it is the product's
              // administrative stock.
              if (salesOrderRow.Order.IsLocked)
              {
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted && x.ProductionOrderId == salesOrderRow.SalesOrderId && x.RowNumber == salesOrderRow.RowNumber).AsNoTracking().FirstOrDefault();
                if (productionOrderRow != null)
                {
                  using (ProductionOrderRowModel model = new ProductionOrderRowModel(productionOrderRow))
                  {
                    decimal produced = model.StocksReportProducedQuantity.GetValueOrDefault();
                    decimal shipped = model.StocksReportShippingQuantity.GetValueOrDefault();

                    _stockQuantity = produced - shipped;
                  }
                  // Returns at once. When the locked order has no paired production row, both
                  // branches are skipped, the cache stays null and 0 is returned.
                  return _stockQuantity.GetValueOrDefault();
                }
              }
              else
              {
                using (ProductModel model = new ProductModel(salesOrderRow.Product))
                {
                  _stockQuantity = model.AdministrativeStock;
                }
              }
            }
            else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
            {
              // A production row uses its own stocks report values when its order is locked, and
              // the product's administrative stock otherwise. Including Product and Order lets
              // ProductModel and IsLocked read them from the detached entity.
              var productionOrderRow = dbContext.ProductionOrderRows.Include("Product").Include("Order").Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();
              if (productionOrderRow.Order.IsLocked)
              {
                using (ProductionOrderRowModel model = new ProductionOrderRowModel(productionOrderRow))
                {
                  decimal produced = model.StocksReportProducedQuantity.GetValueOrDefault();
                  decimal shipped = model.StocksReportShippingQuantity.GetValueOrDefault();

                  _stockQuantity = produced - shipped;
                }
                return _stockQuantity.GetValueOrDefault();
              }
              using (ProductModel model = new ProductModel(productionOrderRow.Product))
              {
                _stockQuantity = model.AdministrativeStock;
              }
            }
          }
        }
        return _stockQuantity.GetValueOrDefault();
      }
    }

    /// <summary>
    /// Cache for ProductionOrderRowId. Only a non-null result is kept, so a sales row without a
    /// locked pair queries again on each read.
    /// </summary>
    private int? _productionOrderRowId = null;
    public int? ProductionOrderRowId
    {
      get
      {
        if (!_productionOrderRowId.HasValue)
        {
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
              var salesOrderRow = dbContext.SalesOrderRows.Include("Order").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().First();
              if (salesOrderRow.Order.IsLocked)
              {
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted && x.ProductionOrderId == salesOrderRow.SalesOrderId && x.RowNumber == salesOrderRow.RowNumber).AsNoTracking().FirstOrDefault();
                if (productionOrderRow != null)
                {
                  _productionOrderRowId = productionOrderRow.Id;
                }
              }
            }
          }
          else
          {
            // With no sales row id, the delivery's own ProductionOrderRowId is returned, which may
            // be null.
            _productionOrderRowId = Entity.ProductionOrderRowId;
          }
        }
        return _productionOrderRowId;
      }
    }

    /// <summary>
    /// True when the resolved production row, whether direct or paired through a locked sales
    /// order, has any non-deleted routing status row. The context is opened even when there is no
    /// production row.
    /// </summary>
    public bool HasStatus
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          if (ProductionOrderRowId.IsNotNullNorZero())
          {
            return dbContext.ProductionOrderRowRoutingStatus.Where(x => x.ProductionOrderRowId == ProductionOrderRowId.Value && !x.IsDeleted).Any();
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Returns text rather than a date: the status StartTime when the chosen status has no child,
    /// "Produced" when it has one, "No Status Data" when no status matches, "NotLocked" for an
    /// unlocked order, and empty when no production row is found. A sales row takes the
    /// last-machine status; a production row takes the first other one.
    /// </summary>
    public string FirstScheduledProduction
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            var salesOrderRow = dbContext.SalesOrderRows.Include("Order").Include("Order.ProductionOrderRows").Include("Order.ProductionOrderRows.ProductionOrderRowRoutings").Where(x => x.Id == Entity.SalesOrderRowId).AsNoTracking().First();
            // The paired production row is found among the order's loaded ProductionOrderRows by
            // row number before the lock check, but it is used only when the order is locked.
            var prodOrderRow = salesOrderRow.Order.ProductionOrderRows.FirstOrDefault(x => x.RowNumber == salesOrderRow.RowNumber && !x.IsDeleted);
            if (salesOrderRow.Order.IsLocked)
            {
              if (prodOrderRow != null)
              {
                // Any and FirstOrDefault each enumerate statuses, so if GetStatusModels returns a
                // deferred sequence it is evaluated twice.
                IEnumerable<ProductionOrderRowRoutingStatusModel> statuses = ProductionOrderRowRoutingStatusModel.GetStatusModels(prodOrderRow.Id, false);
                if (statuses.Any())
                {
                  var lastStatus = statuses.FirstOrDefault(x => x.Entity.IsLastMachine);
                  if (lastStatus != null)
                  {
                    if (!lastStatus.HasChild)
                    {
                      // ToString formats with the current culture. If StartTime is a nullable
                      // value without a value, this gives an empty string.
                      return lastStatus.Entity.StartTime.ToString();
                    }
                    return "Produced";
                  }
                }
                return "No Status Data";
              }
              return string.Empty;
            }
            return "NotLocked";
          }
          
          else if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            // Unlike the sales branch, this query filters out a deleted production row, and the
            // getter returns empty when no row is found.
            var productionOrderRow = dbContext.ProductionOrderRows.Include("Order").Include("ProductionOrderRowRoutings").Where(x => !x.IsDeleted && x.Id == Entity.ProductionOrderRowId).AsNoTracking().FirstOrDefault();
            if (productionOrderRow != null)
            {
              if (productionOrderRow.Order.IsLocked)
              {
                IEnumerable<ProductionOrderRowRoutingStatusModel> statuses = ProductionOrderRowRoutingStatusModel.GetStatusModels(productionOrderRow.Id, false);
                if (statuses.Any())
                {
                  var firstStatus = statuses.FirstOrDefault(x => !x.Entity.IsLastMachine);
                  if (firstStatus != null)
                  {
                    if (!firstStatus.HasChild)
                    {
                      return firstStatus?.Entity.StartTime.ToString();
                    }
                    return "Produced";
                  }
                }
                return "No Status Data";
              }
              return "NotLocked";
            }
            return string.Empty;
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Read from the cached order row model's Order, sales row first. The cached query's
    /// Order.Customer include is what loads Order.
    /// </summary>
    public string OrderDocumentNumber
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.Entity.Order.DocumentNumber;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          return ProductionOrderRowModel.Entity.Order.DocumentNumber;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Zero when the delivery has no order row.
    /// </summary>
    public int RowNumber
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.Entity.RowNumber;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          return ProductionOrderRowModel.Entity.RowNumber;
        }
        return 0;
      }
    }

    /// <summary>
    /// Null when the delivery has no order row.
    /// </summary>
    public DateTime? OrderDate
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.Entity.Order.Date;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          return ProductionOrderRowModel.Entity.Order.Date;
        }
        return null;
      }
    }

    /// <summary>
    /// A sales row always uses the destination, so DestinationId must be set. A production row
    /// tries the plant, then the destination, then the deposit's Description. This order differs
    /// from CityFullName, which tries the destination before the plant.
    /// </summary>
    public string HolderDestinationFullName
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return DestinationModel.FullName;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          if (Entity.PlantId.IsNotNullNorZero())
          {
            return PlantModel.FullName;
          }
          if (Entity.DestinationId.IsNotNullNorZero())
          {
            return DestinationModel.FullName;
          }
          if (Entity.DepositId.IsNotNullNorZero())
          {
            return HolderDeposit.Description;
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Same priority as HolderDestinationFullName, returning the Address of the chosen holder.
    /// </summary>
    public string HolderDestinationAddress
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return DestinationModel.Entity.Address;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          if (Entity.PlantId.IsNotNullNorZero())
          {
            return PlantModel.Entity.Address;
          }
          if (Entity.DestinationId.IsNotNullNorZero())
          {
            return DestinationModel.Entity.Address;
          }
          if (Entity.DepositId.IsNotNullNorZero())
          {
            return HolderDeposit.Address;
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Delegates to the order row model's FullName, sales row first. Empty when there is no order
    /// row.
    /// </summary>
    public string FullName
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.FullName;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          return ProductionOrderRowModel.FullName;
        }
        return string.Empty;
      }
    }

    private OrderRowModel _orderRowModel;

    public OrderRowModel OrderRowModel
    {
      get
      {
        // Caches an OrderRowModel wrapping an OrderRow built from the sales row entity, or else
        // from the production row entity. It stays null and checks again on each read while
        // neither exists.
        if (_orderRowModel == null)
        {
          // Reading SalesOrderRowModel here also loads and caches it.
          if (SalesOrderRowModel != null)
          {
            _orderRowModel = new OrderRowModel(new OrderRow(SalesOrderRowModel.Entity));
          }
          else if (ProductionOrderRowModel != null)
          {
            _orderRowModel = new OrderRowModel(new OrderRow(ProductionOrderRowModel.Entity));
          }
        }
        return _orderRowModel;
      }
    }

    /// <summary>
    /// Sales row first, then production row, then an empty string.
    /// </summary>
    public string DeliveriesFullName
    {
      get
      {
        if (SalesOrderRowModel != null)
        {
          return SalesOrderRowModel.DeliveriesFullName;
        }
        if (ProductionOrderRowModel != null)
        {
          return ProductionOrderRowModel.DeliveriesFullName;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Returns Name1 of the order's customer, which the cached row query loads through its
    /// Order.Customer include.
    /// </summary>
    public string DeliveryHolderName1
    {
      get
      {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          if (Entity.SalesOrderRowId.IsNotNullNorZero())
          {
            return SalesOrderRowModel.Entity.Order.Customer.Name1;
          }
          if (Entity.ProductionOrderRowId.IsNotNullNorZero())
          {
            return ProductionOrderRowModel.Entity.Order.Customer.Name1;
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Sales row first, then production row, then an empty string.
    /// </summary>
    public string ProductFullName
    {
      get
      {
        if (SalesOrderRowModel != null)
        {
          return SalesOrderRowModel.ProductFullName;
        }
        if (ProductionOrderRowModel != null)
        {
          return ProductionOrderRowModel.ProductFullName;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Requires a sales order row, since SalesOrderRowModel is null otherwise.
    /// </summary>
    public string ProductCustomerReference => SalesOrderRowModel.ProductCustomerReference;

    /// <summary>
    /// Destination first, then plant. A deposit is not considered, so a delivery with only a
    /// deposit gives an empty string.
    /// </summary>
    public string DestinationFullName
    {
      get
      {
        if (DestinationModel != null)
        {
          return DestinationModel.FullName;
        }
        if (PlantModel != null)
        {
          return PlantModel.FullName;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Requires a sales order row, like ProductCustomerReference.
    /// </summary>
    public string SalesOrderRowFullName => SalesOrderRowModel.DeliveriesFullName;

    /// <summary>
    /// Sales row first, then production row; zero when there is neither. InternalDepositsStock
    /// below follows the same order.
    /// </summary>
    public decimal ExternalDepositsStock
    {
      get
      {
        if (SalesOrderRowModel != null)
        {
          return SalesOrderRowModel.ExternalDepositsStock;
        }
        if (ProductionOrderRowModel != null)
        {
          return ProductionOrderRowModel.ExternalDepositsStock;
        }
        return decimal.Zero;
      }
    }

    public decimal InternalDepositsStock
    {
      get
      {
        if (SalesOrderRowModel != null)
        {
          return SalesOrderRowModel.InternalDepositsStock;
        }
        if (ProductionOrderRowModel != null)
        {
          return ProductionOrderRowModel.InternalDepositsStock;
        }
        return decimal.Zero;
      }
    }

    /// <summary>
    /// A selection flag held only in this model; it is not stored on the entity.
    /// </summary>
    private bool _isChecked;

    public bool IsChecked
    {
      get { return _isChecked; }
      set
      {
        _isChecked = value;
        NotifyPropertyChanged(nameof(IsChecked));
      }
    }

    /// <summary>
    /// The setter keeps the stored time of day and takes only the date from value. It then writes
    /// the result to the database at once through its own context, bypassing Save. When the stored
    /// value already matches, no SaveChanges happens.
    /// </summary>
    public DateTime ShippingDateReport
    {
      get { return Entity.ShippingDate; }
      set
      {
        // Seconds are kept but milliseconds are dropped, because this constructor takes whole
        // seconds.
        Entity.ShippingDate = new DateTime(value.Year, value.Month, value.Day, Entity.ShippingDate.Hour, Entity.ShippingDate.Minute, Entity.ShippingDate.Second);
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Delivery delivery = dbContext.Deliveries.First(x => x.Id == Entity.Id);
          // ShippingDateReport reads the Entity.ShippingDate just updated above, so this compares
          // the stored value with the new one.
          if (delivery.ShippingDate != ShippingDateReport)
          {
            delivery.ShippingDate = ShippingDateReport;
            dbContext.SaveChanges();
          }
        }
        NotifyPropertyChanged(nameof(ShippingDateReport));
      }
    }

    /// <summary>
    /// Mirror of ShippingDateReport: keeps the stored date, takes the hour, minute and second from
    /// value, and saves at once when the stored value differs. Setting 14:30:45 on a delivery due
    /// at 09:00 stores the same day at 14:30:45.
    /// </summary>
    public DateTime ShippingTimeReport
    {
      get { return Entity.ShippingDate; }
      set
      {
        Entity.ShippingDate = new DateTime(Entity.ShippingDate.Year, Entity.ShippingDate.Month, Entity.ShippingDate.Day, value.Hour, value.Minute, value.Second);
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          Delivery delivery = dbContext.Deliveries.First(x => x.Id == Entity.Id);
          if (delivery.ShippingDate != ShippingTimeReport)
          {
            delivery.ShippingDate = ShippingTimeReport;
            dbContext.SaveChanges();
          }
          NotifyPropertyChanged(nameof(ShippingTimeReport));
        }
      }
    }

    /// <summary>
    /// Uses the delivery's own price unless it is null or zero. Then it falls back to the sales
    /// row's price, or for a production row to the price on SalesOrderRowModelAsync's row when that
    /// model exists. A delivery price of 0 with 12.5 on the sales row returns 12.5; with no
    /// fallback, 0 is returned.
    /// </summary>
    public decimal Price
    {
      get
      {
        if (Entity.Price.IsNullOrZero() && Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.Entity.Price;
        }
        if (Entity.Price.IsNullOrZero() && Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          if (ProductionOrderRowModel.SalesOrderRowModelAsync != null)
          {
            return ProductionOrderRowModel.SalesOrderRowModelAsync.Entity.Price;
          }
        }
        return Entity.Price.GetValueOrDefault();
      }
    }

    /// <summary>
    /// Same source order as Price: the sales row model, then the production row's
    /// SalesOrderRowModelAsync, else 0.
    /// </summary>
    public int ParsedPriceDecimalsNumber
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.ParsedPriceDecimalsNumber;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          if (ProductionOrderRowModel.SalesOrderRowModelAsync != null)
          {
            return ProductionOrderRowModel.SalesOrderRowModelAsync.ParsedPriceDecimalsNumber;
          }
        }
        return 0;
      }
    }

    /// <summary>
    /// Same source order as Price, returning the sales row's Quantity, or zero when no sales row
    /// can be reached.
    /// </summary>
    public decimal SalesOrderRowQuantity
    {
      get
      {
        if (Entity.SalesOrderRowId.IsNotNullNorZero())
        {
          return SalesOrderRowModel.Entity.Quantity;
        }
        if (Entity.ProductionOrderRowId.IsNotNullNorZero())
        {
          if (ProductionOrderRowModel.SalesOrderRowModelAsync != null)
          {
            return ProductionOrderRowModel.SalesOrderRowModelAsync.Entity.Quantity;
          }
        }
        return decimal.Zero;
      }
    }

    /// <summary>
    /// Only for sales rows with a non-zero shipping quantity, so a delivery on a production row
    /// gets null. Product sizes and grammage count as 0 when null, and GetQuantityM2 does the
    /// conversion.
    /// </summary>
    public decimal? ShippingQuantityM2
    {
      get
      {
        if (SalesOrderRowModel != null && Entity.ShippingQuantity.IsNotNullNorZero())
        {
          var productId = SalesOrderRowModel.Entity.ProductId;
          var mainMeasureUnitId = SalesOrderRowModel.Product.MainMeasureUnitId;
          var dimension1 = SalesOrderRowModel.Product.Dimension1 ?? decimal.Zero;
          var dimension2 = SalesOrderRowModel.Product.Dimension2 ?? decimal.Zero;
          var grammage = SalesOrderRowModel.Product.Grammage ?? 0;
          return GetQuantityM2(productId, mainMeasureUnitId, dimension1, dimension2, grammage, Entity.ShippingQuantity);
        }
        return null;
      }
    }

    /// <summary>
    /// Applies the same conversion to the main quantity on the linked outbound transaction row.
    /// ProductTransactionRowModel is queried again on each reference, so one read issues several
    /// queries.
    /// </summary>
    public decimal? SendedQuantityM2
    {
      get
      {
        if (ProductTransactionRowModel != null && ProductTransactionRowModel.Entity.MainQuantity.IsNotNullNorZero())
        {
          return GetQuantityM2
            (ProductTransactionRowModel.Entity.ProductId
            , ProductTransactionRowModel.Entity.MainMeasureUnitId
            , ProductTransactionRowModel.Entity.Dimension1
            , ProductTransactionRowModel.Entity.Dimension2
            , ProductTransactionRowModel.Entity.Grammage ?? 0
            , ProductTransactionRowModel.Entity.MainQuantity
            );
        }
        return null;
      }
    }

    /// <summary>
    /// With the gross m² setting on and a main unit of type Unit, the quantity is multiplied by
    /// what GetM2UnitFromProduct returns for the product: 40 units at 0.75 give 30. When that
    /// factor is 0, the unit has another type or the setting is off, MeasureUnitsHelpers.TryConvert
    /// converts to SquareMeter and its out value is returned.
    /// </summary>
    private static decimal GetQuantityM2(int productId, int mainMeasureUnitId, decimal dimension1, decimal dimension2, int grammage, decimal quantity)
    {
      decimal quantityM2;
      if (BomModel.ShouldUseGrossM2Unit)
      {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          var measureUnit = dbContext.MeasureUnits.Where(x => x.Id == mainMeasureUnitId).AsNoTracking().FirstOrDefault();
          if (measureUnit != null && measureUnit.Type == (int)MeasureUnitTypeEnum.Unit)
          {
            var units = BomModel.GetM2UnitFromProduct(productId, dbContext);
            if (units != decimal.Zero)
            {
              return quantity * units;
            }
          }
        }
      }
      MeasureUnitsHelpers.TryConvert(productId, mainMeasureUnitId, MeasureUnitTypeEnum.SquareMeter, dimension1, dimension2, grammage, quantity, out quantityM2);
      return quantityM2;
    }
    
    /// <summary>
    /// On an entity whose IsNew is true, OriginalDate follows every change, so both dates start
    /// equal. When IsNew is false, OriginalDate keeps its value and only ShippingDate moves.
    /// </summary>
    public DateTime ShippingDate
    {
      get
      {
        return Entity.ShippingDate;
      }
      set
      {
        Entity.ShippingDate = value;
        if (Entity.IsNew)
        {
          Entity.OriginalDate = value;
        }
        NotifyPropertyChanged(nameof(ShippingDate));
      }
    }

    /// <summary>
    /// Replaces only the date and goes through ShippingDate, so the OriginalDate rule and the
    /// notification apply. The getter returns the full value for the binding to format, and
    /// milliseconds are dropped.
    /// </summary>
    public DateTime ShippingDateDatePart
    {
      get
      {
        return ShippingDate;
      }
      set
      {
        ShippingDate = new DateTime(value.Year, value.Month, value.Day, ShippingDate.Hour, ShippingDate.Minute, ShippingDate.Second);
      }
    }

    /// <summary>
    /// Replaces only the time of day through ShippingDate, keeping hour, minute and second from
    /// value and dropping milliseconds.
    /// </summary>
    public DateTime ShippingDateTimePart
    {
      get
      {
        return ShippingDate;
      }
      set
      {
        ShippingDate = new DateTime(ShippingDate.Year, ShippingDate.Month, ShippingDate.Day, value.Hour, value.Minute, value.Second);
      }
    }

    /// <summary>
    /// Combines the shipping day with the stored MaxLoadTime hours and minutes, with seconds set to
    /// 0; the setter stores hour, minute and second. Setting 14:30:45 stores 14:30:45, and reading
    /// gives the shipping day at 14:30:00. No change notification is raised.
    /// </summary>
    public DateTime? MaxLoadTimeDateTime
    {
      get
      {
        if (Entity.MaxLoadTime.HasValue)
        {
          return new DateTime(ShippingDate.Year, ShippingDate.Month, ShippingDate.Day, Entity.MaxLoadTime.Value.Hours, Entity.MaxLoadTime.Value.Minutes, 0);
        }
        return null;
      }
      set
      {
        if (value.HasValue)
        {
          Entity.MaxLoadTime = new TimeSpan(value.Value.Hour, value.Value.Minute, value.Value.Second);
        }
        else
        {
          Entity.MaxLoadTime = null;
        }
      }
    }

    /// <summary>
    /// The week number as computed by Utility.GetWeekFromDatetime, recomputed on each read.
    /// </summary>
    public int WeekFromShippingDate => Utility.GetWeekFromDatetime(ShippingDate);

    /// <summary>
    /// Builds a new model from DeliveryModeId on every read, using a context that is disposed as
    /// the getter returns.
    /// </summary>
    public DeliveryModeModel DeliveryModeModel
    {
      get
      {
        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          DeliveryModeModel deliveryModel = new DeliveryModeModel(Entity.DeliveryModeId, db);
          return deliveryModel;
        }
      }
    }

    /// <summary>
    /// The parameterless form leaves the entity to the base class. The optional-entity form below
    /// substitutes a new Delivery for null, and the id form loads through the base with the given
    /// includes.
    /// </summary>
    public DeliveryModel() { }
    public DeliveryModel(int deliveryId, ErpDatabaseContainer dbContext, List<string> includes) : base(deliveryId, dbContext, includes) { }

    public DeliveryModel(Delivery entity = null) : base(entity ?? new Delivery()) { }

    /// <summary>
    /// Does nothing unless the setting is on and no quote or contract applies. A missing customer
    /// is taken from the first non-deleted customer linked to the delivery's destination, or 0 when
    /// there is none. A null date is passed as the default DateTime for both date arguments, and
    /// the catalog lookup's out value is discarded.
    /// </summary>
    public void CalculatePrice(decimal quantity, int productId, int currencyId, bool hasQuoteOrContract, int? customerId = null, DateTime? date = null)
    {
      if (ShouldDeliveryCalculatePrice && !hasQuoteOrContract)
      {
        if (customerId.IsNullOrZero())
        {
          using (var model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            customerId = model.CustomersDestinations.Where(x => x.DestinationId == Entity.DestinationId && !x.IsDeleted).Select(x => x.CustomerId).DefaultIfEmpty(0).FirstOrDefault();
          }
        }
        Entity.Price = SalesCatalogRowHelper.GetSalesCatalogRowLotPrice(customerId.GetValueOrDefault(), Entity.DestinationId, currencyId, productId, quantity, out _, date.GetValueOrDefault(), date.GetValueOrDefault());
      }
    }

    /// <summary>
    /// Gets the <see cref="TripRowModel"/> associated with a delivery
    /// </summary>
    /// <remarks>Populates product, quantities and destination data</remarks>
    /// <param name="deliveryId">The ID of the <see cref="Delivery"/> whose row will be returned</param>
    /// <returns>The <see cref="TripRowModel"/> associated with the <see cref="Delivery"/></returns>
    public static TripRowModel GetTripRowModel(int deliveryId)
    {
      // Both overloads create an unsaved TripRow and let PopulateTripRowModel fill it from the
      // stored delivery, so edits on a DeliveryModel that are not yet saved are not reflected.
      var model = new TripRowModel(new TripRow());
      PopulateTripRowModel(deliveryId, model);
      return model;
    }

    /// <summary>
    /// Gets the <see cref="TripRowModel"/> associated with a delivery
    /// </summary>
    /// <remarks>Populates product, quantities and destination data</remarks>
    /// <param name="deliveryModel">The <see cref="DeliveryModel"/> whose row will be returned</param>
    /// <returns>The <see cref="TripRowModel"/> associated with the <see cref="DeliveryModel"/></returns>
    public static TripRowModel GetTripRowModel(DeliveryModel deliveryModel)
    {
      var tripRowModel = new TripRowModel(new TripRow());
      PopulateTripRowModel(deliveryModel.Entity.Id, tripRowModel);
      return tripRowModel;
    }

    /// <summary>
    /// Opens a context just for this call. With shouldSave false, the added delivery stays in a
    /// context that is disposed on return, so nothing is stored.
    /// </summary>
    public static Delivery GetDeliveryFromTripRow(int transactionTypeId, int? productionOrderRowId, TripRow tripRow, bool shouldSave = true)
    {
      using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        return GetDeliveryFromTripRow(transactionTypeId, productionOrderRowId, tripRow, model, shouldSave);
      }
    }

    public static Delivery GetDeliveryFromTripRow(int transactionTypeId, int? productionOrderRowId, TripRow tripRow, ErpDatabaseContainer dbContext, bool shouldSave = true)
    {
      // The new delivery gets today for both dates and copies holder, destination, plant, mode and
      // product from the trip row. Convert.ToInt32 rounds a fractional quantity to the nearest
      // integer with ties to even: 2.5 becomes 2 and 3.5 becomes 4.
      var delivery = new Delivery()
      {
        ProductionOrderRowId = productionOrderRowId,
        DeliveryModeId = tripRow.DeliveryModeId,
        DepositId = tripRow.HolderDepositId,
        DestinationId = tripRow.DestinationId,
        PlantId = tripRow.PlantId,
        TransactionTypeId = transactionTypeId,
        OriginalDate = DateTime.Today,
        ShippingDate = DateTime.Today,
        ShippingQuantity = Convert.ToInt32(tripRow.ShippingQuantity),
        ProductId = tripRow.ProductId
      };

      if (productionOrderRowId.HasValue)
      {
        // Sequence continues after the highest non-deleted delivery of the same production row.
        // The -1 seed makes the first delivery 0, and existing 0, 1 and 2 give 3. Without a
        // production row, Sequence keeps its default.
        delivery.Sequence = dbContext.Deliveries.Where(x => x.ProductionOrderRowId == productionOrderRowId.Value && !x.IsDeleted).Select(x => x.Sequence).DefaultIfEmpty(-1).Max() + 1;
      }

      // The delivery is added to the given context either way. With shouldSave false, a later
      // SaveChanges by the caller stores it.
      dbContext.Deliveries.Add(delivery);
      if (shouldSave)
      {
        dbContext.SaveChanges();
      }
      return delivery;
    }

    /// <summary>
    /// Reloads the delivery by id together with both order rows; First throws when the id does not
    /// exist.
    /// </summary>
    public static void PopulateTripRowModel(int deliveryId, TripRowModel tripRowModel)
    {
      using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        Delivery delivery = dbContext.Deliveries.Include("SalesOrderRow").Include("ProductionOrderRow").Where(x => x.Id == deliveryId).First();

        // Distance comes from the destination, else the plant, else the deposit. It is 0 when the
        // chosen row is missing or its Distance is null.
        decimal distance = delivery.DestinationId.HasValue
          ? dbContext.Destinations.Where(x => x.Id == delivery.DestinationId).FirstOrDefault()?.Distance ?? decimal.Zero
          : delivery.PlantId.HasValue
            ? dbContext.Plants.Where(x => x.Id == delivery.PlantId).FirstOrDefault()?.Distance ?? decimal.Zero
            : delivery.DepositId.HasValue
              ? dbContext.Deposits.Where(x => x.Id == delivery.DepositId).FirstOrDefault()?.Distance ?? decimal.Zero
              : decimal.Zero;
        SupplierPlant supplierPlant = (dbContext.SuppliersPlants.Include("Supplier").Where(x => !x.IsDeleted && x.PlantId == delivery.PlantId).FirstOrDefault());

        tripRowModel.Entity.DeliveryId = delivery.Id;
        tripRowModel.Entity.ShippingQuantity = delivery.ShippingQuantity;
        tripRowModel.Entity.DestinationId = delivery.DestinationId;
        tripRowModel.Entity.PlantId = delivery.PlantId;
        tripRowModel.Entity.HolderDepositId = delivery.DepositId;
        tripRowModel.Entity.DeliveryModeId = delivery.DeliveryModeId;
        // DepositId is set on the model rather than on the entity, and
        // _getPopulateTripRowModelDepositId chooses it.
        tripRowModel.DepositId = _getPopulateTripRowModelDepositId(delivery, dbContext);
        tripRowModel.Entity.Distance = distance;
        // The delivery's own ProductId wins. Otherwise the order rows supply it, and when both are
        // set the production row's product is kept because it is assigned last.
        if (delivery.ProductId.IsNotNullNorZero())
        {
          tripRowModel.Entity.ProductId = delivery.ProductId.Value;
        }
        else
        {
          if (delivery.SalesOrderRowId.IsNotNullNorZero())
            tripRowModel.Entity.ProductId = delivery.SalesOrderRow.ProductId;
          if (delivery.ProductionOrderRowId.IsNotNullNorZero())
            tripRowModel.Entity.ProductId = delivery.ProductionOrderRow.ProductId;
        }

        // The sales row's transport type is used. For a production row, the plant supplier's
        // transport type replaces it when a supplier link exists.
        if (delivery.SalesOrderRowId.IsNotNullNorZero())
          tripRowModel.Entity.TransportTypeId = delivery.SalesOrderRow.TransportTypeId;

        if (delivery.ProductionOrderRowId.IsNotNullNorZero() && supplierPlant != null)
          tripRowModel.Entity.TransportTypeId = supplierPlant.Supplier.TransportTypeId;

        // TotalM3 is computed through a temporary model and rounded to four places with ties to
        // even, the Math.Round default for decimal: 4.32125 becomes 4.3212.
        using (DeliveryModel model = new DeliveryModel(delivery))
        {
          tripRowModel.Entity.TruckloadM3 = Math.Round(model.TotalM3, 4);
        }
      }
    }

    /// <summary>
    /// Chooses the deposit to ship from: the single deposit holding all available pallets of the
    /// product for the sales row, then the same for the production row, then the current employee's
    /// deposit for the selected database, then the first trip departure deposit, else 0. A pallet
    /// is available when it is not deleted, not downloaded and not on an outbound transaction row.
    /// </summary>
    private static int _getPopulateTripRowModelDepositId(Delivery delivery, ErpDatabaseContainer dbContext)
    {
      int depositId = 0;

      if (delivery.SalesOrderRowId.IsNotNullNorZero())
      {
        var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == delivery.SalesOrderRowId).AsNoTracking().First();

        // Pairs the sales row with a production row of a locked order by order id and row number.
        // DefaultIfEmpty(0) yields 0 when there is none.
        int productionOrderRowId = dbContext.ProductionOrderRows.Where(x => x.Order.IsLocked && x.ProductionOrderId == salesOrderRow.SalesOrderId && x.RowNumber == salesOrderRow.RowNumber && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).First();
        IQueryable<Pallet> pallets = dbContext.Pallets.Where(x => x.ProductId == salesOrderRow.ProductId && x.OutboundProductTransactionRowId == null && !x.IsDeleted && !x.HasBeenDownloaded);

        // With a pair, only pallets of that production row count. Without one, pallets with no
        // production row or with an unlocked production order count, so pallets tied to locked
        // production orders are left out.
        if (productionOrderRowId != 0)
        {
          pallets = pallets.Where(x => x.ProductionOrderRowId == productionOrderRowId);
        }
        else
        {
          pallets = pallets.Where(x => x.ProductionOrderRowId == null || (x.ProductionOrderRowId != null && !x.ProductionOrderRow.Order.IsLocked));
        }

        var depositIds = pallets.Select(x => x.DepositLocation.DepositId).ToList();

        // A deposit is returned only when every matching pallet sits in the same one: deposits 4,
        // 4 and 4 give 4, while 4 and 7 fall through to the next rule.
        if (depositIds.Any() && depositIds.Distinct().Count() == 1)
        {
          return depositIds.First();
        }
      }

      if (delivery.ProductionOrderRowId.IsNotNullNorZero())
      {
        // Production rows apply the same single-deposit rule to their own pallets. This step is
        // also reached when the sales branch found no deposit or several.
        var ProductionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == delivery.ProductionOrderRowId).FirstOrDefault();

        var depositIds = dbContext.Pallets.Where(x => x.ProductionOrderRowId == ProductionOrderRow.Id
                                                && x.ProductId == ProductionOrderRow.ProductId
                                                && x.OutboundProductTransactionRowId == null
                                                && !x.IsDeleted
                                                && !x.HasBeenDownloaded).Select(x => x.DepositLocation.DepositId).ToList();

        if (depositIds.Any() && depositIds.Distinct().Count() == 1)
        {
          return depositIds.First();
        }
      }

      if (depositId.IsNullOrZero())
      {
        // Reads the signed-in user's entity. For an Employee, the first EmployeeDeposits entry
        // whose database builds the current connection string supplies TableRecordId, or 0 when
        // none match.
        AuthenticationEntity entity = SessionHandler.GetAuthenticationEntity();
        AuthenticationEntityModel model = new AuthenticationEntityModel(entity);
        if (model.PersonalInformationsEntity is Employee)
        {
          string currentDb = DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString;
          depositId = (model.PersonalInformationsEntity as Employee)
            .EmployeeDeposits.Where(x => DatabaseContextManager.BuildConnectionString(x.Database) == currentDb)
            .Select(y => y.TableRecordId).FirstOrDefault();
        }
      }
      if (depositId.IsNullOrZero())
      {
        // Last fallback: the first non-deleted deposit flagged IsTripDeparture. FirstOrDefault
        // gives 0 when none exists.
        depositId = dbContext.Deposits.Where(x => x.IsTripDeparture && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
      }

      return depositId;
    }

    #region EntityModel

    /// <summary>
    /// Applies each include path in order to a fresh query and returns the untracked entity, or
    /// null for an unknown id. The context is disposed before return, so only the included
    /// navigation properties are loaded.
    /// </summary>
    public override Delivery GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
      using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<Delivery> query = dbContext.Deliveries;
        if (defaultIncludes != null)
        {
          foreach (string include in defaultIncludes)
          {
            query = query.Include(include);
          }
        }
        return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
      }
    }

    /// <summary>
    /// ToList runs the query before the context is disposed. Returning the deferred query instead
    /// would fail on enumeration after disposal.
    /// </summary>
    public override IEnumerable<Delivery> GetEntities(System.Linq.Expressions.Expression<Func<Delivery, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
      using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        IQueryable<Delivery> query = dbContext.Deliveries;
        if (defaultIncludes != null)
        {
          foreach (string include in defaultIncludes)
          {
            query = query.Include(include);
          }
        }
        return query.Where(predicate).AsNoTracking().ToList().AsEnumerable<Delivery>();
      }
    }

    /// <summary>
    /// Both forms reload the row by id, so edits on Entity or on the passed entity that are not yet
    /// saved are not copied.
    /// </summary>
    public override Delivery Duplicate(ErpDatabaseContainer dbContext)
    {
      return Duplicate(Entity.Id, dbContext);
    }

    public override Delivery Duplicate(Delivery entity, ErpDatabaseContainer dbContext = null)
    {
      return Duplicate(entity.Id, dbContext);
    }

    public override Delivery Duplicate(int id, ErpDatabaseContainer dbContext = null)
    {
      // Without a context a private one is opened for this read only. The copy is untracked with
      // Id reset to 0, so adding and saving it creates a new row.
      if (dbContext == null)
        using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          return Duplicate(id, ownContext);

      var delivery = dbContext.Deliveries.Where(x => x.Id == id).AsNoTracking().First();
      delivery.Id = 0;
      return delivery;
    }

    public override Delivery Save(ErpDatabaseContainer dbContext)
    {
      // A detached new entity is added, while a detached existing one is attached as modified. An
      // attached one is saved as modified.
      if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
      {
        if (Entity.Id == 0)
        {
          dbContext.Deliveries.Add(Entity);
        }
        else
        {
          dbContext.Deliveries.Attach(Entity);
          dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
        }
      }

      // SaveChanges counts every pending change in the context, so Entity is returned only when
      // exactly one row was written. A shared context with other pending edits returns null even
      // though the save succeeded.
      int changes = dbContext.SaveChanges();
      if (changes == 1)
        return Entity;
      return null;
    }

    public virtual bool Delete(ErpDatabaseContainer dbContext)
    {
      return Delete(Entity.Id, dbContext);
    }

    public virtual bool Delete(Delivery entity, ErpDatabaseContainer dbContext = null)
    {
      return Delete(entity.Id, dbContext);
    }

    /// <summary>
    /// Removes the tracked row and saves it. The context must be supplied despite the null default,
    /// and First throws for an unknown id. The result is true only when exactly one change was
    /// saved.
    /// </summary>
    public virtual bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      Delivery entity = dbContext.Deliveries.Where(x => x.Id == id).First();
      dbContext.Deliveries.Remove(entity);

      int changes = dbContext.SaveChanges();

      if (changes == 1)
        return true;
      return false;
    }

    /// <summary>
    /// The delivery's notes whose usage is printed on documents; none for a delivery not saved yet.
    /// </summary>
    public List<Note> PrintableNotes
    {
      get
      {
        if (Entity.IsNew)
        {
          return new List<Note>();
        }

        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          string entityName = EntityName;
          // Matches on both the record id and the usage's EntityName, so notes of other entities
          // that share the same id are excluded.
          return dbContext.Notes.Include(nameof(Note.NoteUsage)).AsNoTracking()
            .Where(x => x.TableRecordId == Entity.Id && !x.IsDeleted && x.NoteUsage.EntityName == entityName && x.NoteUsage.IsPrintable)
            .ToList();
        }
      }
    }

    #region Pupulate Auto fields

    /// <summary>
    /// Copies the dates and customer references from the sales row, then fills delivery mode,
    /// transaction type, destination, lead time and sales agents from the database. The customer
    /// must exist, since its row is dereferenced directly. Sales agent ids are also written onto
    /// the passed salesOrderRow.
    /// </summary>
    public static void PopulateWithDefaults(Delivery delivery, int customerId, SalesOrderRow salesOrderRow)
    {
      delivery.ShippingDate = salesOrderRow.ShippingDate;
      delivery.OriginalDate = salesOrderRow.ShippingDate;
      delivery.CustomerReference = salesOrderRow.CustomerReference;
      delivery.CustomerReferenceDate = salesOrderRow.CustomerReferenceDate;
      delivery.CustomerReferenceRow = salesOrderRow.CustomerReferenceRow;

      using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var customer = model.Customers.Where(x => !x.IsDeleted && x.Id == customerId).FirstOrDefault();
        // A customer without a delivery mode gives 0 here, which sends the fallbacks below to the
        // default mode and then to any non-deleted mode.
        delivery.DeliveryModeId = customer.DeliveryModeId.GetValueOrDefault();
        delivery.TransactionTypeId = customer.DefaultTransactionTypeId;

        if (delivery.DeliveryModeId.IsNullOrZero())
        {
          delivery.DeliveryModeId = model.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
        }

        if (delivery.DeliveryModeId.IsNullOrZero())
        {
          delivery.DeliveryModeId = model.DeliveryModes.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
        }

        // The product's first non-deleted BOM is used only when it belongs to this customer and
        // its detail names a non-deleted destination.
        var bom = model.Boms.Where(x => x.ProductId == salesOrderRow.ProductId && !x.IsDeleted).Include("BomDetail").Include("BomDetail.Destination").FirstOrDefault();
        if (bom != null && bom.CustomerId == customerId && !bom.BomDetail.DestinationId.IsNullOrZero() && !bom.BomDetail.Destination.IsDeleted)
        {
          delivery.DestinationId = bom.BomDetail.DestinationId;
        }

        // The customer's default destination applies only while no destination is set, including
        // one already on the delivery before this call.
        if (delivery.DestinationId.IsNullOrZero())
        {
          delivery.DestinationId = model.CustomersDestinations.Where(x => x.CustomerId == customerId && x.IsDefault && !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault();
        }

        if (!delivery.DestinationId.IsNullOrZero())
        {
          if (!CustomizedCode.IsFENLELIO())
          {
            // Lead time is the sum of the delivery delays of city, province, region and country,
            // each null read as 0: 1, 2, null and 3 give 6. It is skipped when
            // CustomizedCode.IsFENLELIO returns true.
            delivery.LeadTime = model.Destinations.Where(x => x.Id == delivery.DestinationId)
              .Select(x =>
                new
                {
                  CityDelay = x.City.DeliveryDelay ?? 0,
                  ProvDelay = x.City.Province.DeliveryDelay ?? 0,
                  RegiDelay = x.City.Province.Region.DeliveryDelay ?? 0,
                  CounDelay = x.City.Province.Region.Country.DeliveryDelay ?? 0
                })
                .Select(x => (x.CityDelay + x.ProvDelay + x.RegiDelay + x.CounDelay))
                .FirstOrDefault();
          }

          var destination = model.Destinations.Include("SalesAgent").Include("SalesAgent2").Where(x => !x.IsDeleted && x.Id == delivery.DestinationId).FirstOrDefault();
          // Each agent is copied only when IsValidSalesAgent accepts it. The sales order row
          // always receives it, and the delivery only when ShouldInheritSalesAgentsFromDestination
          // is on.
          if (destination != null && SalesAgentHelper.IsValidSalesAgent(destination.SalesAgent))
          {
            salesOrderRow.SalesAgentId = destination.SalesAgentId;
            if (ShouldInheritSalesAgentsFromDestination)
            {
              delivery.SalesAgentId = destination.SalesAgentId;
            }
          }
          if (destination != null && SalesAgentHelper.IsValidSalesAgent(destination.SalesAgent2))
          {
            salesOrderRow.SalesAgent2Id = destination.SalesAgent2Id;
            if (ShouldInheritSalesAgentsFromDestination)
            {
              delivery.SalesAgent2Id = destination.SalesAgent2Id;
            }
          }
        }
      }
    }

    /// <summary>
    /// Dates come from the production row's ProductionDate. Only the default delivery mode is
    /// filled, or 0 when none is flagged as default.
    /// </summary>
    public static void PopulateWithDefaults(Delivery delivery, int customerId, ProductionOrderRow productionOrderRow)
    {
      delivery.ShippingDate = productionOrderRow.ProductionDate;
      delivery.OriginalDate = productionOrderRow.ProductionDate;
      delivery.CustomerReference = productionOrderRow.CustomerReference;
      delivery.CustomerReferenceDate = productionOrderRow.CustomerReferenceDate;
      delivery.CustomerReferenceRow = productionOrderRow.CustomerReferenceRow;

      using (ErpDatabaseContainer model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        delivery.DeliveryModeId = model.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
      }
    }

    /// <summary>
    /// Uses only the rules whose usage targets the CustomerDestination entity. Notes come from the
    /// first customer-destination link of the delivery's destination, whichever customer it belongs
    /// to. The list is empty when there is no destination or no link.
    /// </summary>
    public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
    {
      List<Note> list = new List<Note>();
      if (Entity.DestinationId.IsNotNullNorZero())
      {
        // The ids are materialized into a list so that Contains in the notes query below
        // translates to an IN clause.
        var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "CustomerDestination").Select(x => x.NoteUsageId).ToList();
        int customerDestinationId = dbContext.CustomersDestinations.Where(x => x.DestinationId == Entity.DestinationId).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
        if (!customerDestinationId.IsNullOrZero())
        {
          list = list.Concat
              (
              dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == customerDestinationId).ToList()
              ).ToList<Note>();
        }
      }
      return list;
    }
    
    #endregion

    #endregion

    #region Validation

    /// <summary>
    /// Creates a DeliveryValidator on first use and keeps any validator already set, then runs the
    /// base validation.
    /// </summary>
    public override bool Validate()
    {
      if (Validator == null)
      {
        Validator = new DeliveryValidator();
      }
      return base.Validate();
    }

    #endregion
  }
}
