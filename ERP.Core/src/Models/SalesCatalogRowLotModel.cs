/*
 * Wraps a SalesCatalogRowLot entity with derived, database-backed properties and its load, save
 * and delete operations. Most getters open a short-lived context on the selected connection
 * string, query, and dispose it, so every read goes to the database and hands back detached
 * objects. The parent catalog row is found through SalesCatalogRowId first, falling back to the
 * SalesCatalogRow navigation only when the id is zero; Product, M2Unit, M2Price and
 * PercentageIncrement all build on that lookup. Save writes through a caller-supplied context,
 * Delete can open its own, and Validate installs the lot validator before delegating to the base
 * model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Models
{
    public class SalesCatalogRowLotModel : BaseModel<SalesCatalogRowLot, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first read of Table and kept for the life of this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #region Properties

        /// <summary>
        /// Null when no Estimate is attached to the entity, for example when it was loaded without
        /// that include.
        /// </summary>
        public DateTime? EstimateDate => Entity.Estimate?.Date;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first access queries; First throws if no table row has EntityName
                // "SalesCatalogRowLot".
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off and the context disposed right after, the cached
                        // table has only what this query loaded.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "SalesCatalogRowLot").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on each access; the "as" cast passes null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A non-zero SalesCatalogRowId wins: the row is reloaded from the database
                    // rather than read from the navigation, and First throws if that row or its
                    // product is missing.
                    if (Entity.SalesCatalogRowId != 0)
                    {
                        var salesCatalogRow = dbContext.SalesCatalogRows.Where(x => x.Id == Entity.SalesCatalogRowId).First();

                        return dbContext.Products.Include(nameof(Product.ProductGroup))
                                                 .Include(nameof(Product.ProductGroup) + "." + nameof(ProductGroup.Material))
                                                 .Where(x => x.Id == salesCatalogRow.ProductId)
                                                 .First();
                    }

                    // Reached only for an unsaved parent row (id still zero), where the attached
                    // navigation object carries the product id.
                    if(Entity.SalesCatalogRow != null && Entity.SalesCatalogRow.ProductId != 0)
                    {
                        return dbContext.Products.Include(nameof(Product.ProductGroup))
                                                 .Include(nameof(Product.ProductGroup) + "." + nameof(ProductGroup.Material))
                                                 .Where(x => x.Id == Entity.SalesCatalogRow.ProductId)
                                                 .First();
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Reads the parent row through SalesCatalogRowModel, which queries anew on each access.
        /// </summary>
        public int ParsedPriceDecimalsNumber => CurrencyModel.GetCurrencyDecimals(SalesCatalogRowModel.Entity.CurrencyId, SalesCatalogRowModel.Entity.ProductId);

        public SalesCatalogRowModel SalesCatalogRowModel
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same precedence as Product: stored id first, then the attached navigation;
                    // null when neither exists.
                    if (Entity.SalesCatalogRowId != 0)
                    {
                        SalesCatalogRow salesCatalogRow = dbContext.SalesCatalogRows.Where(x => x.Id == Entity.SalesCatalogRowId).FirstOrDefault();

                        return new SalesCatalogRowModel(salesCatalogRow);
                    }

                    if(Entity.SalesCatalogRow != null)
                    {
                        return new SalesCatalogRowModel(Entity.SalesCatalogRow);
                    }

                    return null;
                }
            }
        }

        /// <summary>
        /// Falls back to the product's description when the row's own Description1 is null or
        /// empty, so SalesCatalogRow and its Product must be loaded on the entity.
        /// </summary>
        public string Description1
        {
            get
            {
                if(string.IsNullOrEmpty(Entity.SalesCatalogRow.Description1))
                {
                    return Entity.SalesCatalogRow.Product.Description1;
                }

                return Entity.SalesCatalogRow.Description1;
            }
        }

        /// <summary>
        /// Zero when no parent row can be resolved; otherwise the per-unit square-metre figure
        /// comes from BomModel for the row's product.
        /// </summary>
        public decimal M2Unit
        {
            get
            {
                if (SalesCatalogRowModel != null)
                {
                    return BomModel.GetM2UnitFromProduct(SalesCatalogRowModel.Entity.ProductId);
                }

                return decimal.Zero;
            }
        }
        /// <summary>
        /// Price per square metre, e.g. Price 50 with M2Unit 2.5 gives 20; a null Price counts as
        /// 0, and a zero M2Unit yields 0 instead of dividing.
        /// </summary>
        public decimal M2Price
        {
            get
            {
                if (SalesCatalogRowModel != null && !MathExtensions.IsNullOrZero(M2Unit))
                {
                    return Entity.Price.GetValueOrDefault() / M2Unit;
                }

                return decimal.Zero;
            }
        }

        public decimal PercentageIncrement
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The previous catalog row is expected to expire exactly one day before this
                    // row takes effect, so the query matches on that single day.
                    var effectiveDate = SalesCatalogRowModel.Entity.EffectiveDate.AddDays(-1);

                    // Looks for a live lot with the same customer, product and quantity in that
                    // earlier row; the ordering only picks among several equal matches.
                    var lastSalesCatalogRowLot = dbContext.SalesCatalogRowLots
                                                          .Where(x => 
                                                                      !x.IsDeleted 
                                                                      && x.SalesCatalogRow.CustomerId == SalesCatalogRowModel.Entity.CustomerId
                                                                      && x.SalesCatalogRow.ProductId == SalesCatalogRowModel.Entity.ProductId
                                                                      && x.Quantity == Entity.Quantity
                                                                      && x.SalesCatalogRow.ExpirationDate == effectiveDate)
                                                          .OrderByDescending(x => x.SalesCatalogRow.ExpirationDate)
                                                          .ThenByDescending(x => x.Quantity)
                                                          .FirstOrDefault();

                    if (lastSalesCatalogRowLot != null)
                    {
                        var deltaPrice = Entity.Price - lastSalesCatalogRowLot.Price;

                        // Percentage change against the earlier price, e.g. earlier 80 and current
                        // 100 gives 20 * 100 / 80 = 25; a null current price makes the delta 0,
                        // and a zero earlier price returns 0.
                        return lastSalesCatalogRowLot.Price != 0 ? deltaPrice.GetValueOrDefault() * 100 / lastSalesCatalogRowLot.Price.GetValueOrDefault() : decimal.Zero;
                    }

                    return decimal.Zero;
                }
            }
        }

        #endregion

        #region Construct

        public SalesCatalogRowLotModel()
        { }

        public SalesCatalogRowLotModel(int salesCatalogRowLotId, ErpDatabaseContainer dbContext) : base(salesCatalogRowLotId, dbContext)
        { }

        public SalesCatalogRowLotModel(int salesCatalogRowLotId, ErpDatabaseContainer dbContext, List<string> includes) : base(salesCatalogRowLotId, dbContext, includes)
        { }

        /// <summary>
        /// A null or omitted entity is replaced by a fresh SalesCatalogRowLot, so Entity is never
        /// null after this constructor.
        /// </summary>
        public SalesCatalogRowLotModel(SalesCatalogRowLot entity = default(SalesCatalogRowLot)) : base(entity ?? new SalesCatalogRowLot())
        { }

        #endregion

        #region Methods

        /// <summary>
        /// Includes are applied in the given order before filtering; the result is untracked and
        /// null when no lot has the id.
        /// </summary>
        public override SalesCatalogRowLot GetEntity(int id, IEnumerable<string> defaultIncludes = default(IEnumerable<string>))
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SalesCatalogRowLot> query = dbContext.SalesCatalogRowLots;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<SalesCatalogRowLot> GetEntities(System.Linq.Expressions.Expression<Func<SalesCatalogRowLot, bool>> predicate, IEnumerable<string> defaultIncludes = default(IEnumerable<string>))
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SalesCatalogRowLot> query = dbContext.SalesCatalogRowLots;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                // ToList runs the query while the context is still open, so callers can enumerate
                // the returned entities after it is disposed.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override SalesCatalogRowLot Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context is not tracking is added as new; a tracked one is saved with
            // whatever changes the context has recorded.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SalesCatalogRowLots.Add(Entity);
            }

            // The entity comes back only when exactly one row is affected; any other count,
            // including changes to related rows, returns null.
            int result = dbContext.SaveChanges();

            if (result == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = default(ErpDatabaseContainer))
        {
            bool dispose = false;

            // With no context supplied, one is created here and disposed after saving.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                dispose = true;
            }

            // First throws when no lot has this id.
            var entry = dbContext.SalesCatalogRowLots.Where(x => x.Id == id).First();

            dbContext.SalesCatalogRowLots.Remove(entry);
            // True only when exactly one row was removed.
            int result = dbContext.SaveChanges();

            if (dispose)
            {
                dbContext.Dispose();
            }

            return result == 1;
        }

        public override SalesCatalogRowLot Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override SalesCatalogRowLot Duplicate(int id, ErpDatabaseContainer dbContext = default(ErpDatabaseContainer))
        {
            throw new NotImplementedException();
        }

        public override SalesCatalogRowLot Duplicate(SalesCatalogRowLot entity, ErpDatabaseContainer dbContext = default(ErpDatabaseContainer))
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The validator is created on first use and kept for later calls.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new SalesCatalogRowLotValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
