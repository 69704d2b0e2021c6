/*
 * Model for widget definitions shown as items in a grid. TemplateFullName builds the template type
 * name from the widget's Name, and Sequence holds its place in the grid. GetEntity and GetEntities
 * open their own context for each call and return detached rows with optional include paths
 * loaded.
 */
using ERP.Core.UserControls.ItemsGrid;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class WidgetModel : BaseModel<Widget, IGenericTable<ITableField>>, IItemDataWithSequence
    {
        public string TemplateFullName
        {
            get
            {
                // The template name is built from Entity.Name alone; for example, "Stock" gives
                // "ERP.Core.UserControls.Widgets.Templates.StockWidget".
                return $"ERP.Core.UserControls.Widgets.Templates.{Entity.Name}Widget";
            }
        }

        /// <summary>
        /// Display order for the items grid; this class never saves it.
        /// </summary>
        public int Sequence { get; set; }

        public WidgetModel()
        {

        }

        /// <summary>
        /// A null entity is replaced by a new Widget, so Entity is not null after this constructor.
        /// </summary>
        public WidgetModel(Widget entity = null)
            : base(entity ?? new Widget())
        {
        }

        /// <summary>
        /// Adds each include path and returns the matching row untracked, or null when no row has
        /// this id.
        /// </summary>
        public override Widget GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Widget> query = dbContext.Widgets;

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

        public override IEnumerable<Widget> GetEntities(Expression<Func<Widget, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Widget> query = dbContext.Widgets;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList loads all matches before the context is disposed, so the caller gets a
                // materialized list.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
