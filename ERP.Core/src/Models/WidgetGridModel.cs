/*
 * Model for widget grid rows. It only reads them: GetEntity returns one row by id and GetEntities
 * returns every row matching a predicate. Each call opens its own context and returns detached
 * results with any requested navigation paths loaded.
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
    public class WidgetGridModel : BaseModel<WidgetGrid, IGenericTable<ITableField>>
    {
        public WidgetGridModel()
        {

        }

        /// <summary>
        /// A null entity is replaced by a new WidgetGrid, so Entity is not null after this
        /// constructor.
        /// </summary>
        public WidgetGridModel(WidgetGrid entity = null)
            : base(entity ?? new WidgetGrid())
        {
        }

        /// <summary>
        /// Adds each include path in turn and returns the row untracked, or null when no row has
        /// this id.
        /// </summary>
        public override WidgetGrid GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WidgetGrid> query = dbContext.WidgetGrids;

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

        public override IEnumerable<WidgetGrid> GetEntities(Expression<Func<WidgetGrid, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WidgetGrid> query = dbContext.WidgetGrids;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is open; AsEnumerable only changes the
                // static type of the result.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
