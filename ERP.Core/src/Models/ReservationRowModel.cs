/*
 * Wraps a single reservation row for display and editing, adding read-only figures built from
 * database lookups: delivery date, holder name, pallet quantities, consumption and remaining
 * stock. Some getters open a short-lived ErpDatabaseContainer on the selected connection string
 * each time they are read, while HolderName and the pallet quantities query the shared
 * App.DatabaseContext. The four transaction-field setters keep the main and alternative quantities
 * consistent by converting between measure units through MeasureUnitsHelpers.TryConvert and
 * rounding to the product group's decimals. Loading, saving and deleting override BaseModel, and
 * deletion also resets the linked requirement's state and rewrites order sheets through
 * ReservationHelper.
 */
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Documents;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public class ReservationRowModel : BaseModel<ReservationRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on first read of Table and kept for the life of this model
        /// instance.
        /// </summary>
        IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs only once per instance; later reads return the cached value
                // without touching the database.
                if (_table == null)
                {
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed right after the
                        // query, so the cached table must not rely on navigation loading later.
                        db.Configuration.LazyLoadingEnabled = false;

                        // First throws if no table metadata row has the entity name
                        // ReservationRow, so that row must exist in the database.
                        _table = db.Tables.Where(x => x.EntityName == "ReservationRow").First();
                    }
                }
                return _table;
            }
        }
        /// <summary>
        /// Returns the shipping date as two-digit day, two-digit month and four-digit year
        /// separated by slashes, or an empty string when neither lookup finds a delivery.
        /// </summary>
        public string DeliveryDate
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // First choice is a non-deleted delivery attached directly to this row's
                    // production order row.
                    var deliveryPO = db.Deliveries.Where(x => x.ProductionOrderRowId == Entity.ProductionOrderRowId && !x.IsDeleted).FirstOrDefault();
                    if (deliveryPO != null)
                        return deliveryPO.ShippingDate.Date.ToString("dd/MM/yyyy");

                    // Fallback path: production order row, then its order, then the non-deleted
                    // sales order row with the same row number, then that sales order row's first
                    // delivery. A null at any step gives a null result, and the empty string is
                    // returned.
                    var deliverySA = db.ProductionOrderRows.Include("Order.SalesOrderRows")
                                                            .Where(x => x.Id == Entity.ProductionOrderRowId && !x.IsDeleted)
                                                            .Select(x => x.Order.SalesOrderRows.Where(y => y.RowNumber == x.RowNumber && !y.IsDeleted).FirstOrDefault())
                                                            .Select(x => x.Deliveries.Where(y => y.SalesOrderRowId == x.Id).FirstOrDefault()).FirstOrDefault();
                    if (deliverySA != null)
                        return deliverySA.ShippingDate.Date.ToString("dd/MM/yyyy");

                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Finds the transaction of the first non-deleted transaction row for this product and
        /// returns the holder name in priority order: customer, then supplier, then machine. A
        /// customer or supplier whose Name1 is null is skipped, and an empty string is returned
        /// when nothing matches.
        /// </summary>
        public string HolderName
        {
            get
            {
                string holderName = "";

                // The Select does not filter anything, so this check is true whenever any
                // non-deleted transaction row exists for the product. The following First is
                // therefore guaranteed a row.
                if (App.DatabaseContext.ProductTransactionRows.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).Select(x => x.ProductTransaction).Any())
                {
                    ProductTransaction productTransaction = new ProductTransaction();
                    // No ordering is applied, so "first" is whichever matching row the query
                    // returns.
                    productTransaction = App.DatabaseContext.ProductTransactionRows.Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).First().ProductTransaction;
                    if (productTransaction != null)
                    {
                        Customer customer = new Customer();
                        Supplier supplier = new Supplier();
                        Machine machine = new Machine();
                        customer = productTransaction.Customer;
                        if (customer != null)
                        {
                            holderName = customer.Name1;
                            if (holderName != null) return holderName;
                        }
                        supplier = productTransaction.Supplier;
                        if (supplier != null)
                        {
                            holderName = supplier.Name1;
                            if (holderName != null) return holderName;
                        }
                        machine = productTransaction.Machine;
                        if (machine != null)
                        {
                            // Unlike the customer and supplier branches, the machine description
                            // is returned even when it is null.
                            holderName = machine.Description;
                            return holderName;
                        }
                    }
                }
                return holderName;
            }
        }
        /// <summary>
        /// Reads the main quantity of the inbound transaction row on the first pallet found for
        /// this product. It returns 0 when there is no pallet, no inbound row or a null quantity.
        /// </summary>
        public decimal? LoadedQuantity
        {
            get
            {
                decimal? total = 0;

                // This check is true whenever any pallet exists for the product, because the
                // projection does not drop pallets whose inbound row is null. The null case is
                // handled after First.
                if (App.DatabaseContext.Pallets.Where(x => x.ProductId == Entity.ProductId).Select(x => x.InboundProductTransactionRow).Any())
                {
                    ProductTransactionRow productTransactionRow = new ProductTransactionRow();
                    productTransactionRow = App.DatabaseContext.Pallets.Where(x => x.ProductId == Entity.ProductId).First().InboundProductTransactionRow;
                    if (productTransactionRow != null)
                    {
                        total = productTransactionRow.MainQuantity;
                        if (total.HasValue) return total;
                    }
                }
                return total;
            }
        }
        /// <summary>
        /// Mirror of LoadedQuantity that uses the outbound transaction row of the first pallet
        /// found for the product, and returns 0 in the same fallback cases.
        /// </summary>
        public decimal? UnloadedQuantity
        {
            get
            {
                decimal? total = 0;

                if (App.DatabaseContext.Pallets.Where(x => x.ProductId == Entity.ProductId).Select(x => x.OutboundProductTransactionRow).Any())
                {
                    ProductTransactionRow productTransactionRow = new ProductTransactionRow();
                    productTransactionRow = App.DatabaseContext.Pallets.Where(x => x.ProductId == Entity.ProductId).First().OutboundProductTransactionRow;
                    if (productTransactionRow != null)
                    {
                        total = productTransactionRow.MainQuantity;
                        if (total.HasValue) return total;
                    }
                }
                return total;
            }
        }
        /// <summary>
        /// Computes the production order row quantity plus the unloaded quantity minus the loaded
        /// quantity. For example, 500 + 50 - 120 gives 430. With no pallet or no production order
        /// row, the base is 0, so the result is 50 - 120 = -70.
        /// </summary>
        public decimal? StockQuantity
        {
            get
            {
                decimal? total = 0;

                if (App.DatabaseContext.Pallets.Where(x => x.ProductId == Entity.ProductId).Select(x => x.ProductionOrderRow).Any())
                {
                    ProductionOrderRow productionOrderRow = new ProductionOrderRow();
                    productionOrderRow = App.DatabaseContext.Pallets.Where(x => x.ProductId == Entity.ProductId).First().ProductionOrderRow;
                    if (productionOrderRow != null)
                    {
                        total = productionOrderRow.Quantity;
                        // If total is null here, lifted decimal? arithmetic makes both return
                        // expressions null.
                        if (total.HasValue) return (total + UnloadedQuantity) - LoadedQuantity;
                    }
                }
                return (total + UnloadedQuantity) - LoadedQuantity;
            }
        }

        /// <summary>
        /// Cached product model, built on first read of ProductModel.
        /// </summary>
        ProductModel _productModel;
        public ProductModel ProductModel 
        {
            get
            {
                if (_productModel == null)
                {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The ProductGroup include is loaded while the temporary context is alive,
                        // because the context is disposed as soon as the model is built.
                        _productModel = new ProductModel(Entity.ProductId, db, new List<string> { "ProductGroup" });
                    }
                }
                return _productModel;
            }
        }
        /// <summary>
        /// Returns the sheet detail, with Quality included, only when the product's group treatment
        /// equals the configured stock treatment id and its material is a corrugated sheet type.
        /// Otherwise, or when there is no product id or no product, it returns null.
        /// </summary>
        public ProductSheetDetail ProductSheetDetails
        {
            get
            {
                // Skips the database entirely when ProductId is zero.
                if (!((int?)Entity.ProductId).IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var product = db.Products.Where(x => !x.IsDeleted && x.Id == Entity.ProductId).Include("ProductGroup.Material").FirstOrDefault();
                        if (product != null)
                        {
                            var treatmentStock = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");
                            var productTypeCorrugatedSheet = ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;

                            // Reads ProductGroup and Material directly, so a product found here is
                            // expected to have both set; the include above loads them.
                            if (product.ProductGroup.TreatmentId == treatmentStock && product.ProductGroup.Material.ProductTypeId == productTypeCorrugatedSheet)
                            {
                                var productSheetDetail = db.ProductSheetDetails.Where(x => x.ProductId == Entity.ProductId).Include("Quality").FirstOrDefault();

                                return productSheetDetail;
                            }
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// This pair lets the view toggle between a closed and an open marker; exactly one of the
        /// two is Visible at any time.
        /// </summary>
        public Visibility HasBeenClosedChecked => Entity.IsClosed ? Visibility.Visible : Visibility.Collapsed;
        public Visibility HasBeenClosedUnchecked => Entity.IsClosed ? Visibility.Collapsed : Visibility.Visible;
        /// <summary>
        /// Joins the document number, document date and a labelled row number with " - ", dropping
        /// null or empty parts. For example, "R12", a date string and "Row: 3" become "R12 -
        /// &lt;date&gt; - Row: 3". Without a reservation it returns only the row number.
        /// </summary>
        public string FullName
        {
            get
            {
                if (Entity.Reservation != null)
                {
                    // The row label comes from the application resources, so its text follows the
                    // resource file.
                    var rowLabel = App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label");

                    return string.Join(" - ", new string[] {
                                Entity.Reservation.DocumentNumber?.Trim(),
                                Entity.Reservation.DocumentDate?.ToShortDateString()?.Trim(),
                                $"{rowLabel}: {Entity.RowNumber.ToString()?.Trim()}"
                            }.Where(component => component != null && component != ""));
                }
                return Entity.RowNumber.ToString();
            }
        }
        /// <summary>
        /// Joins the product group code and the product code with " - ", for example "GRP - P01",
        /// dropping null or empty codes. It returns an empty string when there is no product.
        /// </summary>
        public string ProductFullName 
        { 
            get 
            {
                if (Entity.Product != null)
                    return string.Join(" - ", new string[] {
                                    Entity.Product.ProductGroup.Code?.Trim(),
                                    Entity.Product.Code?.Trim()
                                }.Where(component => component != null && component != ""));

                return "";
            } 
        }
        /// <summary>
        /// Formats the three row dimensions as width x length x height text, for example
        /// "10x20x30".
        /// </summary>
        public string Dimensions => $"{Entity.Dimension1}x{Entity.Dimension2}x{Entity.Dimension3}";
        bool _isView { get; set; }
        public bool IsView { get { return _isView; } set { _isView = value; NotifyPropertyChanged("IsView"); } }
        /// <summary>
        /// Queries the database on every read; it is not cached. When no product matches, it
        /// returns a new Product with an empty ProductGroup, so the unit conversions below can read
        /// Dimension1, Grammage and DecimalsNumber without null checks. An empty group gives 0
        /// decimals.
        /// </summary>
        public Product Product
        {
            get
            {
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var product = db.Products.Where(x => x.Id == Entity.ProductId).Include("ProductGroup").FirstOrDefault();
                    if (product == null)
                    {
                        product = new Product();
                        product.ProductGroup = new ProductGroup();
                    }

                    return product;
                }
            }
        }

        #region TransactionFields

        /// <summary>
        /// Changing the main unit keeps the alternative quantity as the source and recomputes the
        /// main quantity from it. Setting the same value does nothing except raise the change
        /// notification.
        /// </summary>
        public int MainMeasureUnitId
        {
            get
            {
                return Entity.MainMeasureUnitId;
            }
            set
            {
                if (Entity.MainMeasureUnitId != value)
                {
                    Entity.MainMeasureUnitId = value;

                    if (Entity.AlternativeMeasureUnitId == Entity.MainMeasureUnitId)
                        MainQuantity = AlternativeQuantity;
                    else
                    {
                        decimal convertedQuantity;
                        // Converts from the alternative unit to the main unit using the product's
                        // first two dimensions and grammage, with 0 standing in for missing
                        // values. The Product property is read three times here and once more for
                        // rounding, and each read is a separate database query.
                        MeasureUnitsHelpers.TryConvert(Entity.ProductId,
                                  Entity.AlternativeMeasureUnitId,
                                  Entity.MainMeasureUnitId,
                                  Product.Dimension1 ?? 0,
                                  Product.Dimension2 ?? 0,
                                  Product.Grammage ?? 0, AlternativeQuantity, out convertedQuantity);
                        // Rounds to the product group's decimals. Going through the MainQuantity
                        // setter then converts back and overwrites Entity.AlternativeQuantity with
                        // the round-tripped value.
                        MainQuantity = Math.Round(convertedQuantity, Product.ProductGroup.DecimalsNumber);
                    }
                }
                NotifyPropertyChanged("MainMeasureUnitId");
            }
        }
        /// <summary>
        /// Changing the alternative unit keeps the main quantity as the source and recomputes the
        /// alternative quantity from it.
        /// </summary>
        public int AlternativeMeasureUnitId
        {
            get
            {
                return Entity.AlternativeMeasureUnitId;
            }
            set
            {
                if (Entity.AlternativeMeasureUnitId != value)
                {
                    Entity.AlternativeMeasureUnitId = value;
                    if (Entity.AlternativeMeasureUnitId == MainMeasureUnitId)
                        AlternativeQuantity = MainQuantity;
                    else
                    {
                        decimal convertedQuantity;
                        MeasureUnitsHelpers.TryConvert(Entity.ProductId,
                                  Entity.MainMeasureUnitId,
                                  Entity.AlternativeMeasureUnitId,
                                  Product.Dimension1 ?? 0,
                                  Product.Dimension2 ?? 0,
                                  Product.Grammage ?? 0, MainQuantity, out convertedQuantity);
                        // The AlternativeQuantity setter called here converts back to the main
                        // unit and assigns MainQuantity. That can replace the main quantity with a
                        // round-tripped, rounded value when the conversion is not exact.
                        AlternativeQuantity = Math.Round(convertedQuantity, Product.ProductGroup.DecimalsNumber);
                    }
                }
                NotifyPropertyChanged("AlternativeMeasureUnitId");
            }
        }
        /// <summary>
        /// Main quantity is the anchor of the pair. This setter writes the alternative quantity
        /// straight to Entity instead of through its property, so the two setters do not call each
        /// other in a loop.
        /// </summary>
        public decimal MainQuantity
        {
            get
            {
                return Entity.MainQuantity;
            }
            set
            {
                if (Entity.MainQuantity != value)
                {
                    Entity.MainQuantity = value;
                    if (Entity.AlternativeMeasureUnitId == MainMeasureUnitId)
                    {
                        // Units are equal, so the alternative quantity is copied one-to-one.
                        Entity.AlternativeQuantity = Entity.MainQuantity;
                    }
                    else
                    {
                        decimal convertedQuantity;
                        MeasureUnitsHelpers.TryConvert(Entity.ProductId,
                                                              Entity.MainMeasureUnitId,
                                                              Entity.AlternativeMeasureUnitId,
                                                              Product.Dimension1 ?? 0,
                                                              Product.Dimension2 ?? 0,
                                                              Product.Grammage ?? 0, MainQuantity, out convertedQuantity);
                        // The converted value is rounded to the product group's decimals before it
                        // is stored. For example, with 2 decimals, 12.3456 is stored as 12.35.
                        Entity.AlternativeQuantity = Math.Round(convertedQuantity, Product.ProductGroup.DecimalsNumber);
                    }
                }
                // Both names are raised because both values may have changed, even when the new
                // value equals the old one.
                NotifyPropertyChanged("AlternativeQuantity");
                NotifyPropertyChanged("MainQuantity");
            }
        }
        /// <summary>
        /// Sets the alternative quantity, then derives the main quantity from it through the
        /// MainQuantity setter. That setter recomputes Entity.AlternativeQuantity from the new main
        /// quantity, so the stored alternative value is the round-tripped one.
        /// </summary>
        public decimal AlternativeQuantity
        {
            get
            {
                return Entity.AlternativeQuantity;
            }
            set
            {
                if (Entity.AlternativeQuantity != value)
                {
                    Entity.AlternativeQuantity = value;
                    if (Entity.AlternativeMeasureUnitId == Entity.MainMeasureUnitId)
                        MainQuantity = AlternativeQuantity;
                    else
                    {
                        decimal convertedQuantity;
                        MeasureUnitsHelpers.TryConvert(Entity.ProductId,
                                  Entity.AlternativeMeasureUnitId,
                                  Entity.MainMeasureUnitId,
                                  Product.Dimension1 ?? 0,
                                  Product.Dimension2 ?? 0,
                                  Product.Grammage ?? 0, AlternativeQuantity, out convertedQuantity);
                        MainQuantity = Math.Round(convertedQuantity, Product.ProductGroup.DecimalsNumber);
                    }
                }
                // Only AlternativeQuantity is raised here; the MainQuantity change notifications
                // come from the MainQuantity setter when it runs.
                NotifyPropertyChanged("AlternativeQuantity");
            }
        }
        /// <summary>
        /// Returns the product group's decimals for this row's product, or 0 when ProductId is
        /// zero.
        /// </summary>
        public int ParsedDecimalsNumber
        {
            get
            {
                if (!((int?)Entity.ProductId).IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Assumes a product with this id exists; FirstOrDefault returning null
                        // would make the ProductGroup access throw.
                        var productGroup = db.Products.Where(x => x.Id == Entity.ProductId).Include("ProductGroup").FirstOrDefault().ProductGroup;
                        var productGroupDecimalsNumber = productGroup.DecimalsNumber;
                        return productGroupDecimalsNumber;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Adds up only negative main quantities of active, non-suspended transaction rows for this
        /// product and production order row, and returns the absolute value. For example, rows of
        /// -20, -10 and +5 give 30.
        /// </summary>
        public decimal ConsumedMainQuantity
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRows = db.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsSuspended && x.ProductId == Entity.ProductId && x.ProductionOrderRowId == Entity.ProductionOrderRowId && x.MainQuantity < 0).ToList();
                    var quantity = Math.Abs(productTransactionRows.Sum(x => x.MainQuantity));
                    return quantity;
                }
            }
        }
        /// <summary>
        /// Returns the row's main quantity minus the consumed quantity, floored at zero. For
        /// example, 100 with 30 consumed gives 70, and 100 with 120 consumed gives 0.
        /// ConsumedMainQuantity is read twice, which means two database queries.
        /// </summary>
        public decimal StockMainQuantity
        {
            get
            {
                if (ConsumedMainQuantity > Entity.MainQuantity) return decimal.Zero;
                else return Entity.MainQuantity - ConsumedMainQuantity;
            }
        }
        /// <summary>
        /// Unlike the main variant, this sums every matching row regardless of sign before taking
        /// the absolute value. For example, -20, -10 and +5 give 25.
        /// </summary>
        public decimal ConsumedAlternativeQuantity
        {
            get
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionRows = db.ProductTransactionRows.Where(x => !x.IsDeleted && !x.IsSuspended && x.ProductId == Entity.ProductId && x.ProductionOrderRowId == Entity.ProductionOrderRowId).ToList();
                    var quantity = Math.Abs(productTransactionRows.Sum(x => x.AlternativeQuantity));
                    return quantity;
                }
            }
        }
        /// <summary>
        /// There is no floor here, so the result goes negative when consumption exceeds the
        /// reserved alternative quantity.
        /// </summary>
        public decimal StockAlternativeQuantity
        {
            get
            {
                return Entity.AlternativeQuantity - ConsumedAlternativeQuantity;
            }
        }
        #endregion
        /// <summary>
        /// A new TableModel is built on every read. A Table that is not an ERP.Database.Table
        /// becomes null through the cast.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);
        public ReservationRowModel() { }
        public ReservationRowModel(int reservationRowId, ErpDatabaseContainer dbContext) : base(reservationRowId, dbContext) { }
        public ReservationRowModel(int reservationRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(reservationRowId, dbContext, includes) { }
        /// <summary>
        /// A null argument is replaced with a new empty ReservationRow, so Entity is never null
        /// after this constructor.
        /// </summary>
        public ReservationRowModel(ReservationRow entity = null) : base(entity ?? new ReservationRow()) { }

        /// <summary>
        /// Loads a row by id with the requested includes. The result is not tracked and its context
        /// is disposed before returning, so any navigation needed later must be listed in
        /// defaultIncludes.
        /// </summary>
        public override ReservationRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ReservationRow> dbSet = db.ReservationRows;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        dbSet = dbSet.Include(item);
                    }
                }
                // FirstOrDefault returns null when no row has this id.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        /// <summary>
        /// Same pattern as GetEntity applied to a predicate. ToList runs the query while the
        /// context is still open, because the returned entities must be usable after disposal.
        /// </summary>
        public override IEnumerable<ReservationRow> GetEntities(System.Linq.Expressions.Expression<Func<ReservationRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ReservationRow> dbSet = db.ReservationRows;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        dbSet = dbSet.Include(item);
                    }
                }
                var entities = dbSet.Where(predicate).AsNoTracking().ToList();
                return entities;
            }
        }
        /// <summary>
        /// Attaches a detached entity as new, then saves. It returns Entity only when exactly one
        /// database row changed; it returns null for zero changes or when related entities also
        /// changed.
        /// </summary>
        public override ReservationRow Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached) dbContext.ReservationRows.Add(Entity);
            int result = dbContext.SaveChanges();
            if (result == 1) return Entity;
            else return null;
        }
        /// <summary>
        /// Deletes by this model's entity id using the given context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        /// <summary>
        /// Uses the supplied context or creates and later disposes one of its own. Before removing
        /// the row, the linked non-deleted requirement is set back to the configured "request made"
        /// status. It returns true only when exactly one row was deleted.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool closeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                closeContext = true;
            }
            // First throws when no reservation row has this id.
            var toDelete = dbContext.ReservationRows.Where(x => x.Id == id).First();
            var requirement = dbContext.Requirements.Where(x => !x.IsDeleted && x.Id == toDelete.RequirementId).FirstOrDefault();
            if(requirement != null)
                RequirementModel.SetRequirementState(requirement.Id, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade"));
            dbContext.ReservationRows.Remove(toDelete);
            int result = dbContext.SaveChanges();
            // Runs after SaveChanges with cancel set to true, so order sheets are rewritten for a
            // cancellation. It receives this model's Entity rather than the row loaded by id.
            WriteOrderSheets(Entity, dbContext, true);

            if (closeContext) dbContext.Dispose();
            if (result == 1) return true;
            else return false;
        }
        /// <summary>
        /// Thin static wrapper that forwards to ReservationHelper.WriteOrderSheets with the same
        /// arguments.
        /// </summary>
        public static void WriteOrderSheets(ReservationRow reservationRow, ErpDatabaseContainer dbContext, bool cancel = false)
        => ReservationHelper.WriteOrderSheets(reservationRow, dbContext, cancel);
        /// <summary>
        /// Creates a ReservationRowValidator only if none is set, so a validator assigned earlier
        /// is kept, and then runs the base validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null) Validator = new ReservationRowValidator();
            return base.Validate();
        }
    }
}
