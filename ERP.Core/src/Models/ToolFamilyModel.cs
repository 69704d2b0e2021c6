/*
 * Loads, validates, saves and soft-deletes a ToolFamily entity through Entity Framework. GetEntity
 * and GetEntities each open a short-lived context on the selected connection string and return
 * untracked results. Save works in the caller's context. Delete uses the given context, or creates
 * one and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ToolFamilyModel : BaseModel<ToolFamily, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Caches the ToolFamily table metadata row, which is loaded on the first read of Table and
        /// then reused.
        /// </summary>
        IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached row won't try to load related data
                        // through the context after it is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has EntityName equal to ToolFamily.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(ToolFamily)).First();
                    }
                }

                return _table;
            }
        }

        public ToolFamilyModel() { }

        public ToolFamilyModel(int toolId, ErpDatabaseContainer dbContext) : base(toolId, dbContext) { }

        public ToolFamilyModel(int toolId, ErpDatabaseContainer dbContext, List<string> includes) : base(toolId, dbContext, includes) { }

        public ToolFamilyModel(ToolFamily entity = null) : base(entity ?? new ToolFamily()) { }

        public override ToolFamily GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolFamily> queryable = dbContext.ToolFamilies;
                // Each path in defaultIncludes is eagerly included, and a null list loads no
                // related data.
                if (defaultIncludes != null)
                {
                    foreach (string str in defaultIncludes)
                        queryable = queryable.Include<ToolFamily>(str);
                }
                // Returns null when no row has the id. The entity is left untracked.
                return queryable.Where<ToolFamily>(x => x.Id == id).AsNoTracking().FirstOrDefault<ToolFamily>();
            }
        }

        public override IEnumerable<ToolFamily> GetEntities(Expression<Func<ToolFamily, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ToolFamily> queryable = dbContext.ToolFamilies;
                if (defaultIncludes != null)
                {
                    foreach (string str in defaultIncludes)
                        queryable = queryable.Include<ToolFamily>(str);
                }
                // ToList runs the query before the context is disposed, because a deferred query
                // enumerated later would fail.
                return queryable.Where<ToolFamily>(predicate).AsNoTracking<ToolFamily>().ToList<ToolFamily>().AsEnumerable<ToolFamily>();
            }
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused on later calls.
            if (Validator == null)
                Validator = new ToolFamilyValidator();
            return base.Validate();
        }

        public override ToolFamily Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added, so SaveChanges inserts it. An attached one is saved with
            // whatever changes the context tracks.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.ToolFamilies.Add(Entity);

            int result = dbContext.SaveChanges();

            // Success means exactly one written row. If SaveChanges writes two rows, such as with
            // related entities, this returns null.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        /// <summary>
        /// Marks the row with IsDeleted instead of removing it, and disposes the context only if
        /// this method created it.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            // Retrieve the entity
            ToolFamily toolFamily = dbContext.ToolFamilies.Where(x => x.Id == id).First();

            // Mark the entity as deleted
            toolFamily.IsDeleted = true;
            int count = dbContext.SaveChanges();

            if (disposeDbContext == true)
                dbContext.Dispose();

            return count == 1 ? true : false;
        }
    }
}
