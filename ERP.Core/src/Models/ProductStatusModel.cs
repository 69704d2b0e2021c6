/*
 * Wraps one ProductStatus entity for data access. Read methods and the static id helpers each open
 * their own short-lived context on the selected connection string and hand back detached results,
 * while Save and the id-based Delete work inside a context the caller may supply. Table metadata
 * is looked up once by entity name and cached per instance. Validate attaches
 * ProductStatusValidator on first use before deferring to the base validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Product status model.
    /// </summary>
    public class ProductStatusModel : BaseModel<ProductStatus, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata row; stays null until the first read of Table loads it.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <inheritdoc/>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The query runs only on the first read, and later reads on the same instance
                // return the cached row without touching the database.
                if (this._table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed when the using block ends, so lazy loading is
                        // turned off to keep the cached row from reaching back into that disposed
                        // context for related data.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws InvalidOperationException when no Tables row has EntityName
                        // "ProductStatus".
                        this._table = dbContext.Tables
                            .Where(x => x.EntityName == "ProductStatus")
                            .First();
                    }
                }

                return this._table;
            }
        }

        /// <inheritdoc/>
        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every read; `as` yields null when the cached value
                // is not a Table, and that null is what the constructor then receives.
                return new TableModel(this.Table as Table);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductStatusModel"/> class.
        /// </summary>
        public ProductStatusModel()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductStatusModel"/> class.
        /// </summary>
        /// <param name="productStatusId">Product status identifier.</param>
        /// <param name="dbContext">Database context.</param>
        public ProductStatusModel(int productStatusId, ErpDatabaseContainer dbContext) :
            base(productStatusId, dbContext)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductStatusModel"/> class.
        /// </summary>
        /// <param name="productStatusId">Product status identifier.</param>
        /// <param name="dbContext">Database context.</param>
        /// <param name="includes">Includes.</param>
        public ProductStatusModel(int productStatusId, ErpDatabaseContainer dbContext, List<string> includes) :
            base(productStatusId, dbContext, includes)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductStatusModel"/> class.
        /// </summary>
        /// <param name="entity">Product status entity.</param>
        public ProductStatusModel(ProductStatus entity = null) :
            base(entity ?? new ProductStatus())
        {
        }

        /// <inheritdoc/>
        public override ProductStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Kept as IQueryable so each Include below can be chained onto the same query.
                IQueryable<ProductStatus> entities = dbContext.ProductStatus;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Include paths add up, so passing two paths loads both; a null list skips
                        // this loop and an empty one adds nothing.
                        entities = entities.Include(include);
                    }
                }

                // Returns null when no row has the id, and AsNoTracking plus the disposal of the
                // context leave the result detached from any context.
                var entity = entities.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();

                return entity;
            }
        }

        /// <inheritdoc/>
        public override IEnumerable<ProductStatus> GetEntities(Expression<Func<ProductStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductStatus> entities = dbContext.ProductStatus;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query
                // enumerated after the using block would hit a disposed context.
                var transportTypes = entities.Where(predicate).AsNoTracking()
                    .ToList().AsEnumerable();

                return transportTypes;
            }
        }

        /// <inheritdoc/>
        public override ProductStatus Save(ErpDatabaseContainer dbContext)
        {
            // A Detached entity is unknown to this context and is added, so it is inserted as a
            // new row; an entity the context already tracks is saved with whatever changes the
            // context has recorded.
            var entityState = dbContext.Entry(this.Entity).State;

            if (entityState == EntityState.Detached)
                dbContext.ProductStatus.Add(this.Entity);

            // SaveChanges returns the number of rows written, so success means exactly one: zero
            // changes gives null, and a context holding other pending changes (count 2 or more)
            // also gives null even though the rows were written.
            var modified = dbContext.SaveChanges() == 1;

            var result = modified ? this.Entity : null;

            return result;
        }

        /// <inheritdoc/>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id within the caller's context.
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <inheritdoc/>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records ownership, so only a context created here is disposed here and a caller's
            // context stays open.
            var disposeContext = false;

            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has this id; the row is loaded as tracked so Remove can
            // mark it for deletion.
            var productStatus = dbContext.ProductStatus.Where(x => x.Id == id).First();

            dbContext.ProductStatus.Remove(productStatus);

            // True only when exactly one row was affected.
            var result = dbContext.SaveChanges() == 1;

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            return result;
        }

        /// <inheritdoc/>
        public override bool Validate()
        {
            // The validator is created once, on the first call, and later calls reuse it.
            if (base.Validator is null)
            {
                base.Validator = new ProductStatusValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Gets the default database identifier.
        /// </summary>
        /// <returns>Unique identifier of the default entity <see cref="ProductStatus"/>.</returns>
        public static int GetDefaultId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Throws when no non-deleted default row exists; the query has no ordering, so
                // with several matches the row returned is not fixed by this code.
                return dbContext.ProductStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).First();
            }
        }

        /// <summary>
        /// Tries to get the default database identifier.
        /// </summary>
        /// <returns>Unique identifier of the default entity <see cref="ProductStatus"/>.</returns>
        public static int? TryGetDefaultId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Casting to int? makes FirstOrDefault return null rather than 0 when no
                // non-deleted default row exists.
                return dbContext.ProductStatus.Where(x => !x.IsDeleted && x.IsDefault).Select(x => (int?)x.Id).FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the id of the first not default entity.
        /// </summary>
        /// <returns>Nullable integer.</returns>
        public static int? TryGetNotDefaultId()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Same nullable pattern, returning the first non-deleted row not marked default,
                // or null when there is none.
                return dbContext.ProductStatus.Where(x => !x.IsDeleted && !x.IsDefault).Select(x => (int?)x.Id).FirstOrDefault();
            }
        }
    }
}
