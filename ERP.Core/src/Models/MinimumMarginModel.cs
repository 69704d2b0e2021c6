/*
 * Wraps a MinimumMargin entity in the same way. The reads open and dispose their own context and
 * return untracked entities, Save and Delete write through a given context, and the MinimumMargin
 * table metadata is cached per instance. Validate supplies MinimumMarginValidator when no
 * validator is set.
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
    public class MinimumMarginModel : BaseModel<MinimumMargin, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        context.Configuration.LazyLoadingEnabled = false;
                        // First throws when no table row has EntityName MinimumMargin. Lazy
                        // loading is off so the cached row does not reach back into this disposed
                        // context.
                        _table = context.Tables.Where(x => x.EntityName == "MinimumMargin").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get { return new TableModel(Table as Table); }
        }

        #region Constructors

        public MinimumMarginModel() : base() { }
        public MinimumMarginModel(int minimumMarginId, ErpDatabaseContainer dbContext) : base(minimumMarginId, dbContext) { }
        /// <summary>
        /// Null is replaced by a new MinimumMargin, so Entity is set on this path; a call with no
        /// arguments picks the parameterless constructor instead.
        /// </summary>
        public MinimumMarginModel(MinimumMargin entity = null) : base(entity ?? new MinimumMargin()) { }
        #endregion

        #region Implementation of IBaseModel<T, U>

        public override MinimumMargin GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MinimumMargin> set = context.MinimumMargins;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }
                // Returns null when no row matches. The result is untracked, so saving it later
                // goes through the detached branch of Save.
                return set.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<MinimumMargin> GetEntities(Expression<Func<MinimumMargin, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MinimumMargin> set = context.MinimumMargins;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        set = set.Include(include);
                    }
                }
                // Materialized with ToList while the context is still open.
                var list = set.Where(predicate).AsNoTracking().ToList();
                return list;
            }
        }

        public override MinimumMargin Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity without an id is added as new and one with an id is attached as
            // modified; an entity already tracked by this context is saved with its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                {
                    dbContext.MinimumMargins.Add(Entity);
                }
                else
                {
                    // Setting the attached entity to Modified marks every scalar property for
                    // update, not only the ones that changed.
                    dbContext.MinimumMargins.Attach(Entity);
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
                }
            }
            var result = dbContext.SaveChanges();
            // Exactly one affected row counts as success. Zero rows, as with an unchanged tracked
            // entity, returns null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether the context was created here, so only that one is disposed.
            var newContextCreated = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newContextCreated = true;
            }
            // First throws when the id is absent. Otherwise the entity is loaded into this context
            // so Remove can mark it deleted.
            var entity = dbContext.MinimumMargins.Where(x => x.Id == id).First();
            dbContext.MinimumMargins.Remove(entity);
            var result = dbContext.SaveChanges();
            if (newContextCreated)
            {
                dbContext.Dispose();
            }
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public override bool Validate()
        {
            // The validator is created only when none was assigned before, so a validator set
            // earlier is kept.
            if (Validator == null)
            {
                Validator = new MinimumMarginValidator();
            }
            return base.Validate();
        }

        #endregion
    }
}
