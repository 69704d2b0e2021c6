using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Represents the ReturnReason entity
    /// </summary>
    public class ReturnReasonModel : BaseModel<ReturnReason, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Caches the table row for this model instance.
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
                        // FirstOrDefault leaves the cache null when no table row is named
                        // "ReturnReason", so every later get queries again and TableModel then
                        // wraps null.
                        _table = dbContext.Tables.Where(x => x.EntityName == "ReturnReason").FirstOrDefault();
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

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the model and a database context
        /// </summary>
        /// <param name="returnReaonsId"></param>
        /// <param name="dbContext"></param>
        public ReturnReasonModel(int returnReaonsId, ErpDatabaseContainer dbContext)
            : base(returnReaonsId, dbContext) { }

        /// <summary>
        /// Initializes a new instance of the model and a database context
        /// </summary>
        /// <param name="returnReaonsId"></param>
        /// <param name="dbContext"></param>
        /// <param name="includes"></param>
        public ReturnReasonModel(int returnReaonsId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(returnReaonsId, dbContext, includes) { }

        /// <summary>
        /// Initializes an empty instance of the model
        /// </summary>
        public ReturnReasonModel()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the model
        /// </summary>
        /// <param name="entity">The entity</param>
        public ReturnReasonModel(ReturnReason entity = null)
            : base(entity ?? new ReturnReason()) { }

        #endregion

        #region Methods

        /// <summary>
        /// Saves the entity
        /// </summary>
        /// <returns></returns>
        public override ReturnReason Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as new; a tracked one is saved as it stands.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ReturnReasons.Add(Entity);
            }

            // With other pending changes in a shared context the count is not 1, and null is
            // returned even after a successful save.
            var result = dbContext.SaveChanges();

            if (result == 1)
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

            // First throws for an unknown id instead of returning false.
            var ReturnReason = dbContext.ReturnReasons.Where(x => x.Id == id).First();

            // Return reasons are removed for good, not flagged.
            dbContext.ReturnReasons.Remove(ReturnReason);

            var result = dbContext.SaveChanges();

            // A context passed in by the caller is left open.
            if (internalContext)
                dbContext.Dispose();

            if (result == 1)
                return true;

            return false;
        }

        /// <summary>
        /// ToString method override
        /// </summary>
        /// <returns>The string value corresponding to this ReturnReason</returns>
        public override string ToString()
        {
            // Example: code "R1" and description "Damaged" give "R1 - Damaged"; a null part is
            // joined as an empty string.
            return Entity.Code + " - " + Entity.Description;
        }

        /// <summary>
        /// Gets the entity using the id
        /// </summary>
        /// <param name="id">The entity id</param>
        /// <param name="defaultIncludes">The entity default includes</param>
        /// <returns></returns>
        public override ReturnReason GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens its own context; the entity comes back detached, or null for a
            // missing id.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var request = dbContext.ReturnReasons as IQueryable<ReturnReason>;
                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                        request = request.Include(inc);
                }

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
        public override IEnumerable<ReturnReason> GetEntities(Expression<Func<ReturnReason, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ReturnReason> request = dbContext.ReturnReasons;
                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                        request = request.Include(inc);
                }
                // ToList runs the query before the context is disposed.
                return request.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Validates the entity
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The validator is created once, on first use.
            if (Validator == null)
                Validator = new ReturnReasonValidator();

            return base.Validate();
        }

        #endregion
    }
}
