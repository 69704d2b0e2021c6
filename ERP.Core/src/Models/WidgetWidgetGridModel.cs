/*
 * Model for the rows that link widgets to widget grids, used here only for reading. GetEntity
 * returns one row by id and GetEntities returns all rows matching a predicate. Each call opens and
 * disposes its own context and returns untracked results with any requested include paths.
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
    public class WidgetWidgetGridModel : BaseModel<WidgetWidgetGrid, IGenericTable<ITableField>>
    {
        public WidgetWidgetGridModel()
        {

        }

        /// <summary>
        /// A null entity is replaced by a new WidgetWidgetGrid, so Entity is not null after this
        /// constructor.
        /// </summary>
        public WidgetWidgetGridModel(WidgetWidgetGrid entity = null)
            : base(entity ?? new WidgetWidgetGrid())
        {
        }

        /// <summary>
        /// Adds each include path and returns the row untracked, or null when no row has this id.
        /// </summary>
        public override WidgetWidgetGrid GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WidgetWidgetGrid> query = dbContext.WidgetsWidgetGrids;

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

        public override IEnumerable<WidgetWidgetGrid> GetEntities(Expression<Func<WidgetWidgetGrid, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WidgetWidgetGrid> query = dbContext.WidgetsWidgetGrids;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query inside the using block; a deferred query would run against
                // a disposed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
