/*
 * Wraps TableApplicationFunctionality rows for the rest of the program. Each read opens its own
 * database context from the selected connection string and disposes it before returning, so the
 * entities it returns are untracked. The Table property caches, per instance, the table metadata
 * row for this entity. The two query methods start from an IQueryable, add the requested Include
 * paths and read with AsNoTracking.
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
    public class TableApplicationFunctionalityModel : BaseModel<TableApplicationFunctionality, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no metadata row has this entity name. Lazy loading is
                        // off because the context is disposed right after this query, so the
                        // cached table never tries to load navigations through it later.
                        _table = dbContext.Tables.Where(x => x.EntityName == "TableApplicationFunctionality").First();
                    }
                }
                return _table;
            }
        }

        public TableApplicationFunctionalityModel()
        {
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor above, because C#
        /// prefers the overload that needs no default values. This one runs only when an argument
        /// is passed, and a null argument becomes a new entity.
        /// </summary>
        public TableApplicationFunctionalityModel(TableApplicationFunctionality entity = default(TableApplicationFunctionality)) : base(entity ?? new TableApplicationFunctionality())
        {
        }

        public override TableApplicationFunctionality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.TablesApplicationFunctionalities.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                return result.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<TableApplicationFunctionality> GetEntities(Expression<Func<TableApplicationFunctionality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.TablesApplicationFunctionalities.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        result = result.Include(item);
                    }
                }
                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block has disposed the context.
                return result.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }
    }
}
