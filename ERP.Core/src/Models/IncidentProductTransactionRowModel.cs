/*
 * Wraps one IncidentProductTransactionRow entity for loading, saving and deleting through
 * short-lived ErpDatabaseContainer contexts. Reads open their own context and return untracked
 * entities. Save uses the caller's context, and Delete uses either the caller's context or one it
 * opens itself. The Table property looks up the table metadata record for this entity type once
 * and keeps it for later calls.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class IncidentProductTransactionRowModel : BaseModel<IncidentProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata; null until Table is first read.
        /// </summary>
        private IGenericTable<ITableField>? _table;
        public override IGenericTable<ITableField>? Table
        {
            get
            {
                // The lookup runs only on the first read; later reads return the cached record
                // without opening a context.
                if (_table is null)
                {
                    using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // Turning lazy loading off stops the cached record from loading navigation
                    // properties through the context that is disposed when the getter ends.
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // First throws if no table record has this EntityName, so the cache is only
                    // filled on a successful match.
                    _table = dbContext.Tables.Where(x => x.EntityName == "IncidentProductTransactionRow").First();
                }

                return _table;
            }
        }

        public IncidentProductTransactionRowModel()
        {
        }

        public IncidentProductTransactionRowModel(int incidentProductTransactionRowtId, ErpDatabaseContainer dbContext)
            : base(incidentProductTransactionRowtId, dbContext)
        {
        }

        public IncidentProductTransactionRowModel(int incidentProductTransactionRowtId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(incidentProductTransactionRowtId, dbContext, includes)
        {
        }

        public IncidentProductTransactionRowModel(IncidentProductTransactionRow entity): base(entity)
        {
            if (Entity is not null && Entity.IsNew)
            {
                using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                Entity = entity;
            }
        }

        public override IncidentProductTransactionRow? GetEntity(int id, IEnumerable<string>? defaultIncludes = null)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            // Cast to IQueryable so each Include call can reassign the same variable.
            var entities = dbContext.IncidentsProductTransactionRows as IQueryable<IncidentProductTransactionRow>;
            if (defaultIncludes is not null)
            {
                // Includes are applied in the order given; a null list loads the row without
                // related data.
                foreach (var defaultInclude in defaultIncludes)
                {
                    entities = entities.Include(defaultInclude);
                }
            }

            // AsNoTracking detaches the result from the context disposed on return; FirstOrDefault
            // gives null when no row has the id.
            return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        public override IEnumerable<IncidentProductTransactionRow> GetEntities(System.Linq.Expressions.Expression<System.Func<IncidentProductTransactionRow, bool>> predicate, IEnumerable<string>? defaultIncludes)
        {
            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var entities = dbContext.IncidentsProductTransactionRows as IQueryable<IncidentProductTransactionRow>;
            if (defaultIncludes is not null)
            {
                foreach (var defaultInclude in defaultIncludes)
                {
                    entities = entities.Include(defaultInclude);
                }
            }

            // ToList runs the query before the context is disposed, so callers can enumerate the
            // result afterwards.
            return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
        }

        public override IncidentProductTransactionRow Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and added; an entity the context already tracks
            // is saved with its recorded changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.IncidentsProductTransactionRows.Add(Entity);
            }

            var result = dbContext.SaveChanges();
            // The entity is returned only when exactly one row was written; any other count
            // returns null.
            if (result == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's Id, using the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var dbContextCreated = false;
            // With no context passed in, one is opened here and disposed below; a caller's context
            // is left open for the caller to manage.
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextCreated = true;
            }

            // First throws when no row has this id, so a missing id raises an exception instead of
            // returning false.
            var incidentProductTransactionRow = dbContext.IncidentsProductTransactionRows.Where(x => x.Id == id).First();
            dbContext.IncidentsProductTransactionRows.Remove(incidentProductTransactionRow);
            var result = dbContext.SaveChanges();

            if (dbContextCreated)
            {
                dbContext.Dispose();
            }

            // True only when SaveChanges reports exactly one affected row.
            if (result == 1)
            {
                return true;
            }

            return false;
        }
    }
}
