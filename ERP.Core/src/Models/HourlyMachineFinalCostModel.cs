/*
 * Wraps one HourlyMachineFinalCost row with load, save, delete and validate steps. Reads open
 * their own context on the selected connection string and return detached results. Save works in a
 * context the caller supplies, and Delete in the caller's context or in one it opens and disposes.
 * The Tables metadata row is read once per instance and cached, and Validate creates its validator
 * on first use before running the base check.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class HourlyMachineFinalCostModel : BaseModel<HourlyMachineFinalCost, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // First throws if no metadata row has EntityName "HourlyMachineFinalCost";
                    // lazy loading is off so the cached row does not reach back to the disposed
                    // context.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables
                            .Where(x => x.EntityName == nameof(HourlyMachineFinalCost))
                            .First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel => new TableModel(Table as Table);

        public HourlyMachineFinalCostModel()
        {

        }

        public HourlyMachineFinalCostModel(int hourlyMachineFinalCostId, ErpDatabaseContainer dbContext) : base(hourlyMachineFinalCostId, dbContext)
        {
        }

        /// <summary>
        /// Like the two-argument constructor, but passes the include paths on to the base
        /// constructor.
        /// </summary>
        public HourlyMachineFinalCostModel(int hourlyMachineFinalCostId, ErpDatabaseContainer dbContext, List<string> includes) : base(hourlyMachineFinalCostId, dbContext, includes)
        {
        }

        public HourlyMachineFinalCostModel(HourlyMachineFinalCost entity = null) : base(entity ?? new HourlyMachineFinalCost())
        {

        }

        /// <summary>
        /// Only a new entity is attached to the set; the caller owns the context.
        /// </summary>
        public override HourlyMachineFinalCost Save(ErpDatabaseContainer dbContext)
        {
            // Any other entity is not added, so SaveChanges writes it only if this context already
            // tracks it as changed.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
                dbContext.HourlyMachineFinalCosts.Add(Entity);

            var affectedRows = dbContext.SaveChanges();

            // Returns the entity only when exactly one row was written; zero or several rows give
            // null.
            if (affectedRows == 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Set only when the context is created here, so a caller's context is left open.
            var needCloseDb = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                needCloseDb = true;
            }

            // First throws when no row has the id.
            HourlyMachineFinalCost entity = dbContext.HourlyMachineFinalCosts.Where(x => x.Id == id).First();
            dbContext.HourlyMachineFinalCosts.Remove(entity);

            var affectedRows = dbContext.SaveChanges();

            if (needCloseDb)
                dbContext.Dispose();

            if (affectedRows == 1)
                return true;
            return false;
        }

        public override HourlyMachineFinalCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<HourlyMachineFinalCost> query = db.HourlyMachineFinalCosts;

                if (defaultIncludes != null)
                    foreach (var item in defaultIncludes)
                        query = query.Include(item);

                // Includes are applied before filtering; the result is detached, or null when no
                // row matches.
                return query
                   .Where(x => x.Id == id)
                   .AsNoTracking()
                   .FirstOrDefault();
            }
        }

        public override IEnumerable<HourlyMachineFinalCost> GetEntities(Expression<Func<HourlyMachineFinalCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<HourlyMachineFinalCost> query = db.HourlyMachineFinalCosts;

                if (defaultIncludes != null)
                    foreach (var item in defaultIncludes)
                        query = query.Include(item);

                // Materialized with ToList so enumeration never happens after the using block
                // disposes the context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is built once and reused on later calls.
            if (Validator == null)
                Validator = new HourlyMachineFinalCostValidator();

            return base.Validate();
        }
    }
}
