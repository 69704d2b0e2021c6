/*
 * Wraps a trip row entity for trip planning, keeping related fields in step as ids are edited and
 * reading further values through the row's delivery from its sales order row or production order
 * row. Setters for delivery, destination, plant, holder deposit, deposit and shipping quantity
 * update distance, the third-party flag and truckload volume, and raise change notifications. Many
 * read-only members open a short-lived database context on every read, while the order rows,
 * product, reloaded trip row and supplier plant are cached in fields after their first non-null
 * load. Pallet members pick stock pallets that fit the delivery and turn them into display lines.
 * The overrides at the end supply saving, soft deletion, detached queries, inherited notes and
 * validators to the base model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using DynaConnect.Delma;
using ERP.Database.Views;

namespace ERP.Core.Models;

public class TripRowModel : BaseModel<TripRow, IGenericTable<ITableField>>
{
    /// <summary>
    /// Plain backing value for TransactionTypeId; the entity ctor seeds it from the delivery's
    /// transaction type.
    /// </summary>
    private int? _transactionTypeId;
    private int? _productionOrderRowId;
    /// <summary>
    /// Lazy caches for the members of the same name: each stays null until a query finds a row, and
    /// once set it is kept for the life of this model.
    /// </summary>
    private ERP.Database.SalesOrderRow _salesOrderRow;
    private ERP.Database.ProductionOrderRow _productionOrderRow;
    private ERP.Database.Product _product;
    private TripRow _tripRow;
    private SupplierPlant _supplierPlant;

    /// <summary>
    /// Builds a new wrapper on every read; the `as` cast gives the wrapper null when Table is not
    /// an ERP.Database.Table.
    /// </summary>
    public TableModel TableModel
    {
        get { return new TableModel(Table as ERP.Database.Table); }
    }

    /// <summary>
    /// Runs a new eager-loading query on every read, so members that touch DeliveryModel several
    /// times query the database each time; yields null when no delivery has the current DeliveryId.
    /// </summary>
    public DeliveryModel DeliveryModel
    {
        get
        {
            using (var model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The Include chains load locations down to country and both order kinds with
                // their customer, so DeliveryModel can be read after this context is disposed.
                var delivery = model.Deliveries
                    .Where(x => x.Id == Entity.DeliveryId)
                    .Include(x => x.Destination.City.Province.Region.Country)
                    .Include(x => x.Plant.City.Province.Region.Country)
                    .Include(x => x.SalesOrderRow.Order.Customer)
                    .Include(x => x.ProductionOrderRow.Order.Customer)
                    .FirstOrDefault();

                if (delivery != null)
                    return new DeliveryModel(delivery);

                return null;
            }
        }
    }

    /// <summary>
    /// Destination, plant and holder deposit are kept mutually exclusive: choosing a non-empty one
    /// copies its distance into Entity.Distance and clears the other two through their setters.
    /// </summary>
    public int? DestinationId
    {
        get { return Entity.DestinationId; }
        set
        {
            Entity.DestinationId = value;
            // Only a non-empty id triggers the lookup and the clearing; setting null or zero
            // leaves Distance and the other two ids as they were.
            if (!Entity.DestinationId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // DefaultIfEmpty(0) plus GetValueOrDefault makes a missing row or a null
                    // distance store 0 instead of throwing.
                    Entity.Distance = dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).Select(x => x.Distance).DefaultIfEmpty(0).FirstOrDefault().GetValueOrDefault();
                }
                // Clearing goes through the setters with null, which skips their lookup branch, so
                // the calls do not bounce back here and only notify.
                PlantId = null;
                HolderDepositId = null;
            }
            NotifyPropertyChanged("DestinationId");
        }
    }

    /// <summary>
    /// Same pattern as DestinationId, taking the distance from the plant row and clearing
    /// destination and holder deposit.
    /// </summary>
    public int? PlantId
    {
        get { return Entity.PlantId; }
        set
        {
            Entity.PlantId = value;
            if (!Entity.PlantId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Entity.Distance = dbContext.Plants.Where(x => x.Id == Entity.PlantId).Select(x => x.Distance).DefaultIfEmpty(0).FirstOrDefault().GetValueOrDefault();
                }
                DestinationId = null;
                HolderDepositId = null;
            }
            NotifyPropertyChanged("PlantId");
        }
    }

    /// <summary>
    /// Same pattern again, taking the distance from the deposit row and clearing destination and
    /// plant.
    /// </summary>
    public int? HolderDepositId
    {
        get { return Entity.HolderDepositId; }
        set
        {
            Entity.HolderDepositId = value;
            if (!Entity.HolderDepositId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Entity.Distance = dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).Select(x => x.Distance).DefaultIfEmpty(0).FirstOrDefault().GetValueOrDefault();
                }
                DestinationId = null;
                PlantId = null;
            }
            NotifyPropertyChanged("HolderDepositId");
        }
    }

    /// <summary>
    /// Changing the delivery refills or clears the location fields and recomputes truckload volume,
    /// then notifies every property those steps may have changed.
    /// </summary>
    public int DeliveryId
    {
        get { return Entity.DeliveryId; }
        set
        {
            Entity.DeliveryId = value;

            // DeliveryId is a plain int, so it is cast to int? to use the IsNullOrZero extension;
            // a value of 0 takes the clearing branch.
            if (!((int?)Entity.DeliveryId).IsNullOrZero())
            {
                // Hands the id and this model to PopulateTripRowModel, which receives this model
                // and so can set its fields from the delivery.
                DeliveryModel.PopulateTripRowModel(Entity.DeliveryId, this);
            }
            else
            {
                // Written straight to Entity rather than through the setters, so no distance
                // lookup runs and Distance keeps its last value.
                Entity.PlantId = null;
                Entity.DestinationId = null;
                Entity.HolderDepositId = null;
            }

            // Notifications are raised for all dependent properties at once because the populate
            // call and the clearing branch write Entity directly without notifying.
            NotifyPropertyChanged("DeliveryId");
            NotifyPropertyChanged("DestinationId");
            NotifyPropertyChanged("PlantId");
            NotifyPropertyChanged("HolderDepositId");
            NotifyPropertyChanged("ShippingQuantity");
            // Called without awaiting; the call reloads the cached truckload data because the
            // delivery id no longer matches the cached delivery.
            CalculateTruckloadM3();
        }
    }

    /// <summary>
    /// Also derives IsThirdParty: it is reset to false first, so it ends true only when the deposit
    /// is non-empty, DelmaManager is connected and its id list contains the deposit.
    /// </summary>
    public int DepositId
    {
        get { return Entity.DepositId; }
        set
        {
            Entity.DepositId = value;

            Entity.IsThirdParty = false;
            // When DelmaManager is not connected the flag stays false regardless of the deposit
            // chosen.
            if (!((int?)Entity.DepositId).IsNullOrZero() && DelmaManager.IsConnected)
            {
                var depositIds = DelmaManager.GetDepositIds();
                if (depositIds.Contains(Entity.DepositId))
                {
                    Entity.IsThirdParty = true;
                }
            }

            NotifyPropertyChanged("DepositId");
        }
    }

    /// <summary>
    /// Each read queries a fresh context and returns a detached row, or null when DestinationId is
    /// empty or unknown.
    /// </summary>
    public Destination Destination
    {
        get
        {
            using (var model = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return model.Destinations.Where(x => x.Id == Entity.DestinationId).FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// Each read returns a detached deposit row for Entity.DepositId, or null when none matches.
    /// </summary>
    public Deposit Deposit
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Deposits.Where(x => x.Id == Entity.DepositId).FirstOrDefault();
            }
        }
    }

    public int? TransactionTypeId
    {
        get
        {
            return _transactionTypeId;
        }
        set
        {
            _transactionTypeId = value;
            NotifyPropertyChanged("TransactionTypeId");
        }
    }

    public int? ProductionOrderRowId
    {
        get
        {
            return _productionOrderRowId;
        }
        set
        {
            _productionOrderRowId = value;
            NotifyPropertyChanged("ProductionOrderRowId");
        }
    }

    /// <summary>
    /// Built lazily from Entity.Trip on first read; assigning a model replaces the cached one and
    /// notifies.
    /// </summary>
    public TripModel TripModel
    {
        get
        {
            if (_tripModel == null)
            {
                _tripModel = new TripModel(Entity.Trip);
            }
            return _tripModel;
        }
        set
        {
            _tripModel = value;
            NotifyPropertyChanged("TripModel");
        }
    }

    /// <summary>
    /// Backing field for TripModel; null means the next read builds it from Entity.Trip.
    /// </summary>
    private TripModel _tripModel;


    /// <summary>
    /// Falls back in order: the row's own non-empty UdcNumber, then the delivery's, then 0.
    /// </summary>
    public int UdcNumber
    {
        get
        {
            if (!Entity.UdcNumber.IsNullOrZero())
            {
                return Entity.UdcNumber.Value;
            }
            else if (!((int?)Entity.DeliveryId).IsNullOrZero())
            {
                return DeliveryModel.UdcNumber;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Builds the expected pallet layout text from the shipping quantity and the delivery's
    /// quantity per pallet; empty when there is no delivery or quantity per pallet is not positive.
    /// </summary>
    public string Palletizzazion
    {
        get
        {
            var result = string.Empty;

            if (!((int?)Entity.DeliveryId).IsNullOrZero() && DeliveryModel.QuantityPerPallet > 0)
            {
                // questo caso succede solo se la quantità da spedire non è un multiplo di QuantityPerPallet
                if (Entity.ShippingQuantity % DeliveryModel.QuantityPerPallet > 0)
                {
                    // The last pallet holds the remainder; e.g. shipping 1050, 200 per pallet and
                    // a UdcNumber of 6 give 1050 - 200 * 5 = 50, so the text is "Nr. 5 x 200" and
                    // "Nr. 1 x 50" on two lines.
                    var quantityLeft = (int)(Entity.ShippingQuantity - DeliveryModel.QuantityPerPallet * (UdcNumber - 1));
                    result = $"Nr. {UdcNumber - 1} x {DeliveryModel.QuantityPerPallet:N0}{Environment.NewLine}Nr. 1 x {quantityLeft}";
                }
                else
                {
                    // An exact multiple is shown as one line using UdcNumber as the pallet count,
                    // e.g. 6 pallets of 200 for a quantity of 1200.
                    result = $"Nr. {UdcNumber} x {DeliveryModel.QuantityPerPallet:N0}";
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Prefers the actual pallet statuses when the delivery's sales order is locked, otherwise
    /// falls back to the expected Palletizzazion text.
    /// </summary>
    public string RealPalletizzazion
    {
        get
        {
            var result = string.Empty;
            using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A locked sales order is tied to a production order row whose ProductionOrderId
                // equals the sales order id and whose RowNumber matches the sales row.
                if (DeliveryModel.Entity.SalesOrderRow != null && DeliveryModel.Entity.SalesOrderRow.Order.IsLocked)
                {
                    var productionOrderRow = container.ProductionOrderRows
                        .FirstOrDefault(x => x.RowNumber == DeliveryModel.Entity.SalesOrderRow.RowNumber &&
                                             x.ProductionOrderId == DeliveryModel.Entity.SalesOrderRow.SalesOrderId && !x.IsDeleted);
                    var productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow);
                    // Emits one line per distinct pallet quantity with how many statuses carry it,
                    // e.g. statuses of 200, 200 and 50 give "Nr. 2 x 200" and "Nr. 1 x 50",
                    // separated by "\n".
                    foreach (var x in productionOrderRowModel.PalletStatusModels.Select(y => y.Entity.Quantity).Distinct())
                    {
                        result += $"Nr. {productionOrderRowModel.PalletStatusModels.Where(y => y.Entity.Quantity == x).Count()} x {x:N0}\n";
                    }
                    return result;
                }
                return Palletizzazion;
            }
        }
    }

    /// <summary>
    /// Sum of quantities over trip row pallets not flagged deleted.
    /// </summary>
    public decimal TripRowPalletQuantities
    {
        get { return Entity.TripRowPallets.Where(x => !x.IsDeleted).Sum(x => x.Quantity); }
    }

    /// <summary>
    /// Returns the first color string while the pallets' total quantity, truncated to int, is below
    /// the shipping quantity, and the second once it reaches or exceeds it.
    /// </summary>
    public string ShippingQuantityMatchForeground
    {
        get
        {
            // This sum includes pallets flagged deleted, unlike TripRowPalletQuantities.
            if (decimal.ToInt32(Entity.TripRowPallets.Sum(x => x.Quantity)) < Entity.ShippingQuantity)
                return "#FFFFD036";
            else
                return "#2BCC2B";
        }
    }

    /// <summary>
    /// Returns the first color string while fewer trip row pallets exist than the delivery's
    /// UdcNumber, and the second otherwise; the count includes deleted pallets.
    /// </summary>
    public string PalletMatchForeground
    {
        get
        {
            if (Entity.TripRowPallets.Count() < DeliveryModel.UdcNumber)
                return "#FFD036";
            else
                return "#2BCC2B";
        }
    }

    /// <summary>
    /// Number of pallets currently attached to the row, ignoring those flagged deleted.
    /// </summary>
    public int CurrentUdcNumber
    {
        get { return Entity.TripRowPallets.Where(x => !x.IsDeleted).Count(); }
    }

    /// <summary>
    /// Asks GetAvailableDeliveries for this delivery id only and takes the first result, or null
    /// when it returns none.
    /// </summary>
    public DeliveryItem DeliveryItem
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.GetAvailableDeliveries(
                            deliveryId: Entity.DeliveryId
                ).FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// Reads this row from the editable trip rows view through the separate views connection; null
    /// when the view has no row with this id.
    /// </summary>
    public TripRowItem TripRowItem
    {
        get
        {
            using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                return dbContext.TripRowsEditableList
                        .Where(x => x.Id == Entity.Id)
                        .FirstOrDefault();
            }
        }
    }

    /// <summary>
    /// Exposes the decimal ShippingQuantity as an int; decimal.ToInt32 truncates toward zero, so
    /// 12.9 reads as 12.
    /// </summary>
    public int ShippingQuantity
    {
        get { return decimal.ToInt32(Entity.ShippingQuantity); }
        set
        {
            // Writing an unchanged value does nothing, so no notification or truckload
            // recalculation runs.
            if (Entity.ShippingQuantity != value)
            {
                Entity.ShippingQuantity = value;
                NotifyPropertyChanged("ShippingQuantity");
                // Shipping quantity feeds the truckload formula, so the volume is recomputed after
                // every change.
                CalculateTruckloadM3();
            }
        }
    }

    /// <summary>
    /// Loads the delivery's sales order row with its order, customer and product, leaving null when
    /// the delivery has no sales order row.
    /// </summary>
    public ERP.Database.SalesOrderRow SalesOrderRow
    {
        get
        {
            if (_salesOrderRow == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Reads Entity.Delivery, so the entity's Delivery navigation must be loaded
                    // when this getter runs.
                    if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
                        _salesOrderRow = dbContext.SalesOrderRows.Include("Order.Customer").Include("Product").FirstOrDefault(x => x.Id == Entity.Delivery.SalesOrderRowId);
                }
            }
            return _salesOrderRow;
        }
    }

    /// <summary>
    /// Same lazy load as SalesOrderRow, for the delivery's production order row with order,
    /// customer and product.
    /// </summary>
    public ERP.Database.ProductionOrderRow ProductionOrderRow
    {
        get
        {
            if (_productionOrderRow == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
                        _productionOrderRow = dbContext.ProductionOrderRows.Include("Order.Customer").Include("Product").FirstOrDefault(x => x.Id == Entity.Delivery.ProductionOrderRowId);
                }
            }
            return _productionOrderRow;
        }
    }

    /// <summary>
    /// Loads Entity.ProductId with its product group and material; a null product id finds no row,
    /// so the query runs again on each read.
    /// </summary>
    public ERP.Database.Product Product
    {
        get
        {
            if (_product == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    _product = dbContext.Products.Include("ProductGroup.Material").FirstOrDefault(
                        x => x.Id == Entity.ProductId);
                }
            }
            return _product;
        }
    }

    /// <summary>
    /// A sales order row takes precedence over a production order row; with neither, the result is
    /// empty.
    /// </summary>
    public string OrderDocumentNumber
    {
        get
        {
            if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return SalesOrderRow.Order.DocumentNumber;
            }
            else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return ProductionOrderRow.Order.DocumentNumber;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Picks the code shown for the row, using the sales order row if present, otherwise the
    /// production order row.
    /// </summary>
    public string ProductCode
    {
        get
        {
            if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                // For a sheets order whose row product is the row's product, Description1 is
                // returned in place of the code.
                if (SalesOrderRow.Order.TypeId == OrderModel.SheetsOrderId && SalesOrderRow.ProductId == Entity.ProductId)
                {
                    return SalesOrderRow.Product.Description1;
                }
                else if (!Entity.ProductId.IsNullOrZero())
                {
                    // Otherwise an explicit product on the trip row overrides the order row's
                    // product.
                    return Product.Code;
                }
                else
                {
                    return SalesOrderRow.Product.Code;
                }
            }
            else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                if (ProductionOrderRow.Order.TypeId == OrderModel.SheetsOrderId && ProductionOrderRow.ProductId == Entity.ProductId)
                {
                    return ProductionOrderRow.Product.Description1;
                }
                else if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Code;
                }
                else if (!Entity.Delivery.ProductId.IsNullOrZero())
                {
                    return Entity.Delivery.Product.Code;
                }
                else
                {
                    return ProductionOrderRow.Product.Code;
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Same precedence as ProductCode, but returns descriptions, or the sheet size for sheets
    /// orders.
    /// </summary>
    public string ProductDescription1
    {
        get
        {
            if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                if (SalesOrderRow.Order.TypeId == OrderModel.SheetsOrderId && SalesOrderRow.ProductId == Entity.ProductId)
                {
                    // Sheet size is built from the two product dimensions with null as 0, e.g.
                    // 1200 and 800 give "1200 x 800".
                    return string.Format("{0} x {1}", SalesOrderRow.Product.Dimension1.GetValueOrDefault(0), SalesOrderRow.Product.Dimension2.GetValueOrDefault(0));
                }
                else if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Description1;
                }
                else
                {
                    return SalesOrderRow.Product.Description1;
                }
            }
            else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                if (ProductionOrderRow.Order.TypeId == OrderModel.SheetsOrderId && ProductionOrderRow.ProductId == Entity.ProductId)
                {
                    return string.Format("{0} x {1}", ProductionOrderRow.Product.Dimension1.GetValueOrDefault(0), ProductionOrderRow.Product.Dimension2.GetValueOrDefault(0));
                }
                else if (!Entity.ProductId.IsNullOrZero())
                {
                    return Product.Description1;
                }
                else if (!Entity.Delivery.ProductId.IsNullOrZero())
                {
                    return Entity.Delivery.Product.Description1;
                }
                else
                {
                    return ProductionOrderRow.Product.Description1;
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Looks up a non-deleted customer reference for the order's customer and the order row's
    /// product; empty when none exists or the delivery has no order row.
    /// </summary>
    public string HolderProductReference
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductCustomerReference productCustomerReference = null;

                if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
                {
                    productCustomerReference = dbContext.ProductCustomerReferences.FirstOrDefault(x => !x.IsDeleted && x.CustomerId == SalesOrderRow.Order.CustomerId && x.ProductId == SalesOrderRow.ProductId);
                }
                else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
                {
                    productCustomerReference = dbContext.ProductCustomerReferences.FirstOrDefault(x => !x.IsDeleted && x.CustomerId == ProductionOrderRow.Order.CustomerId && x.ProductId == ProductionOrderRow.ProductId);
                }

                if (productCustomerReference != null)
                    return productCustomerReference.Reference;
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// The originating order row's RowNumber, or 0 when the delivery has neither kind of row.
    /// </summary>
    public int RowNumber
    {
        get
        {
            if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return SalesOrderRow.RowNumber;
            }
            else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return ProductionOrderRow.RowNumber;
            }
            return 0;
        }
    }

    /// <summary>
    /// Customer of the originating order, or null when the delivery has neither kind of row.
    /// </summary>
    public Customer OrderCustomer
    {
        get
        {
            if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return SalesOrderRow.Order.Customer;
            }
            else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return ProductionOrderRow.Order.Customer;
            }
            return null;
        }
    }

    /// <summary>
    /// Name of whichever location is set, checked as destination, then plant, then holder deposit;
    /// empty when none is set.
    /// </summary>
    public string DestinationName
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!Entity.DestinationId.IsNullOrZero())
                {
                    // A set id with no matching row yields null rather than an empty string.
                    return dbContext.Destinations.Where(x => x.Id == Entity.DestinationId).FirstOrDefault()?.Name1;
                }
                else if (!Entity.PlantId.IsNullOrZero())
                {
                    return dbContext.Plants.Where(x => x.Id == Entity.PlantId).FirstOrDefault()?.Name1;
                }
                else if (!Entity.HolderDepositId.IsNullOrZero())
                {
                    return dbContext.Deposits.Where(x => x.Id == Entity.HolderDepositId).FirstOrDefault()?.Description;
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Builds a new production order row model on every read, with IsManagement set to true; null
    /// when no matching production row exists.
    /// </summary>
    public ProductionOrderRowModel ProductionOrderRowModel
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                ProductionOrderRow productionOrderRow = null;

                if (!Entity.Delivery.SalesOrderRowId.IsNullOrZero())
                {
                    // For sales deliveries only a locked production order counts, matched by its
                    // id equal to the sales order id and the same row number.
                    productionOrderRow = dbContext.ProductionOrderRows.FirstOrDefault(x =>
                        !x.IsDeleted && x.Order.IsLocked && x.ProductionOrderId == SalesOrderRow.SalesOrderId &&
                        x.RowNumber == SalesOrderRow.RowNumber);

                }
                else if (!Entity.Delivery.ProductionOrderRowId.IsNullOrZero())
                {
                    productionOrderRow = ProductionOrderRow;
                }

                if (productionOrderRow != null)
                {
                    var model = new ProductionOrderRowModel(productionOrderRow);
                    model.IsManagement = true;

                    return model;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Stock of the row's product in its deposit, through the production order row when one exists,
    /// otherwise through the stock procedure for loose products.
    /// </summary>
    public decimal Stock
    {
        get
        {
            // Each read of ProductionOrderRowModel builds a new model, so this branch queries and
            // builds it twice.
            if (ProductionOrderRowModel != null)
            {
                return ProductionOrderRowModel.OrderRecapDepositStock(Entity.DepositId);
            }
            else if (!Entity.ProductId.IsNullOrZero() && Entity.Delivery.ProductionOrderRowId.IsNullOrZero() && Entity.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                // The procedure runs for today's date, one deposit and the row's product with
                // every other filter off; no result row reads as 0.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var result = dbContext.GetStockPerDeposit(
                        depotsId: null,
                        productId: Entity.ProductId,
                        yearMonth: null,
                        depotsIds: null,
                        productionOrderRowId: null,
                        date: DateTime.Today,
                        depositsId: new List<int> { Entity.DepositId },
                        depositsTypesIds: null,
                        isFinishedBeforeShipping: false,
                        isRawMaterial: false,
                        onlyOngoingPurchases: false,
                        filterOngoingSalesOrders: false,
                        filterByManagesStock: false,
                        depotsTypesIds: null
                        ).FirstOrDefault();

                    return result?.Stock ?? 0;
                }
            }

            return 0;
        }
    }

    /// <summary>
    /// Produced quantity of the linked production order row, or 0 when there is none.
    /// </summary>
    public decimal ProducedQuantity
    {
        get
        {
            if (ProductionOrderRowModel != null)
            {
                return ProductionOrderRowModel.GetProducedQuantity(ProductionOrderRowModel.Entity);
            }
            return 0;
        }
    }

    /// <summary>
    /// Lists in-stock pallets per quantity of the linked production order row, one "Nr. count x
    /// quantity" line each, skipping quantities with none in stock.
    /// </summary>
    public string PalletsStockString
    {
        get
        {
            if (ProductionOrderRowModel != null)
            {
                var builder = new System.Text.StringBuilder();

                foreach (var keyValue in ProductionOrderRowModel.ParsedPalletsPerQuantity)
                {
                    var value = keyValue.Value;
                    // The dictionary values are read by reflection, so they must expose Pallets
                    // and InStockPallets properties by those exact names.
                    var type = value.GetType();
                    var property = type.GetProperty("Pallets");
                    var accessor = property.GetValue(value, null);
                    var property2 = type.GetProperty("InStockPallets");
                    var accessor2 = property2.GetValue(value, null);

                    // InStockPallets must print as an integer, since int.Parse throws on anything
                    // else.
                    if (int.Parse(accessor2.ToString()) != 0)
                        builder.AppendLine("Nr. " + accessor2?.ToString() + " x " + keyValue.Key.ToString());
                }

                return builder.ToString();
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Groups the row's non-deleted pallets by quantity in ascending order and writes "Nr. count x
    /// quantity" per group.
    /// </summary>
    public string TripRowPalletsString
    {
        get
        {
            var builder = new System.Text.StringBuilder();

            using (var container = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var pallets = Entity.TripRowPallets.Where(x => !x.IsDeleted).GroupBy(x => x.Quantity).ToList().OrderBy(x => x.Key);

                foreach (var group in pallets)
                {
                    var count = group.ToList().Count;
                    // Convert.ToInt32 rounds the decimal quantity, e.g. 199.6 prints as 200.
                    builder.AppendLine("Nr. " + count.ToString() + " x " + Convert.ToInt32(group.Key).ToString());
                }
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// Summarises the PalletsToLoad selection as lines grouped by quantity, largest first, with
    /// quantities formatted as N0.
    /// </summary>
    public string PalletsToLoadText
    {
        get
        {
            var builder = new System.Text.StringBuilder();

            foreach (var group in PalletsToLoad.GroupBy(x => x.Quantity).ToList().OrderByDescending(x => x.Key))
            {
                builder.AppendLine($"Nr. {group.Count()} x {group.Key:N0}");
            }

            return builder.ToString();
        }
    }

    /// <summary>
    /// Chooses pallets greedily: the largest that still fit the remaining quantity are taken, then
    /// at most one more of the smallest left if a gap remains.
    /// </summary>
    public List<Pallet> PalletsToLoad
    {
        get
        {
            var palletToLoadList = _getPalletsToLoad();
            var shippingQuantity = (decimal)Entity.ShippingQuantity;
            var palletListFound = new List<Pallet>();
            if (palletToLoadList.Any())
            {
                // The sort is materialised with ToList so the source list can be edited inside the
                // loop.
                foreach (var palletToLoad in palletToLoadList.OrderByDescending(x => x.Quantity).ToList())
                {
                    // E.g. shipping 700 with pallets 500, 300, 300, 200 takes 500 (200 left),
                    // skips both 300s and takes 200, reaching 0.
                    if (palletToLoad.Quantity <= shippingQuantity)
                    {
                        palletToLoadList.Remove(palletToLoad);
                        palletListFound.Add(palletToLoad);
                        shippingQuantity = shippingQuantity - palletToLoad.Quantity;
                        // Stops early as soon as the quantity is covered exactly.
                        if (shippingQuantity == 0)
                        {
                            break;
                        }
                    }
                }
                // A shortfall is covered by the smallest unused pallet, so the total can exceed
                // the shipping quantity; e.g. 650 with 500, 300, 100 takes 500 and 100, then adds
                // 300 for 900.
                if (shippingQuantity > 0 && palletToLoadList.Any())
                {
                    var lastPallet = palletToLoadList.OrderBy(x => x.Quantity).First();
                    palletToLoadList.Remove(lastPallet);
                    palletListFound.Add(lastPallet);
                    shippingQuantity = shippingQuantity - lastPallet.Quantity;
                }
            }
            return palletListFound;
        }
    }

    /// <summary>
    /// Static selection of loadable pallets for a product and deposit, narrowed by the delivery's
    /// order or by a production order row; empty when product or deposit is 0.
    /// </summary>
    public static List<Pallet> GetPalletsToLoad(int? deliveryId, int? productionOrderRowId, int depositId, int productId)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            var palletsToLoad = new List<Pallet>();
            // Ids that are null or 0 skip their query and leave the matching variable null.
            var delivery = deliveryId.IsNullOrZero()
                ? null
                : dbContext.Deliveries.Where(x => x.Id == deliveryId).Include(x => x.SalesOrderRow.Order)
                    .Include(x => x.ProductionOrderRow.Order).FirstOrDefault();
            var productionOrderRow = productionOrderRowId.IsNullOrZero()
                ? null : dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Include(x => x.Order)
                .FirstOrDefault();

            if (!((int?)productId).IsNullOrZero() && !((int?)depositId).IsNullOrZero())
            {
                // Candidate pallets are in stock: in the deposit, not downloaded or deleted, with
                // no outbound row, and with an inbound document already dated and not suspended.
                var pallets = dbContext.Pallets.Include(x => x.ProductionOrderRow.Order)
                    .Where(x => x.ProductId == productId &&
                                !x.HasBeenDownloaded &&
                                !x.IsDeleted &&
                                x.DepositLocation.DepositId == depositId &&
                                x.OutboundProductTransactionRowId == null &&
                                x.InboundProductTransactionRow != null &&
                                x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= DateTime.Now &&
                                !x.InboundProductTransactionRow.IsSuspended &&
                                !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted && xx.ProductTransactionRow.ProductTransaction.DocumentDate > DateTime.Now)
                            ).ToList();

                if (delivery != null)
                {
                    // A delivery from a sales order row is handled before one from a production
                    // order row.
                    if (delivery.SalesOrderRowId != null)
                    {
                        // A locked sales order takes only pallets of its matching production row,
                        // found by production order id equal to the sales order id and the same
                        // row number.
                        if (delivery.SalesOrderRow.Order.IsLocked)
                        {
                            var locked =
                                pallets.Where(x =>
                                        x.ProductionOrderRow != null &&
                                        x.ProductionOrderRow.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId &&
                                        x.ProductionOrderRow.RowNumber == delivery.SalesOrderRow.RowNumber)
                                    .ToList();

                            palletsToLoad.AddRange(locked);
                        }
                        else
                        {
                            // An unlocked sales order takes pallets with no production row or with
                            // a production row of an unlocked order.
                            var others =
                                pallets.Where(x => (x.ProductionOrderRow == null ||
                                                    x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked) &&
                                                   x.ProductId == productId)
                                    .ToList();

                            palletsToLoad.AddRange(others);
                        }
                    }
                    else if (delivery.ProductionOrderRowId != null)
                    {
                        // A production delivery takes only pallets produced for that production
                        // order row.
                        var others =
                            pallets.Where(x =>
                                x.ProductionOrderRow != null && x.ProductionOrderRowId == delivery.ProductionOrderRowId)
                                .ToList();
                        palletsToLoad.AddRange(others);
                    }
                }
                else if (productionOrderRow != null)
                {
                    var others = pallets.Where(x =>
                            x.ProductionOrderRow != null && x.ProductionOrderRowId == productionOrderRow.Id)
                            .ToList();
                    palletsToLoad.AddRange(others);
                }

                // With no order link at all, pallets with no production row are added, so a
                // delivery that has neither kind of row still gets loose stock.
                if (!(delivery?.SalesOrderRowId != null || delivery?.ProductionOrderRowId != null || productionOrderRow != null))
                {
                    var others = pallets.Where(x => x.ProductionOrderRow == null).ToList();
                    palletsToLoad.AddRange(others);
                }

            }
            return palletsToLoad;
        }
    }

    /// <summary>
    /// Instance version of GetPalletsToLoad that uses this row's ProductId, deposit and
    /// DeliveryModel; its loose-stock rule also needs a holder deposit.
    /// </summary>
    public List<Pallet> _getPalletsToLoad()
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            var palletsToLoad = new List<Pallet>();


            // Same stock filter as the static method, driven by the ProductId property, which
            // falls back to the delivery's order rows.
            var pallets =
                dbContext.Pallets.Include(x => x.ProductionOrderRow)
                    .Where(x => x.ProductId == ProductId &&
                                !x.HasBeenDownloaded &&
                                !x.IsDeleted &&
                                x.DepositLocation.DepositId == Entity.DepositId &&
                                x.OutboundProductTransactionRowId == null &&
                                x.InboundProductTransactionRow != null &&
                                x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= DateTime.Now &&
                                !x.InboundProductTransactionRow.IsSuspended &&
                                !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted && xx.ProductTransactionRow.ProductTransaction.DocumentDate > DateTime.Now)
                    ).ToList();

            // Each DeliveryModel access reloads the delivery from the database; a missing delivery
            // skips both order branches through the null-conditional.
            if (DeliveryModel?.Entity.SalesOrderRowId != null)
            {
                if (DeliveryModel.Entity.SalesOrderRow.Order.IsLocked)
                {
                    var locked =
                        pallets.Where(x =>
                                x.ProductionOrderRow != null &&
                                x.ProductionOrderRow.ProductionOrderId ==
                                DeliveryModel.Entity.SalesOrderRow.SalesOrderId &&
                                x.ProductionOrderRow.RowNumber == DeliveryModel.Entity.SalesOrderRow.RowNumber).ToList();

                    palletsToLoad.AddRange(locked);
                }
                else
                {
                    var others =
                        pallets
                            .Where(x => (x.ProductionOrderRow == null ||
                                         x.ProductionOrderRow != null && !x.ProductionOrderRow.Order.IsLocked) &&
                                        x.ProductId == ProductId).ToList();

                    palletsToLoad.AddRange(others);
                }
            }
            else if (DeliveryModel?.Entity.ProductionOrderRowId != null)
            {
                var others = pallets.Where(x =>
                    x.ProductionOrderRow != null &&
                    x.ProductionOrderRowId == DeliveryModel.Entity.ProductionOrderRowId).ToList();
                palletsToLoad.AddRange(others);
            }

            // Loose pallets are added only when the delivery has no order row and a holder deposit
            // is set.
            if (DeliveryModel?.Entity.SalesOrderRowId == null && DeliveryModel?.Entity.ProductionOrderRowId == null &&
                HolderDepositId != null)
            {
                var others = pallets.Where(x => x.ProductionOrderRow == null).ToList();
                palletsToLoad.AddRange(others);
            }

            return palletsToLoad;
        }
    }

    /// <summary>
    /// Reloads this row with its delivery, both order rows and their orders and products, and keeps
    /// it for later reads.
    /// </summary>
    public TripRow TripRow
    {
        get
        {
            if (_tripRow == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Found by Entity.Id, so a row not yet saved yields null here.
                    _tripRow = dbContext.TripRows.Include("Delivery.SalesOrderRow.Order").Include("Delivery.SalesOrderRow.Product").Include("Delivery.ProductionOrderRow.Order").Include("Delivery.ProductionOrderRow.Product").FirstOrDefault(x => x.Id == Entity.Id);
                }
            }
            return _tripRow;
        }
    }

    /// <summary>
    /// Supplier plant for the delivery's plant, loaded with its plant and supplier; stays null when
    /// the delivery has no plant or no non-deleted link exists.
    /// </summary>
    public SupplierPlant SupplierPlant
    {
        get
        {
            if (_supplierPlant == null && !TripRow.Delivery.PlantId.IsNullOrZero())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    _supplierPlant = dbContext.SuppliersPlants.Include("Plant").Include("Supplier").FirstOrDefault(x => !x.IsDeleted && x.PlantId == TripRow.Delivery.PlantId);
                }
            }

            return _supplierPlant;
        }
    }

    /// <summary>
    /// The returned id refers to different tables by branch: a customer for sales deliveries, a
    /// supplier for production deliveries with a supplier plant, otherwise the holder deposit.
    /// </summary>
    public int HolderId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.Order.CustomerId;
            }
            else if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.SupplierId.GetValueOrDefault();
            }
            else if (!TripRow.HolderDepositId.IsNullOrZero())
            {
                // A production delivery without a supplier plant falls through to this holder
                // deposit branch.
                return TripRow.HolderDepositId.Value;
            }

            return 0;
        }
    }

    /// <summary>
    /// Destination id if set, else plant id, else null; a holder deposit is not returned here.
    /// </summary>
    public int? HolderDestinationId
    {
        get
        {
            if (!TripRow.DestinationId.IsNullOrZero())
            {
                return TripRow.DestinationId;
            }
            else if (!TripRow.PlantId.IsNullOrZero())
            {
                return TripRow.PlantId;
            }

            return null;
        }
    }

    /// <summary>
    /// Commercial terms from here on come from the sales order row for sales deliveries, otherwise
    /// from the supplier behind the delivery's plant, otherwise a default.
    /// </summary>
    public int PaymentMethodId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.PaymentMethodId.GetValueOrDefault();
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.PaymentMethodId.GetValueOrDefault();
            }

            return 0;
        }
    }

    public int? SalesAgentId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.SalesAgentId;
            }

            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.SalesAgentId;
            }

            return null;
        }
    }

    public int? SalesAgent2Id
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.SalesAgent2Id;
            }
            return null;
        }
    }

    public int DeadlineId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.DeadlineId.GetValueOrDefault();
            }

            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.DeadlineId;
            }

            return 0;
        }
    }

    public int TransportTypeId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.TransportTypeId.GetValueOrDefault();
            }

            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.TransportTypeId.GetValueOrDefault();
            }

            return 0;
        }
    }

    public int CarriageTypeId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.CarriageTypeId.GetValueOrDefault();
            }

            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.CarriageTypeId.GetValueOrDefault();
            }

            return 0;
        }
    }

    /// <summary>
    /// Production deliveries take the supplier's Discount2 here, while RowDiscount1 takes the
    /// supplier's Discount1.
    /// </summary>
    public decimal? Discount1
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.Discount1;
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.Discount2;
            }
            return null;
        }
    }

    /// <summary>
    /// Only sales deliveries carry Discount2; any other row reads 0.
    /// </summary>
    public decimal Discount2
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.Discount2;
            }
            return 0;
        }
    }

    public decimal? RowDiscount1
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.RowDiscount1;
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.Discount1;
            }
            return null;
        }
    }

    public decimal RowDiscount2
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.RowDiscount2;
            }

            return 0;
        }
    }

    public int CurrencyId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.CurrencyId.GetValueOrDefault();
            }

            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.CurrencyId.GetValueOrDefault();
            }

            return 0;
        }
    }

    /// <summary>
    /// Reports whether the oldest non-deleted BOM of the order row's product is of sheet type;
    /// false when the delivery has no order row or the product has no BOM.
    /// </summary>
    public bool IsFromSheetsOrder
    {
        get
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
                {
                    // OrderBy CreatedAt makes the earliest BOM decide when a product has several.
                    var bom = dbContext.Boms.Where(
                        x =>
                            !x.IsDeleted &&
                            x.ProductId == Entity.Delivery.SalesOrderRow.ProductId).OrderBy(x => x.CreatedAt).FirstOrDefault();
                    if (bom != null)
                    {
                        return bom.Type == (int)BomType.SHEET;
                    }
                }
                else if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero())
                {
                    var bom = dbContext.Boms.Where(
                        x =>
                            !x.IsDeleted &&
                            x.ProductId == Entity.Delivery.ProductionOrderRow.ProductId).OrderBy(x => x.CreatedAt).FirstOrDefault();
                    if (bom != null)
                    {
                        return bom.Type == (int)BomType.SHEET;
                    }
                }

                return false;
            }
        }
    }

    /// <summary>
    /// The three holder flags match HolderId: customer for sales deliveries, supplier for
    /// production deliveries without a holder deposit, deposit when one is set.
    /// </summary>
    public bool IsHolderIsCustomer
    {
        get { return !TripRow.Delivery.SalesOrderRowId.IsNullOrZero(); }
    }

    public bool IsHolderIsSupplier
    {
        get { return !TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && TripRow.HolderDepositId.IsNullOrZero(); }
    }

    public bool IsHolderIsDeposit
    {
        get { return !TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && !TripRow.HolderDepositId.IsNullOrZero(); }
    }

    /// <summary>
    /// Resolves the product in order: the row's own product, the sales order row's product, the
    /// delivery's product for production deliveries, then the production row's product; 0
    /// otherwise.
    /// </summary>
    public int ProductId
    {
        get
        {
            if (!Entity.ProductId.IsNullOrZero())
            {
                return Entity.ProductId.GetValueOrDefault();
            }
            else if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.ProductId;
            }
            else if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                if (!TripRow.Delivery.ProductId.IsNullOrZero())
                {
                    return TripRow.Delivery.ProductId.Value;
                }
                else
                {
                    return TripRow.Delivery.ProductionOrderRow.ProductId;
                }
            }
            return 0;
        }
    }

    public decimal Price
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.Price;
            }

            return 0;
        }
    }

    public int MeasureUnitId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.MeasureUnitId;
            }
            return 0;
        }
    }

    public int? CertificationId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.CertificationId;
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.ProductionOrderRow.CertificationId;
            }
            return null;
        }
    }

    public int? DeclarationId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.DeclarationId;
            }

            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.ProductionOrderRow.DeclarationId;
            }
            return null;
        }
    }

    public int? VatId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.VatId;
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero() && SupplierPlant != null)
            {
                return SupplierPlant.Supplier.VatId;
            }
            return null;
        }
    }

    public int? ConaiId
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.Product.ConaiId;
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.ProductionOrderRow.Product.ConaiId;
            }
            return null;
        }
    }

    public decimal? ConaiWeight
    {
        get
        {
            if (!TripRow.Delivery.SalesOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.SalesOrderRow.Product.ConaiWeight;
            }
            if (!TripRow.Delivery.ProductionOrderRowId.IsNullOrZero())
            {
                return TripRow.Delivery.ProductionOrderRow.Product.ConaiWeight;
            }
            return null;
        }
    }

    public bool IsFromSalesOrderRow
    {
        get { return !TripRow.Delivery.SalesOrderRowId.IsNullOrZero(); }
    }

    public bool IsFromProductionOrderRow
    {
        get { return !TripRow.Delivery.ProductionOrderRowId.IsNullOrZero(); }
    }

    /// <summary>
    /// Gives a grouping key only for customer holders whose admission setting is
    /// SameCustomerReferenceOrderAdmissionId; null otherwise.
    /// </summary>
    public string CustomerReferenceForAdmissionRuleGrouping
    {
        get
        {
            if (!IsHolderIsCustomer)
                return null;

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // HolderId is the customer id here because IsHolderIsCustomer already passed.
                var orderAdmission = dbContext.Customers.Where(x => x.Id == HolderId)
                            .Select(x => x.OrderAdmissionId).FirstOrDefault();

                if (orderAdmission == null || orderAdmission != CustomerModel.SameCustomerReferenceOrderAdmissionId)
                    return null;

                // Takes the first non-empty reference from delivery, sales order row, then order;
                // e.g. empty delivery reference and row reference "ABC" give "ABC".
                return !string.IsNullOrEmpty(TripRow.Delivery.CustomerReference) ? TripRow.Delivery.CustomerReference : !string.IsNullOrEmpty(TripRow.Delivery.SalesOrderRow.CustomerReference) ? TripRow.Delivery.SalesOrderRow.CustomerReference : !string.IsNullOrEmpty(TripRow.Delivery.SalesOrderRow.Order.CustomerReference)
                            ? TripRow.Delivery.SalesOrderRow.Order.CustomerReference : null;
            }
        }
    }

    /// <summary>
    /// Gives the sales order id as a grouping key only for customer holders whose admission setting
    /// is SameOrderOrderAdmissionId; null otherwise.
    /// </summary>
    public int? OrderIdForAdmissionRuleGrouping
    {
        get
        {
            if (!IsHolderIsCustomer)
                return null;

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var orderAdmission = dbContext.Customers.Where(x => x.Id == HolderId)
                            .Select(x => x.OrderAdmissionId).FirstOrDefault();

                if (orderAdmission == null || orderAdmission != CustomerModel.SameOrderOrderAdmissionId)
                    return null;

                return TripRow.Delivery.SalesOrderRow.SalesOrderId;
            }
        }
    }

    public TripRowModel()
    {
    }

    public TripRowModel(int tripRowId, ErpDatabaseContainer dbContext)
        : base(tripRowId, dbContext)
    {
    }

    public TripRowModel(int tripRowId, ErpDatabaseContainer dbContext, List<string> includes)
        : base(tripRowId, dbContext, includes)
    {
    }

    /// <summary>
    /// A null entity becomes a new TripRow, so Entity is never null after construction.
    /// </summary>
    public TripRowModel(TripRow entity = null)
        : base(entity ?? new TripRow())
    {
        // TransactionTypeId starts from the delivery's only when the passed entity has its
        // Delivery loaded.
        if (entity != null && entity.Delivery != null)
        {
            TransactionTypeId = entity.Delivery.TransactionTypeId;
        }

        // New rows with no transport type get the first non-deleted default one, or stay null when
        // none is marked default.
        if (Entity.IsNew && Entity.TransportTypeId.IsNullOrZero())
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                Entity.TransportTypeId = dbContext.TransportTypes.Where(x => !x.IsDeleted && x.IsDefault).FirstOrDefault()?.Id;
            }
        }
    }

    /// <summary>
    /// Returns null when no delivery can be loaded; the cached load data is reused while the
    /// delivery stays the same.
    /// </summary>
    public ERP.Core.ViewModels.TripPlannings.TripPlanningRowsViewModel.TripPlanningRowTruckLoadInfo GetTruckloadM3FormulaElems()
    {
        // The cache is reused while the cached delivery id equals DeliveryId; any change reloads
        // all four cached values.
        if (_delivery == null || _delivery.Id != Entity.DeliveryId)
        {
            _prePopulateVarsForTruckloadM3();
            if (_delivery == null)
            {
                return null;
            }
        }

        // A delivery with no order row leaves the BOM item, routing and pallet type null, and they
        // are passed on as null.
        var tripRowInfoToUse = new ERP.Core.ViewModels.TripPlannings.TripPlanningRowsViewModel.TripPlanningRowTruckLoadInfo
        {
            BomItem = _bomItem,
            LastProductionOrderRowRouting = _lastProductionOrderRowRouting,
            PalletType = _palletType,
            ShippingQuantity = Entity.ShippingQuantity,
        };
        return tripRowInfoToUse;
    }

    /// <summary>
    /// Cache shared by GetTruckloadM3FormulaElems and CalculateTruckloadM3; _delivery's id marks
    /// which delivery the other three belong to.
    /// </summary>
    private BomItem _bomItem { get; set; } = null;
    private ProductionOrderRowRouting _lastProductionOrderRowRouting { get; set; } = null;
    private PalletType _palletType { get; set; } = null;
    private Delivery _delivery { get; set; } = null;

    /// <summary>
    /// Refills the truckload cache for the current DeliveryId; on early return everything except
    /// possibly _delivery stays null.
    /// </summary>
    private void _prePopulateVarsForTruckloadM3()
    {
        // Everything is cleared first so no values from a previous delivery survive a failed or
        // partial load.
        _bomItem = null;
        _delivery = null;
        _lastProductionOrderRowRouting = null;
        _palletType = null;


        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            // A delivery that exists but has neither order row is kept in _delivery, so callers
            // treat it as loaded but find no BOM item.
            _delivery = dbContext.Deliveries.Where(x => x.Id == Entity.DeliveryId)
                .Include(x => x.SalesOrderRow)
                .Include(x => x.ProductionOrderRow)
                .FirstOrDefault();

            // having product is depracate (in this school of tripRow do not exist, they are made only from sales/production order rows...)
            if (_delivery == null || (_delivery.SalesOrderRowId == null && _delivery.ProductionOrderRowId == null))
            {
                return;
            }

            using (var viwsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // The BOM item is matched on Entity.ProductId, not on the ProductId property with
                // its fallbacks.
                var tmp = Entity.ProductId;
                _bomItem = viwsDbContext.BomsEditableList.Where(x => x.ProductId == tmp).FirstOrDefault();
            }

            // Sales deliveries have no production row id, so the matching non-deleted production
            // row is found by sales order id and row number; no match leaves 0.
            int productionOrderRowId = _delivery.ProductionOrderRowId ?? 0;
            if (((int?)productionOrderRowId).IsNullOrZero())
            {
                productionOrderRowId = dbContext.ProductionOrderRows
                            .Where(x => !x.IsDeleted &&
                                x.ProductionOrderId == _delivery.SalesOrderRow.SalesOrderId &&
                                x.RowNumber == _delivery.SalesOrderRow.RowNumber)
                           .Select(x => x.Id)
                           .FirstOrDefault();
            }
            // The newest routing by Id wins; none exists when the row id is 0 or has no routings.
            _lastProductionOrderRowRouting = dbContext.ProductionOrderRowRoutings
                .Where(x => !x.IsDeleted && x.ProductionOrderRowId == productionOrderRowId)
                .OrderByDescending(x => x.Id)
                .FirstOrDefault();


            // Routing pallet type first, then the BOM item's, else 0, which is then looked up as
            // id 0.
            int palletTypeId = _lastProductionOrderRowRouting?.PalletTypeId ?? _bomItem?.PalletTypeId ?? 0;
            _palletType = dbContext.PalletTypes.FirstOrDefault(x => palletTypeId == x.Id);
        }

    }

    /// <summary>
    /// Recomputes Entity.TruckloadM3 through the GetTotalTruckLoadM3 database function, leaving it
    /// untouched when no delivery can be loaded.
    /// </summary>
    public async Task CalculateTruckloadM3()
    {
        // Same cache check as GetTruckloadM3FormulaElems, so both read the same loaded values.
        if (_delivery == null || _delivery.Id != Entity.DeliveryId)
        {
            _prePopulateVarsForTruckloadM3();
            if (_delivery == null)
            {
                return;
            }
        }

        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            if (_bomItem != null)
            {
                // Routing values override the BOM item's, with 0 when both are null; e.g. routing
                // QuantityPerBundle null and BOM 50 gives 50.
                var quantityPerBundle = _lastProductionOrderRowRouting?.QuantityPerBundle ?? _bomItem.QuantityPerBundle ?? 0;
                var bundlesPerLayer = _lastProductionOrderRowRouting?.BundlesPerLayer ?? _bomItem.BundlesPerLayer ?? 0;
                var layersPerPallet = _lastProductionOrderRowRouting?.LayersPerPallet ?? _bomItem.LayersPerPallet ?? 0;
                var quantityPerPallet = _lastProductionOrderRowRouting?.QuantityPerPallet ?? _bomItem.QuantityPerPallet ?? 0;

                // Shipping quantity is passed as an absolute value, so a negative quantity gives
                // the same volume as its positive.
                var r = dbContext.GetTotalTruckLoadM3(_bomItem.PalletOverallWidth ?? 0,
                    _bomItem.PalletOverallLength ?? 0,
                    _bomItem.PalletOverallHeight ?? 0,
                    quantityPerBundle,
                    bundlesPerLayer,
                    layersPerPallet,
                    quantityPerPallet,
                    Math.Abs(Entity.ShippingQuantity),
                    _palletType?.Width ?? 0,
                    _palletType?.Length ?? 0,
                    _palletType?.PalletHeight ?? 0,
                    _bomItem.PieceWidth,
                    _bomItem.PieceLength,
                    _bomItem.GrossM2Unit,
                    _bomItem.FluteThickness.GetValueOrDefault(),
                    _bomItem.Type).FirstOrDefault();

                if (r != null)
                {
                    Entity.TruckloadM3 = r.TotalTruckLoadM3;
                    return;
                }
            }

            // A missing BOM item or an empty function result sets the volume to 0.
            Entity.TruckloadM3 = 0;
        }
    }

    /// <summary>
    /// Adds the entity when this context does not track it yet, then saves everything pending in
    /// the context.
    /// </summary>
    public override TripRow Save(ErpDatabaseContainer dbContext)
    {
        if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            dbContext.TripRows.Add(Entity);

        var result = dbContext.SaveChanges();
        // Only a save that writes exactly one row returns the entity; a call that writes other
        // changed entries too returns null.
        if (result == 1)
            return Entity;
        return null;
    }

    public override bool Delete(ErpDatabaseContainer dbContext)
    {
        return Delete(Entity.Id, dbContext);
    }

    /// <summary>
    /// Soft-deletes the row and its pallets, creating a context when none is passed and disposing
    /// only that one.
    /// </summary>
    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
        var needToDispose = false;
        if (dbContext == null)
        {
            dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            needToDispose = true;
        }
        // First throws when no trip row has this id, even if it is already soft-deleted.
        var entity = dbContext.TripRows.Include(x => x.TripRowPallets).First(x => x.Id == id);

        // Cambio lo stato della Pallet collegata alla TripRow.
        foreach (var tripRowPallet in entity.TripRowPallets.Where(x => !x.IsDeleted))
        {
            var pallet = dbContext.Pallets.FirstOrDefault(x => x.Id == tripRowPallet.PalletId);
            // Each linked pallet gets a new location record at its current deposit location,
            // stamped with the current user.
            pallet.CreatePalletLocation(pallet.DepositLocationId, AuthenticationHelper.CurrentUser.Id, null,
                dbContext: dbContext);
            // The link is flagged deleted rather than removed, so it still exists but is excluded
            // from counts.
            tripRowPallet.IsDeleted = true;
        }

        entity.IsDeleted = true;

        var result = dbContext.SaveChanges();

        if (needToDispose)
        {
            dbContext.Dispose();
        }

        // Linked pallets flagged with the row raise the count, which still counts as success.
        if (result > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a detached row loaded with the given include paths, or null when the id is not
    /// found.
    /// </summary>
    public override TripRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<TripRow> query = dbContext.TripRows;

            if (defaultIncludes != null)
            {
                foreach (string include in defaultIncludes)
                {
                    query = query.Include(include);
                }
            }

            // AsNoTracking keeps the row unattached, so later edits need a context such as the one
            // Save uses to attach it.
            var entity = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

            return entity;
        }
    }

    /// <summary>
    /// Gathers notes inherited from the delivery's customer, order row, the delivery itself and the
    /// product's BOM, picking usages by each linking rule's entity name.
    /// </summary>
    public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
    {
        var tableRecordNotes = new List<Note>();

        // Customer note
        if (!((int?)DeliveryId).IsNullOrZero())
        {
            // First throws when DeliveryId does not match a delivery.
            var delivery = dbContext.Deliveries.Where(x => x.Id == DeliveryId).Include(x => x.ProductionOrderRow.Order).Include(x => x.SalesOrderRow.Order).First();

            var noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Customer").Select(x => x.NoteUsageId).ToList();

            // Production deliveries take the production order's customer; otherwise the sales
            // order's, which is null when there is no sales row.
            var customerId = delivery.ProductionOrderRowId.IsNullOrZero() ? delivery.SalesOrderRow?.Order.CustomerId : delivery.ProductionOrderRow.Order.CustomerId;

            if (!customerId.IsNullOrZero())
            {
                // Each step appends notes whose usage matches the rule set and whose TableRecordId
                // is that entity's id.
                tableRecordNotes = tableRecordNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == customerId).ToList()).ToList();
            }

            // SalesOrderRow note
            if (!delivery.SalesOrderRowId.IsNullOrZero())
            {
                noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "SalesOrderRow").Select(x => x.NoteUsageId).ToList();
                var salesOrderRowId = delivery.SalesOrderRowId.Value;

                tableRecordNotes = tableRecordNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == salesOrderRowId).ToList()).ToList();
            }

            // ProductionOrderRow note
            if (!delivery.ProductionOrderRowId.IsNullOrZero())
            {
                noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "ProductionOrderRow").Select(x => x.NoteUsageId).ToList();
                var productionOrderRowId = delivery.ProductionOrderRowId.Value;

                tableRecordNotes = tableRecordNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == productionOrderRowId).ToList()).ToList();
            }

            // Delivery note
            noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Delivery").Select(x => x.NoteUsageId).ToList();
            tableRecordNotes = tableRecordNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == delivery.Id).ToList()).ToList();

            // Bom note
            noteUsageIds = noteUsageLinkingRules.Where(x => x.NoteUsage.EntityName == "Bom").Select(x => x.NoteUsageId).ToList();
            // For sales or loose deliveries the sales row's product is used, falling back to the
            // delivery's product or 0.
            var productId = delivery.ProductionOrderRowId.IsNullOrZero() ? delivery.SalesOrderRow?.ProductId ?? delivery.ProductId.GetValueOrDefault(0) : delivery.ProductionOrderRow.ProductId;
            // DefaultIfEmpty(0) gives 0 when the product has no BOM, and the check below then
            // skips the BOM notes.
            var bomId = dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
            if (!((int?)bomId).IsNullOrZero())
            {
                tableRecordNotes = tableRecordNotes.Concat(dbContext.Notes.Where(x => noteUsageIds.Contains(x.UsageId) && !x.IsDeleted && x.TableRecordId == bomId).ToList()).ToList();
            }
        }

        return tableRecordNotes;
    }

    /// <summary>
    /// Returns all matching rows as a detached, fully loaded list, so the context can be disposed
    /// before the caller enumerates.
    /// </summary>
    public override IEnumerable<TripRow> GetEntities(System.Linq.Expressions.Expression<Func<TripRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            IQueryable<TripRow> query = dbContext.TripRows;

            if (defaultIncludes != null)
            {
                foreach (string include in defaultIncludes)
                {
                    query = query.Include(include);
                }
            }

            var entities = query.Where(predicate).AsNoTracking().ToList();

            return entities.AsEnumerable();
        }
    }

    /// <summary>
    /// Sets the error and warning validators on first use, then runs the base validation with them.
    /// </summary>
    public override bool Validate()
    {
        if (Validator == null)
            Validator = new TripRowValidator();

        if (WarningValidator == null)
            WarningValidator = new TripRowWarningValidator();

        return base.Validate();
    }
}
