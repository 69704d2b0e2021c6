/*
 * Loads, saves, soft-deletes and validates CustomerTolerance records on top of BaseModel. The read
 * methods open their own short-lived context and return untracked entities. Save needs a context
 * from the caller, and the id-based Delete opens one only when none is given. Table looks up the
 * matching table-metadata row once and then reuses it, and Validate creates a
 * CustomerToleranceValidator on first use before running the base validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Model wrapping the<see cref="CustomerTolerance" /> entity
    /// </summary>
    public class CustomerToleranceModel : BaseModel<CustomerTolerance, IGenericTable<ITableField>>
    {
        #region Private fields

        /// <summary>
        /// Cached metadata row: null until Table is first read, then kept for the life of this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region CustomerTolerance model properties

        /// <summary>
        ///     Table of the model
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database, and First throws if no table row has
                // the entity name "CustomerTolerance".
                if (_table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed right after this block, so lazy loading is
                        // turned off; otherwise touching a navigation property of the cached row
                        // later would try to load through a disposed context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "CustomerTolerance").First();
                    }
                }

                return _table;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        ///     Default constructor
        /// </summary>
        public CustomerToleranceModel()
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public CustomerToleranceModel(int CustomerToleranceId, ErpDatabaseContainer dbContext)
            : base(CustomerToleranceId, dbContext)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public CustomerToleranceModel(int CustomerToleranceId,
            ErpDatabaseContainer dbContext,
            List<string> defaultIncludes)
            : base(CustomerToleranceId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        ///     Constructor
        /// </summary>
        public CustomerToleranceModel(CustomerTolerance entity = null)
            : base(entity ?? new CustomerTolerance())
        {
        }

        #endregion

        #region CustomerTolerance model methods

        public override CustomerTolerance GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerTolerance> records = dbContext.CustomerTolerances;
                // Each name in defaultIncludes becomes an eager-load path, so related data is
                // fetched while the context is still open.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        records = records.Include(include);
                // The entity comes back untracked by this context, and FirstOrDefault gives null
                // when no record has the id.
                return records.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<CustomerTolerance> GetEntities(Expression<Func<CustomerTolerance, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerTolerance> records = dbContext.CustomerTolerances;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        records = records.Include(include);
                // ToList runs the query before the using block disposes the context; returning the
                // deferred query would fail when it is enumerated later.
                return records.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        
        public override CustomerTolerance Save(ErpDatabaseContainer dbContext)
        {
            // A detached Entity is treated as new and added, and an attached one is saved through
            // the caller's change tracking.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.CustomerTolerances.Add(Entity);
            }

            var rowsAffected = dbContext.SaveChanges();

            // SaveChanges writes every pending change in the caller's context, so the Entity is
            // returned only when exactly one row was written; 0 rows or, for example, 2 rows give
            // null.
            return rowsAffected == 1 ? Entity : null;
        }
        
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id, so it only affects a record already stored under
            // that Id.
            return Delete(Entity.Id, dbContext);
        }
        
        public override bool Delete(int id, ErpDatabaseContainer dbContext= null)
        {
            // Records whether this method owns the context, so it disposes only a context it
            // created and leaves a caller's context open.
            var disposeContext = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no record has this id. This is a soft delete: the row stays and
            // only IsDeleted is set.
            var customerTolerance = dbContext.CustomerTolerances.Where(x => x.Id == id).First();
            customerTolerance.IsDeleted = true;

            var rowsAffected = dbContext.SaveChanges();
            
            if (disposeContext)
            {
                dbContext.Dispose();
            }

            return rowsAffected == 1;
        }
        
        public override bool Validate()
        {
            if (Validator is null)
            {
                // Created once and kept, so later calls reuse the same rules.
                Validator = new CustomerToleranceValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
