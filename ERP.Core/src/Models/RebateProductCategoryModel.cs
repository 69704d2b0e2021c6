/*
 * Loads, saves, deletes and validates a single RebateProductCategory entity held by the model.
 * Reads open their own short-lived context on the selected connection string and return untracked
 * entities, so callers get copies detached from any context. Save and Delete work through a
 * context the caller passes, except that Delete opens and disposes its own when given none. The
 * Table row is fetched once and cached on the instance, while ProductCategory queries the database
 * on every access. Validate installs its validator on first use and then defers to the base class.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class RebateProductCategoryModel : BaseModel<RebateProductCategory, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Null until Table is first read, then reused for the life of this model instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the returned row does not try to load navigation
                        // properties after the context is disposed at the end of the using block.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        
                        // First throws InvalidOperationException when no row has EntityName
                        // "RebateProductCategory", so that row must exist before Table is read.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(RebateProductCategory)).First();
                    }
                }

                return _table;
            }
        }

        public ProductCategory ProductCategory
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Opens a new context on each read; yields null when no category has the
                    // entity's ProductCategoryId.
                    return dbContext.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).FirstOrDefault();
                }
            }
        }

        public RebateProductCategoryModel() : base() { }

        public RebateProductCategoryModel(int rebateProductCategoryId, ErpDatabaseContainer dbContext) : base(rebateProductCategoryId, dbContext) { }
        public RebateProductCategoryModel(int rebateProductCategoryId, ErpDatabaseContainer dbContext, List<string> includes) : base(rebateProductCategoryId, dbContext, includes) { }

        /// <summary>
        /// A null argument is replaced by a new empty entity, so the base constructor always
        /// receives an instance.
        /// </summary>
        public RebateProductCategoryModel(RebateProductCategory entity = null) : base(entity ?? new RebateProductCategory()) { }

        public override RebateProductCategory GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Typed as IQueryable so each Include result can be assigned back to the same
                // variable.
                var query = dbContext.RebateProductCategories as IQueryable<RebateProductCategory>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                }

                // Returns a detached entity, or null when no row has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<RebateProductCategory> GetEntities(System.Linq.Expressions.Expression<Func<RebateProductCategory, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.RebateProductCategories as IQueryable<RebateProductCategory>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);
                }

                // ToList runs the query while the context is still open; enumerating a deferred
                // query after the using block would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override RebateProductCategory Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added; one already tracked by this context is saved in its
            // current state, so it is not inserted a second time.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.RebateProductCategories.Add(Entity);
            }

            var changes = dbContext.SaveChanges();
            // Success means exactly one affected row; zero rows, or extra rows from other pending
            // changes in a shared context, give null.
            if (changes == 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so that a caller's context is left
            // open.
            var disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            // First throws when the id is absent, so a missing row surfaces as an exception rather
            // than false.
            var entity = dbContext.RebateProductCategories.Where(x => x.Id == id).First();

            dbContext.RebateProductCategories.Remove(entity);

            var result = dbContext.SaveChanges();

            if (disposeDbContext)
                dbContext.Dispose();

            if (result == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and kept for later calls.
            if (this.Validator == null)
                this.Validator = new RebateProductCategoryValidator();

            return base.Validate();
        }
    }

    /// <summary>
    /// Declares no rules of its own.
    /// </summary>
    public class RebateProductCategoryValidator : AbstractValidator<BaseModel<RebateProductCategory, IGenericTable<ITableField>>>
    {
        public RebateProductCategoryValidator()
        {
        }
    }
}
