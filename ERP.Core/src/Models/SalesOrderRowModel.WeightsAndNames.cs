/*
 * Derives computed and display values for one sales order row: weights from the product's
 * ConaiWeight, square-metre quantities and prices via BomModel, dotted names that combine the
 * order's document number with the row number, customer reference strings, and pallet counts. Most
 * getters open a new ErpDatabaseContainer on the selected connection string and look records up by
 * the ids on Entity, so each read queries the database again. Only CustomerModel and
 * PalletMovementByCustomerModels keep their result in a backing field after the first read.
 * IsClosedQuickly is the one member that writes, saving the closed flag directly to the database.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Quantity times the product's ConaiWeight (a null weight counts as 0), divided by 1000;
        /// for example 250 units with ConaiWeight 40 give 10. It returns 0 when no product matches
        /// ProductId.
        /// </summary>
        public decimal WeightKG
        {
            get
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Turning lazy loading off means only the product's own columns are read, and
                    // navigation properties stay unloaded.
                    db.Configuration.LazyLoadingEnabled = false;
                    var product = db.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null)
                    {
                        return (Entity.Quantity * product.ConaiWeight.GetValueOrDefault()) / 1000;
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// The same ConaiWeight divided by 1000 for a single unit, regardless of Quantity; for
        /// example a weight of 40 gives 0.04.
        /// </summary>
        public decimal UnitWeightKG
        {
            get
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    db.Configuration.LazyLoadingEnabled = false;
                    var product = db.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null)
                    {
                        return (product.ConaiWeight.GetValueOrDefault()) / 1000;
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// Delegates to BomModel.GetM2UnitFromProduct with the row's ProductId and opens no context
        /// of its own.
        /// </summary>
        public decimal UnitMQ
        {
            get
            {
                return BomModel.GetM2UnitFromProduct(Entity.ProductId);
            }
        }
        /// <summary>
        /// Multiplies by OrderedQuantity rather than Entity.Quantity; for example 0.5 per unit
        /// times 120 gives 60.
        /// </summary>
        public decimal TotalMQ
        {
            get
            {
                return UnitMQ * OrderedQuantity;
            }
        }

        /// <summary>
        /// Gives the price per square metre. When the row's measure unit code is "MQ", the price is
        /// already per square metre and is returned unchanged; otherwise it is divided by UnitMQ.
        /// The result is 0 when the product or unit is missing, or when UnitMQ is not positive, and
        /// that last case also prevents a division by zero.
        /// </summary>
        public decimal PriceMQ
        {
            get
            {

                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    db.Configuration.LazyLoadingEnabled = false;
                    var product = db.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null)
                    {
                        var unit = db.MeasureUnits.Where(x => x.Id == Entity.MeasureUnitId).FirstOrDefault();
                        if (unit != null)
                        {
                            // This is an exact, case-sensitive string comparison on the unit code.
                            if (unit.Code == "MQ")
                            {
                                return Entity.Price;
                            }
                            else if (UnitMQ > 0)
                            {
                                // Price / UnitMQ, e.g. 12 / 0.5 = 24 per square metre.
                                var totalPrice = Entity.Price / UnitMQ;
                                return totalPrice;
                            }
                        }
                    }
                    return 0;
                }

            }
        }

        /// <summary>
        /// Eagerly includes the order's rows with their charges, its production rows and its
        /// customer, so OrderModel can use them after the context is disposed. Every read runs the
        /// query again and returns a new instance.
        /// </summary>
        public OrderModel OrderModel
        {
            get
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var order = db.Orders.Include("SalesOrderRows.Charges").Include("ProductionOrderRows").Include("Customer").Where(x => x.Id == Entity.SalesOrderId).FirstOrDefault();
                    return new OrderModel(order);
                }
            }
        }

        public TableModel TableModel
        {
            get
            {
                // The as-cast passes null to TableModel when Table is not a Table.
                return new TableModel(Table as Table);
            }
        }

        /// <summary>
        /// For a row on a saved order, joins the trimmed document number and the 1-based row number
        /// padded to two digits; for example "SO123" with RowNumber 4 gives "SO123.05". Without an
        /// order id it returns the unpadded "5".
        /// </summary>
        public string FullName
        {
            get
            {
                if (Entity.SalesOrderId != 0)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var order = db.Orders.Where(x => x.Id == Entity.SalesOrderId).AsNoTracking().FirstOrDefault();

                        var components = new string[]
                        {
                            order.DocumentNumber?.Trim(),
                            (Entity.RowNumber + 1).ToString("00")?.Trim()
                        };
                        // Null and empty parts are dropped, so a blank document number yields "05"
                        // with no leading dot.
                        var join = string.Join(".", components.Where(component => component != null && component != ""));
                        return join;
                    }
                }
                else
                {
                    return (Entity.RowNumber + 1).ToString();
                }
                
            }
        }

        /// <summary>
        /// Builds the reference, then appends " / row" and " - " plus the date as dd/MM/yyyy, each
        /// only when that value is present; for example "PO77" with row 3 gives "PO77 / 3". A null
        /// reference concatenates as empty, giving " / 3".
        /// </summary>
        public string CustomerReferenceString
        {
            get
            {
                var reference = Entity.CustomerReference;
                if (Entity.CustomerReferenceRow.HasValue) reference += " / " + Entity.CustomerReferenceRow.ToString();
                if (Entity.CustomerReferenceDate.HasValue)
                    reference += string.Format(" - {0:dd/MM/yyyy}", Entity.CustomerReferenceDate);
                return reference;
            }
        }

        /// <summary>
        /// Falls back to the order-level reference, built the same way, only when the row-level
        /// string is null or empty. A row string made only of suffixes counts as present.
        /// </summary>
        public string ReportCustomerReferenceString
        {
            get
            {
                if (string.IsNullOrEmpty(CustomerReferenceString))
                {
                    var reference = Entity.Order.CustomerReference;
                    if (Entity.Order.CustomerReferenceRow.HasValue) reference += " / " + Entity.Order.CustomerReferenceRow.ToString();
                    if (Entity.Order.CustomerReferenceDate.HasValue)
                        reference += string.Format(" - {0:dd/MM/yyyy}", Entity.Order.CustomerReferenceDate);
                    return reference;
                }
                return CustomerReferenceString;
            }
        }

        /// <summary>
        /// Uses the already loaded Entity.Order instead of querying, and does not zero-pad the row
        /// number, so "SO123" with RowNumber 4 gives "SO123.5". Without an order it returns the raw
        /// zero-based RowNumber.
        /// </summary>
        public string DeliveriesFullName
        {
            get
            {
                if (Entity.Order != null)
                {
                    var components = new string[]
                    {
                        Entity.Order.DocumentNumber?.Trim(),
                        (Entity.RowNumber + 1).ToString()?.Trim()
                    };
                    var join = string.Join(".", components.Where(component => component != null && component != ""));
                    return join;
                }
                else
                {
                    return Entity.RowNumber.ToString();
                }
            }
        }

        /// <summary>
        /// Cached in _customerModel after the first read, so a later change to the order's customer
        /// is not picked up. It reads Entity.Order.CustomerId, so the order must be loaded.
        /// </summary>
        public CustomerModel CustomerModel
        {
            get
            {
                if (_customerModel == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customer = db.Customers.Where(x => x.Id == Entity.Order.CustomerId).FirstOrDefault();
                        _customerModel = new CustomerModel(customer);
                    }

                }
                return _customerModel;
            }
        }

        /// <summary>
        /// For a BOM of Type 1 it returns only Description1; otherwise it returns "Code -
        /// Description1" with empty parts dropped. First throws InvalidOperationException when no
        /// product matches ProductId.
        /// </summary>
        public string ProductFullName
        {
            get
            {
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;
                        var product = db.Products.Where(x => x.Id == Entity.ProductId).First();
                        var bom = db.Boms.Where(x => x.ProductId == Entity.ProductId).FirstOrDefault();
                        if (bom != null && bom.Type == 1)
                        {
                            return product.Description1;
                        }
                        else
                        {
                            var components = new string[]
                        {
                            product.Code?.Trim(),
                            product.Description1?.Trim()
                        };
                            return string.Join(" - ", components.Where(component => component != null && component != ""));
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Needs no database access; a null order formats as empty, giving ".05" for RowNumber 4.
        /// </summary>
        public string FormattedDocumentNumber => String.Format("{0}.{1:00}", Entity.Order?.DocumentNumber, Entity.RowNumber + 1);

        /// <summary>
        /// The setter updates the in-memory entity, saves only IsClosed on the matching database
        /// row in its own context, and then raises the change notification. First throws if the row
        /// has no saved record with this Id.
        /// </summary>
        public bool IsClosedQuickly
        {
            set
            {
                Entity.IsClosed = value;
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var row = db.SalesOrderRows.Where(x => x.Id == Entity.Id).First();
                    row.IsClosed = Entity.IsClosed;
                    db.SaveChanges();
                }
                NotifyPropertyChanged("IsClosedQuickly");
            }
            get => Entity.IsClosed;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so status is true for a closed production row with a
        /// nonzero produced-plus-purchased total, or whenever that total exceeds Entity.Quantity;
        /// for example quantity 100, produced 90 and purchased 15 give true. When OrderModel is not
        /// null, the order must also be locked. Each OrderModel access queries again.
        /// </summary>
        public bool ShouldUseProducedQuantity
        {
            get
            {
                var status = IsClosedProductionOrderRow &&
                             ProducedQuantity + PurchasedQuantity != 0 ||
                             ProducedQuantity + PurchasedQuantity > Entity.Quantity;
                if (OrderModel != null)
                {
                    return status && OrderModel.Entity.IsLocked;
                }
                return status;
            }
        }

        /// <summary>
        /// Built once by _getPalletMovementByCustomerModels and reused on later reads.
        /// </summary>
        public ObservableCollection<PalletMovementModel> PalletMovementByCustomerModels
        {
            get
            {
                if (_palletMovementByCustomerModels == null)
                {
                    _palletMovementByCustomerModels = _getPalletMovementByCustomerModels();
                }
                return _palletMovementByCustomerModels;
            }
        }
        /// <summary>
        /// Computes the ceiling of quantity divided by the BOM routing's QuantityPerPallet, using
        /// the first non-deleted component for the product. The quantity used is
        /// InternalDepositsStock, as last assigned; for example 130 with 50 per pallet gives 3. The
        /// result is 0 without a product, component or routing.
        /// </summary>
        public int UdcNumber
        {
            get
            {
                var quantity = OrderedQuantity;
                if (ShouldUseProducedQuantity)
                {
                    quantity = ProducedQuantity;
                }
                quantity = InternalDepositsStock;
                int productId = 0;
                if (Entity != null && !Entity.ProductId.IsNullOrZero())
                {
                    productId = Entity.ProductId;
                }
                if (!productId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var component = db.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                        if (component != null && component.BomRouting != null)
                        {
                            // A null or zero per-pallet value returns 0 before the division.
                            if (component.BomRouting.QuantityPerPallet.IsNullOrZero()) return 0;
                            return Convert.ToInt32(Math.Ceiling((decimal)(quantity / (decimal?)component.BomRouting.QuantityPerPallet)));
                        }
                    }
                    return 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// For an order that is not locked, a customer-specific palletization for this customer and
        /// product takes precedence. Otherwise, or for a locked order, it falls back to the BOM
        /// routing value, and to 0 when neither exists.
        /// </summary>
        public int QuantityPerPallet
        {
            get
            {
                int productId = 0;
                if (Entity != null && !Entity.ProductId.IsNullOrZero())
                {
                    productId = Entity.ProductId;
                }
                if (!productId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        if (OrderModel != null && OrderModel.Entity != null && !OrderModel.Entity.IsLocked)
                        {
                            var customerPalletization = db.CustomerPalletizations.Where(x => x.CustomerId == OrderModel.Entity.CustomerId && x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                            if (customerPalletization != null)
                            {
                                return customerPalletization.QuantityPerPallet;
                            }
                        }

                        var component = db.BomComponents.Include("BomRouting").Where(x => x.ProductId == productId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                        if (component != null && component.BomRouting != null)
                        {
                            // Like UdcNumber, this checks BomRouting for null before reading it.
                            return component.BomRouting.QuantityPerPallet.GetValueOrDefault();
                        }
                    }
                    return 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// Formats as "D1 x D2 x D3" with missing dimensions shown as 0, for example "120 x 80 x
        /// 0", using the current culture's decimal format. It returns an empty string when Product
        /// is not loaded.
        /// </summary>
        public string ProductDimensions
        {
            get
            {
                if (Entity.Product != null)
                {
                    return Entity.Product.Dimension1.GetValueOrDefault().ToString() + " x " + Entity.Product.Dimension2.GetValueOrDefault().ToString() + " x " + Entity.Product.Dimension3.GetValueOrDefault().ToString();
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Same formula as WeightKG but with StockQuantity; lazy loading stays enabled here.
        /// </summary>
        public decimal StockWeightKG
        {
            get
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var product = db.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();
                    if (product != null)
                    {
                        return (StockQuantity * product.ConaiWeight.GetValueOrDefault()) / 1000;
                    }

                    return 0;
                }
            }
        }

        /// <summary>
        /// StockQuantity times the unit square metres, divided by 1000; for example 2000 times 0.5
        /// divided by 1000 gives 1.
        /// </summary>
        public decimal StockM2 => (StockQuantity * BomModel.GetM2UnitFromProduct(Entity.ProductId))/1000;

    }
}
