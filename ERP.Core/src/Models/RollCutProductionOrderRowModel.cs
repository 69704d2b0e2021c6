/*
 * Wraps a production order row of a roll cut order and keeps it in step with a paired sales order
 * row and that row's deliveries. SetOrGetSalesOrderRow, usually reached through Initialize, has to
 * run before the setters that go through SalesOrderRow, because they dereference it without a null
 * check. Setters such as Quantity, the customer reference fields and ShippingDate write the
 * production row, mirror the value onto the sales order row and copy it onto live deliveries, in
 * most cases only those with no linked trip row or product transaction row. Lookup properties open
 * their own short-lived database context on each read, while methods taking a dbContext work
 * inside the caller's context.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
  public class RollCutProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Sales order row paired with this production row by row number; most setters read it and
    /// assume it is set.
    /// </summary>
    private SalesOrderRow _salesOrderRow;
    /// <summary>
    /// Cache for ProductionOrderRowRoutingStatusModels, filled on first read and not reassigned
    /// anywhere else in this class.
    /// </summary>
    private IEnumerable<ProductionOrderRowRoutingStatusModel> _productionOrderRowRoutingStatusModels;

    /// <summary>
    /// Each read opens its own context and runs a query, so a caller reading it repeatedly pays for
    /// a query every time.
    /// </summary>
    public Product? Product
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault<Product>();
        }
      }
    }

    /// <summary>
    /// Same per-read lookup as Product but for the roll the row is cut from; null when
    /// OriginalRollProductId matches no product.
    /// </summary>
    public Product? OriginalRollProduct
    {
      get
      {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.Products.Where(x => x.Id == Entity.OriginalRollProductId).FirstOrDefault<Product>();
        }
      }
    }

    /// <summary>
    /// RowNumber is stored zero-based and shown one-based, so a stored 0 displays as 1.
    /// </summary>
    public int RowNumber => Entity.RowNumber + 1;

    /// <summary>
    /// Price decimal places come from the currency, the product and the original roll's product
    /// group. With no sales order row attached, it looks one up by the same row number, using the
    /// production order id as the sales order id; a missing row, currency or roll passes 0 for that
    /// argument.
    /// </summary>
    public int ParsedPriceDecimalsNumber
    {
      get
      {
        var salesOrderRow = SalesOrderRow;
        if (salesOrderRow == null)
        {
          using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            var row = dbContext.SalesOrderRows.Where(x => !x.IsDeleted && x.RowNumber == Entity.RowNumber && x.SalesOrderId == Entity.ProductionOrderId).FirstOrDefault<SalesOrderRow>();
            return CurrencyModel.GetCurrencyDecimals(row?.CurrencyId ?? 0, Entity.ProductId, OriginalRollProduct?.ProductGroupId ?? 0);
          }
        }
        else
        {
          return CurrencyModel.GetCurrencyDecimals(SalesOrderRow?.CurrencyId ?? 0, Entity.ProductId, OriginalRollProduct?.ProductGroupId ?? 0);
        }
      }
    }

    public decimal Quantity
    {
      get => Entity.Quantity;
      set
      {
        _setQuantity(value);
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Keeps production, requirement and sales quantities equal to the entered value. Original
    /// quantities follow only while the production row is new, so later edits keep the first value.
    /// With exactly one live delivery its shipping quantity follows through Convert.ToInt32, which
    /// rounds half to even: 2.5 gives 2 and 3.5 gives 4; with zero or several deliveries none is
    /// changed.
    /// </summary>
    private void _setQuantity(decimal value)
    {
      Entity.Quantity = value;
      SalesOrderRow.Quantity = value;
      Entity.ProductionQuantity = value;
      Entity.RequirementQuantity = value;
      if (Entity.IsNew)
      {
        Entity.OriginalQuantity = value;
        SalesOrderRow.OriginalQuantity = value;
      }
      if (SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Count() == 1)
      {
        var delivery = SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).First();
        delivery.ShippingQuantity = Convert.ToInt32(value);
      }
    }

    /// <summary>
    /// The value is mirrored to the sales order row and to each live delivery not yet linked to a
    /// trip row or product transaction row; linked deliveries keep their previous reference. A
    /// DeliveryModel is created and disposed per delivery only to check those links.
    /// </summary>
    public string? CustomerReference
    {
      get => Entity.CustomerReference;
      set
      {
        Entity.CustomerReference = value;
        SalesOrderRow.CustomerReference = value;
        foreach (var docDelivery in SalesOrderRow.Deliveries.Where(x => !x.IsDeleted))
        {
          using (var deliveryModel = new DeliveryModel(docDelivery))
          {
            if (!deliveryModel.HasLinkedTripRow && !deliveryModel.HasLinkedProductTransactionRow)
            {
              docDelivery.CustomerReference = value;
            }
          }
        }
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Same propagation rule as CustomerReference, applied to the reference row.
    /// </summary>
    public int? CustomerReferenceRow
    {
      get => Entity.CustomerReferenceRow;
      set
      {
        Entity.CustomerReferenceRow = value;
        SalesOrderRow.CustomerReferenceRow = value;
        foreach (var docDelivery in SalesOrderRow.Deliveries.Where(x => !x.IsDeleted))
        {
          using (var deliveryModel = new DeliveryModel(docDelivery))
          {
            if (!deliveryModel.HasLinkedTripRow && !deliveryModel.HasLinkedProductTransactionRow)
            {
              docDelivery.CustomerReferenceRow = value;
            }
          }
        }
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Same propagation rule as CustomerReference, applied to the reference date.
    /// </summary>
    public DateTime? CustomerReferenceDate
    {
      get => Entity.CustomerReferenceDate;
      set
      {
        Entity.CustomerReferenceDate = value;
        SalesOrderRow.CustomerReferenceDate = value;
        foreach (var docDelivery in SalesOrderRow.Deliveries.Where(x => !x.IsDeleted))
        {
          using (var deliveryModel = new DeliveryModel(docDelivery))
          {
            if (!deliveryModel.HasLinkedTripRow && !deliveryModel.HasLinkedProductTransactionRow)
            {
              docDelivery.CustomerReferenceDate = value;
            }
          }
        }
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Returns the sheet width of the first BOM detail whose BOM belongs to this row's product, or
    /// 0 when no such detail exists.
    /// </summary>
    public async Task<decimal> GetRollCutValue(ErpDatabaseContainer dbContext)
    {
      var bomDetail = await dbContext.BomDetails.Where(x => x.Bom.ProductId == Entity.ProductId).FirstOrDefaultAsync<BomDetail>();
      if (bomDetail != null)
      {
        return (decimal)bomDetail.SheetWidth;
      }
      return default;
    }

    /// <summary>
    /// Backing row for ShippingDate, MeasureUnitId and Price, which read and write it directly.
    /// </summary>
    public SalesOrderRow SalesOrderRow
    {
      get => _salesOrderRow;
      set
      {
        _salesOrderRow = value;
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Reads and writes the sales order row's date rather than the production row's. OriginalDate
    /// follows only while the sales row is new. The single live delivery takes the same dates
    /// unless it is linked to a trip or product transaction row; with several deliveries each keeps
    /// its own date.
    /// </summary>
    public DateTime ShippingDate
    {
      get => SalesOrderRow.ShippingDate;
      set
      {
        SalesOrderRow.ShippingDate = value;
        if (SalesOrderRow.IsNew)
        {
          SalesOrderRow.OriginalDate = value;
        }
        if (SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Count() == 1)
        {
          var delivery = SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).First();

          using (var model = new DeliveryModel(delivery))
          {
            if (!model.HasLinkedTripRow && !model.HasLinkedProductTransactionRow)
            {
              delivery.ShippingDate = value;
              if (SalesOrderRow.IsNew)
              {
                delivery.OriginalDate = value;
              }
            }
          }
        }
        NotifyPropertyChanged();
      }
    }

    /// <summary>
    /// Both names are notified so bindings on the looked-up MeasureUnit re-read it after the id
    /// changes.
    /// </summary>
    public int MeasureUnitId
    {
      get => SalesOrderRow.MeasureUnitId;
      set
      {
        SalesOrderRow.MeasureUnitId = value;
        NotifyPropertyChanged("MeasureUnit");
        NotifyPropertyChanged("MeasureUnitId");
      }
    }

    /// <summary>
    /// Null until a sales order row is attached; otherwise the unit is queried in a fresh context
    /// on each read.
    /// </summary>
    public MeasureUnit? MeasureUnit
    {
      get
      {
        if (SalesOrderRow == null)
        {
          return null;
        }
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          return dbContext.MeasureUnits.Where(x => x.Id == SalesOrderRow.MeasureUnitId).FirstOrDefault<MeasureUnit>();
        }
      }
    }

    /// <summary>
    /// Stored only on the sales order row.
    /// </summary>
    public decimal Price
    {
      get => SalesOrderRow.Price;
      set
      {
        _setPrice(value);
      }
    }

    private void _setPrice(decimal value)
    {
      SalesOrderRow.Price = value;
      NotifyPropertyChanged("Price");
    }

    /// <summary>
    /// Attaches the paired sales order row. A saved production row loads it from the database. A
    /// new one reuses a live row with the same row number already on the order. Otherwise a row is
    /// built from the customer's defaults, given a measure unit, and given one default delivery.
    /// </summary>
    public void SetOrGetSalesOrderRow(ErpDatabaseContainer dbContext, RollCutOrderModel rollCutOrderModel)
    {
      if (!Entity.IsNew)
      {
        SalesOrderRow = GetSalesOrderRow(dbContext);
        return;
      }
      if (rollCutOrderModel.Entity.SalesOrderRows.Any(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted))
      {
        SalesOrderRow = rollCutOrderModel.Entity.SalesOrderRows.First(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted);
        return;
      }
      var salesOrderRow = new SalesOrderRow();
      // Read to get the customer's preferred measure unit for sheet orders.
      var customer = dbContext.Customers.FirstOrDefault(x => x.Id == rollCutOrderModel.Entity.CustomerId)!;
      SalesOrderRowModel.UpdateFromCustomer(rollCutOrderModel.Entity.CustomerId, rollCutOrderModel.Entity.SeriesId, salesOrderRow);
      salesOrderRow.MeasureUnitId = customer.DefaultSheetsOrderMeasureUnitId ?? 0;
      // An id of 0 means the customer has no preferred unit, so the live unit whose code matches
      // the application setting is used; First throws when none matches.
      if (salesOrderRow.MeasureUnitId.IsNullOrZero())
      {
        var defaultMeasureUnitCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultMeasureUnit");
        salesOrderRow.MeasureUnitId = dbContext.MeasureUnits.First(x => !x.IsDeleted && x.Code == defaultMeasureUnitCode).Id;
      }
      // Quantity and date come from the freshly defaulted sales row, so the delivery starts in
      // step with it.
      var docDelivery = new Delivery()
      {
        ShippingQuantity = Convert.ToInt32(salesOrderRow.Quantity),
        ShippingDate = salesOrderRow.ShippingDate,
        OriginalDate = salesOrderRow.ShippingDate
      };
      DeliveryModel.PopulateWithDefaults(docDelivery, rollCutOrderModel.Entity.CustomerId, salesOrderRow);
      // When the defaults leave no destination, the first live destination recorded for the
      // customer is used, or the type's default when the customer has none.
      if (docDelivery.DestinationId.IsNullOrZero())
      {
        docDelivery.DestinationId = dbContext.CustomersDestinations.Where(x => x.CustomerId == rollCutOrderModel.Entity.CustomerId && !x.IsDeleted).Select(x => x.DestinationId).FirstOrDefault();
      }
      salesOrderRow.Deliveries.Add(docDelivery);
      SalesOrderRow = salesOrderRow;
    }

    /// <summary>
    /// Matches by the production order id used as sales order id and by row number, with deliveries
    /// loaded; First throws when no live row matches.
    /// </summary>
    public SalesOrderRow GetSalesOrderRow(ErpDatabaseContainer dbContext)
    {
      return dbContext.SalesOrderRows.Where(x => x.SalesOrderId == Entity.ProductionOrderId && x.RowNumber == Entity.RowNumber && !x.IsDeleted).Include("Deliveries").First();
    }

    /// <summary>
    /// Loaded once with GetStatusModels(Entity.Id, false) and then served from the cache, so later
    /// changes in the database are not seen by this instance.
    /// </summary>
    public IEnumerable<ProductionOrderRowRoutingStatusModel> ProductionOrderRowRoutingStatusModels
    {
      get
      {
        if (_productionOrderRowRoutingStatusModels == null)
        {
          _productionOrderRowRoutingStatusModels = ProductionOrderRowRoutingStatusModel.GetStatusModels(Entity.Id, false);
        }
        return _productionOrderRowRoutingStatusModels;
      }
    }

    public bool HasProductionOrderRowRoutingStatus => ProductionOrderRowRoutingStatusModels.Any();

    public RollCutProductionOrderRowModel() : base() { }
    public RollCutProductionOrderRowModel(int orderId, ErpDatabaseContainer dbContext) : base(orderId, dbContext) { }

    public RollCutProductionOrderRowModel(int orderId, ErpDatabaseContainer dbContext, List<string> includes) : base(orderId, dbContext, includes) { }

    public RollCutProductionOrderRowModel(ProductionOrderRow entity) : base(entity) { }

    /// <summary>
    /// Prepares a row appended to the order. RowNumber is the current count of production rows, so
    /// with two rows it becomes 2, shows as 3 and gets job number 3. It is set before
    /// SetOrGetSalesOrderRow because that lookup matches on it. Quantity starts at 0 and production
    /// quantity at 1, both set on the entity directly so the sales row quantity is not touched.
    /// </summary>
    public void Initialize(RollCutOrderModel rollCutOrderModel, DateTime productionDate, ErpDatabaseContainer dbContext)
    {
      Entity.RowNumber = rollCutOrderModel.Entity.ProductionOrderRows.Count<ProductionOrderRow>();
      SetOrGetSalesOrderRow(dbContext, rollCutOrderModel);
      SalesOrderRow.RowNumber = rollCutOrderModel.Entity.ProductionOrderRows.Count<ProductionOrderRow>();
      Entity.JobNumber = Entity.RowNumber + 1;
      Entity.JobRowNumber = 1;
      Entity.ShouldSync = true;
      Entity.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId;
      Entity.ProductionDate = productionDate;
      SalesOrderRow.ShippingDate = productionDate;
      SalesOrderRow.OriginalDate = productionDate;
      if (SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).Count() == 1)
      {
        var delivery = SalesOrderRow.Deliveries.Where(x => !x.IsDeleted).First();
        delivery.OriginalDate = productionDate;
        delivery.ShippingDate = productionDate;
      }
      Entity.Quantity = decimal.Zero;
      Entity.ProductionQuantity = decimal.One;
    }

    /// <summary>
    /// Replaces the row's routings with ones built from the product's bill of materials: one
    /// routing per live component that has a routing, in routing sequence order. Removed routings
    /// are marked for deletion in the context, so the next SaveChanges deletes them.
    /// </summary>
    public void SetProductionOrderRowRoutings(ErpDatabaseContainer dbContext)
    {
      // ToList copies the live routings first so the collection can be changed inside the loop.
      foreach (var docProductionOrderRowRouting in Entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).ToList())
      {
        Entity.ProductionOrderRowRoutings.Remove(docProductionOrderRowRouting);
        // Routings this context does not track are only dropped from the collection, since
        // removing a detached entity from a DbSet throws.
        if (dbContext.Entry(docProductionOrderRowRouting).State != EntityState.Detached)
        {
          dbContext.ProductionOrderRowRoutings.Remove(docProductionOrderRowRouting);
        }
      }

      var bom = dbContext.Boms
        .Where(x => x.ProductId == Entity.ProductId)
        .Include("BomDetail")
        .Include("BomComponents")
        .Include("BomComponents.BomRouting")
        .Include("BomComponents.BomRouting.Machine")
        .AsNoTracking()
        .FirstOrDefault();

      // The production row takes its quality from the BOM detail.
      Entity.QualityId= bom.BomDetail.ProductionQualityId;

      var bomComponents = bom.BomComponents.Where(x => !x.IsDeleted).Where(x => x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence);
      foreach (var bomComponent in bomComponents)
      {
        // Missing in and out counts default to 1 and missing pallet flags to false; the other
        // pallet fields stay null when absent.
        var productionOrderRowRouting = new ProductionOrderRowRouting()
        {
          MachineId = bomComponent.BomRouting.MachineId,
          ProductGroupIdIn = bomComponent.BomRouting.ProductGroupIdIn,
          ProductGroupIdOut = bomComponent.BomRouting.ProductGroupIdOut,
          NumberIn = bomComponent.BomRouting?.NumberIn ?? 1,
          NumberOut = bomComponent.BomRouting?.NumberOut ?? 1,
          Sequence = bomComponent.BomRouting.Sequence,
          QuantityPerBundle = bomComponent.BomRouting?.QuantityPerBundle,
          BundlesPerLayer = bomComponent.BomRouting?.BundlesPerLayer,
          VerticalBundlesPerPallet = bomComponent.BomRouting?.VerticalBundlesPerPallet,
          LayersPerPallet = bomComponent.BomRouting?.LayersPerPallet,
          QuantityPerPallet = bomComponent.BomRouting?.QuantityPerPallet,
          PalletTypeId = bomComponent.BomRouting?.PalletTypeId,
          IsPalletStrapped = bomComponent.BomRouting?.IsPalletStrapped ?? false,
          IsPalletWrapped = bomComponent.BomRouting?.IsPalletWrapped ?? false
        };
        Entity.ProductionOrderRowRoutings.Add(productionOrderRowRouting);
      }
    }

    /// <summary>
    /// Loads a detached copy by id in its own context, applying each include path given; returns
    /// null when no row has the id.
    /// </summary>
    public override ProductionOrderRow? GetEntity(int id, IEnumerable<string>? defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var query = dbContext.ProductionOrderRows.AsQueryable();
        if (defaultIncludes is not null)
        {
          foreach (string defaultInclude in defaultIncludes)
          {
            query = query.Include<ProductionOrderRow>(defaultInclude);
          }
        }
        return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

      }
    }


    /// <summary>
    /// Like GetEntity, but ToList materializes every match before the context is disposed, so the
    /// result can be enumerated afterwards.
    /// </summary>
    public override IEnumerable<ProductionOrderRow> GetEntities(Expression<Func<ProductionOrderRow, bool>> predicate, IEnumerable<string>? defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var query = dbContext.ProductionOrderRows.AsQueryable();
        if (defaultIncludes is not null)
        {
          foreach (string defaultInclude in defaultIncludes)
          {
            query = query.Include<ProductionOrderRow>(defaultInclude);
          }
        }
        return query.Where(predicate).AsNoTracking().ToList().AsEnumerable<ProductionOrderRow>();
      }
    }

    public override ProductionOrderRow? Save(ErpDatabaseContainer dbContext)
    {
      return Entity;
    }

    /// <summary>
    /// Deletes by this model's entity id.
    /// </summary>
    public override bool Delete(ErpDatabaseContainer? dbContext)
    {
      return Delete(Entity.Id, dbContext);
    }

    /// <summary>
    /// The row is loaded with its routings so the context removes them along with it. A context is
    /// created only when none is passed and is disposed here; a passed context stays with the
    /// caller, and SaveChanges also commits any other pending changes in it. First throws when the
    /// id does not exist.
    /// </summary>
    public override bool Delete(int id, ErpDatabaseContainer? dbContext = null)
    {
      bool newDbContextCreated = false;
      if (dbContext is null)
      {
        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        newDbContextCreated = true;
      }
      var productProductionOrderRow = dbContext.ProductionOrderRows
        .Include("ProductionOrderRowRoutings")
        .Where(x => x.Id == id).First();
      dbContext.ProductionOrderRows.Remove(productProductionOrderRow);
      int result = dbContext.SaveChanges();
      // Any positive count means success: loaded child rows removed or changed with it count too.
      if (result > 0)
      {
        // Records the deletion in the sync log with this model's row and order ids.
        SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrderRow, Entity.Id, Entity.ProductionOrderId, true);
      }
      if (newDbContextCreated)
      {
        dbContext.Dispose();
      }
      return result > 0;
    }

    /// <summary>
    /// Creates the validator on first validation, then hands off to the base validation.
    /// </summary>
    public override bool Validate()
    {
      Validator ??= new RollCutProductionOrderRowValidator();

      return base.Validate();
    }
  }
}
