/*
 * Wraps AniloxTypeMachine rows for the model layer: every read opens its own database context on
 * the selected connection string, while Save works inside a context the caller supplies. Reads
 * return untracked entities, optionally with eager-loaded paths, and Table fetches this entity's
 * table metadata once and caches it. Validate installs its validator lazily before handing off to
 * the base validation.
 */
using System;
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static ERP.Domain.DatabaseContextManager;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class AniloxTypeMachineModel : BaseModel<AniloxTypeMachine, IGenericTable<ITableField>>
    {
        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The metadata is loaded once per instance; later reads return the cached object
                // without a database trip.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the returned object does not try to load
                        // navigation properties through the context disposed at the end of this
                        // block.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.First(x => x.EntityName == "AniloxTypeMachine");
                    }
                }

                return _table;
            }
        }

        private IGenericTable<ITableField> _table;
        #endregion

        #region Constructor
        /// <summary>
        /// A plain new AniloxTypeMachineModel() binds here, not to the optional-parameter
        /// constructor, so no blank entity is created.
        /// </summary>
        public AniloxTypeMachineModel() { }

        public AniloxTypeMachineModel(AniloxTypeMachine entity = null) : base(entity ?? new AniloxTypeMachine()) { }

        #endregion


        #region Methods

        public override AniloxTypeMachine GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.AniloxTypesMachines.AsQueryable();

                if (defaultIncludes != null)
                {
                    // Include paths are chained in order: ["A", "B"] becomes
                    // query.Include("A").Include("B").
                    query = defaultIncludes.Aggregate(query, (current, include) => current.Include(include));
                }

                return query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<AniloxTypeMachine> GetEntities(Expression<Func<AniloxTypeMachine, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.AniloxTypesMachines.AsQueryable();

                if (defaultIncludes != null)
                {
                    query = defaultIncludes.Aggregate(query, (current, include) => current.Include(include));
                }

                // ToList runs the query before the context is disposed; no match yields an empty
                // sequence.
                return query.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }

        public override AniloxTypeMachine Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context does not track is added as new; one it already tracks keeps
            // its state and is just saved.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.AniloxTypesMachines.Add(Entity);
            }

            var changeSet = dbContext.SaveChanges();

            // Only a save that writes exactly one entry returns the entity; zero or several
            // written entries yield null.
            return changeSet == 1 ? Entity : null;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new AniloxTypesMachinesValidator();
            }

            return base.Validate();
        }
        #endregion

    }
}
