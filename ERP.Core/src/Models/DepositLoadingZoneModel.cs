using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class DepositLoadingZoneModel : BaseModel<DepositLoadingZone, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Caches the table row, so it is read at most once for each model instance.
        /// </summary>
        private ERP.Database.IGenericTable<ERP.Database.ITableField> _table;

        /// <summary>
        /// Gets the corresponding table
        /// </summary>
        public override IGenericTable<ITableField> Table
        {

            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // Lazy loading is turned off because the context is disposed right after
                        // this query, and any navigation read later would otherwise try to use the
                        // closed context. First throws if no table row is named
                        // "DepositLoadingZone".
                        _table = dbContext.Tables.Where(x => x.EntityName == "DepositLoadingZone").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new wrapper is built on every get; the cast gives null when Table is not a
                // Table instance.
                return new TableModel(Table as Table);
            }
        }



        #region Constructors

        /// <summary>
        /// Initializes a new instance of the model and a database context
        /// </summary>
        /// <param name="depositLoadingZoneId"></param>
        /// <param name="dbContext"></param>
        public DepositLoadingZoneModel(int depositLoadingZoneId, ErpDatabaseContainer dbContext)
              : base(depositLoadingZoneId, dbContext) { }

        /// <summary>
        /// Initializes a new instance of the model and a database context
        /// </summary>
        /// <param name="depositLoadingZoneId"></param>
        /// <param name="dbContext"></param>
        /// <param name="includes"></param>
        public DepositLoadingZoneModel(int depositLoadingZoneId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(depositLoadingZoneId, dbContext, includes) { }

        /// <summary>
        /// Initializes an empty instance of the model
        /// </summary>
        public DepositLoadingZoneModel()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the model
        /// </summary>
        /// <param name="entity">The entity</param>
        public DepositLoadingZoneModel(DepositLoadingZone entity = null)
            : base(entity ?? new DepositLoadingZone()) { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the entity using the id
        /// </summary>
        /// <param name="id">The entity id</param>
        /// <param name="defaultIncludes">The entity default includes</param>
        /// <returns></returns>
        public override DepositLoadingZone GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens its own context and disposes it before returning.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var request = dbContext.DepositLoadingZones as IQueryable<DepositLoadingZone>;
                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                        request = request.Include(inc);
                }

                // The entity comes back detached; a missing id gives null.
                return request
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets an enumerable of an unknown entity with some filters
        /// </summary>
        /// <param name="defaultIncludes">Some default includes</param>
        /// <param name="predicate">The predicate expression</param>
        /// <returns></returns>
        public override IEnumerable<DepositLoadingZone> GetEntities(Expression<Func<DepositLoadingZone, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DepositLoadingZone> request = dbContext.DepositLoadingZones as IQueryable<DepositLoadingZone>;
                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                        request = request.Include(inc);
                }
                // ToList runs the query while the context is still open.
                return request.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Saves the entity
        /// </summary>
        /// <returns></returns>
        public override DepositLoadingZone Save(ErpDatabaseContainer dbContext)
        {

            // A detached entity without an id is treated as new and added, a detached entity with an
            // id is attached as modified; an entity the context already tracks
            // is saved with whatever changes it holds.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.DepositLoadingZones.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            // The count covers every pending change in the context, so any positive count
            // means the save worked.
            var result = dbContext.SaveChanges();

            if (result > 0)
            {
                return Entity;
            }
            else
                return null;
        }


        /// <summary>
        /// Deletes an entity
        /// </summary>
        /// <param name="dbContext">The database context</param>
        /// <returns></returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes an entity using an id and a database context
        /// </summary>
        /// <param name="dbContext">The database context</param>
        /// <param name="id">The entity id</param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var internalContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                internalContext = true;
            }

            // First throws when no row has this id.
            var depositLoadingZone = dbContext.DepositLoadingZones.Where(x => x.Id == id).First();

            // Loading zones are removed for good, unlike order expenses, which are only flagged.
            dbContext.DepositLoadingZones.Remove(depositLoadingZone);

            var result = dbContext.SaveChanges();

            // Only a context created here is disposed.
            if (internalContext)
                dbContext.Dispose();

            if (result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Validates the entity
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new DepositLoadingZoneValidator();

            return base.Validate();
        }

        #endregion
    }
}
