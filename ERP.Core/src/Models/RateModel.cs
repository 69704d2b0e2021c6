/*
 * Loads, saves and deletes Rate rows through Entity Framework for the shared base model. Reads
 * open a context per call and return detached results. Save writes through the caller's context,
 * and Delete uses the caller's context or opens its own. The table metadata row is cached per
 * instance, and Validate attaches RateValidator when no validator is set.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    //To identify the Model from the Controller
    public class RateModel : BaseModel<Rate, IGenericTable<ITableField>>
    {
        #region Overrides of BaseModel<not specified>

        /// <summary>
        /// Holds the metadata row after the first read so later accesses skip the database.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws if no Tables row is named "Rate".
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext =
                      new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        // Lazy loading is off so the cached row does not try to load related data
                        // after the context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "Rate").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                return new TableModel(Table as Table);
            }
        }
        #endregion

        #region Constructors

        public RateModel() : base() { }
        public RateModel(int rateId, ErpDatabaseContainer dbContext) : base(rateId, dbContext) { }

        public RateModel(Rate entity = null) :
            base(entity ?? new Rate())
        { }
        #endregion

        #region Get methods

        /// <summary>
        /// Include paths are applied in order, and the result is detached, or null when the id has
        /// no row.
        /// </summary>
        public override Rate GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext =
              new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                IQueryable<Rate> query = dbContext.Rates;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }


                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Rate> GetEntities(System.Linq.Expressions.Expression<Func<Rate, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext =
              new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                IQueryable<Rate> query = dbContext.Rates;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // The list is built inside the using block because the context is gone once it
                // ends.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the entity to the database and returns it when exactly one row was written.
        /// </summary>
        /// <param name="dbContext"></param>
        public override Rate Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                // Only new entities are added. Edits to an existing one are saved only if this
                // context already tracks it.
                dbContext.Rates.Add(Entity);
            }

            // The count covers every change in the context, so any count other than 1 returns
            // null.
            var successResult = dbContext.SaveChanges();
            return (successResult == 1) ? Entity : null;

        }

        #endregion

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks ownership of the context so a caller's context is never disposed here.
            var selfContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(
                  DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                selfContext = true;
            }

            // First throws for a missing id rather than letting the method return false.
            Rate dbEntity =
              dbContext.Rates.Where(x => x.Id == id).First();

            dbContext.Rates.Remove(dbEntity);

            var successResult = dbContext.SaveChanges();

            if (selfContext)
                dbContext.Dispose();

            return (successResult == 1) ? true : false;
        }

        #region Validations

        public override bool Validate()
        {
            // A validator already assigned is kept; RateValidator is only the default.
            if (Validator == null)
                Validator = new RateValidator();

            return base.Validate();
        }
        #endregion
    }
}
