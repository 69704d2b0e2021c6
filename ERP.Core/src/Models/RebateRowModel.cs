/*
 * Wraps a RebateRow entity so it can be loaded, saved, deleted and validated through the
 * ErpDatabaseContainer Entity Framework context, on top of BaseModel. Reads open a short-lived
 * context on the selected connection string and return untracked entities. Save and one Delete
 * overload work in a context the caller supplies; the other Delete overload opens and disposes its
 * own context when none is passed. The metadata table row is looked up once by entity name and
 * cached per instance. Validate installs RebateRowValidator the first time it runs and then defers
 * to the base class.
 */
namespace ERP.Core.Models
{
    #region usings

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    using Domain;

    using ERP.Core.Properties;
    using Database;
    using Database.Authentication;

    using FluentValidation;

    #endregion usings

    public class RebateRowModel : BaseModel<RebateRow, IGenericTable<ITableField>>
    {
        #region properties

        /// <summary>
        /// Null until the first read of Table; after that it holds the cached row for the life of
        /// this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws InvalidOperationException if no Tables row has EntityName
                // "RebateRow". Lazy loading is switched off because the row outlives the context,
                // which is disposed at the end of the using block.
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        this._table = dbContext.Tables.Where(x => x.EntityName == "RebateRow").First();
                    }
                }

                return this._table;
            }
        }

        #endregion properties

        #region constructors

        public RebateRowModel() : base() { }

        public RebateRowModel(int RebateRowId, ErpDatabaseContainer dbContext) : base(RebateRowId, dbContext) { }

        public RebateRowModel(int RebateRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(RebateRowId, dbContext, includes) { }

        /// <summary>
        /// A null argument becomes a new RebateRow, so a model built through this constructor
        /// always has an Entity.
        /// </summary>
        public RebateRowModel(RebateRow entity = null) : base(entity ?? new RebateRow()) { }

        #endregion constructors

        #region methods

        public override RebateRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.RebateRows.AsQueryable();
                // A null list means no Include; otherwise each path is applied in the order given.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        result = result.Include(include);
                }

                // Returns null when no row has this id. The result is untracked, so the context
                // can be disposed right after.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<RebateRow> GetEntities(Expression<Func<RebateRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.RebateRows.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        result = result.Include(include);
                }

                // ToList runs the query before the context is disposed; returning the query
                // unenumerated would fail when read later.
                return result.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override RebateRow Save(ErpDatabaseContainer dbContext)
        {
            // An entity the context does not track, including one loaded by GetEntity, is Added
            // and so written as a new row.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.RebateRows.Add(this.Entity);

            var numberSaved = dbContext.SaveChanges();

            // SaveChanges counts every written entry, so 0 when nothing changed and, for example,
            // 2 when a related entity was also saved; both give null even though the changes are
            // already committed.
            if (numberSaved == 1)
                return this.Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's Id, reloading the row in the given context rather than
            // removing this.Entity itself.
            return this.Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The context is disposed only when this method created it; a context passed in is
            // left open for the caller.
            var shouldDisposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeContext = true;
            }

            // First throws if no row has this id. Remove makes this a hard delete of the row.
            var entity = dbContext.RebateRows.Where(x => x.Id == id).First();
            dbContext.RebateRows.Remove(entity);

            var numberSaved = dbContext.SaveChanges();

            if (shouldDisposeContext)
                dbContext.Dispose();

            if (numberSaved == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created once and kept, so later calls reuse it.
            if (this.Validator == null)
                this.Validator = new RebateRowValidator();

            return base.Validate();
        }

        #endregion methods
    }
}
