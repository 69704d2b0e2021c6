/*
 * Loads project results for the base model, one by id or many by predicate, each call opening its
 * own short-lived context on the currently selected connection string. Optional include paths are
 * added before filtering, and results come back untracked.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProjectResultModel : BaseModel<ProjectResult, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Builds a new TableModel on every read; the as cast yields null when Table is not a
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public ProjectResultModel()
        {
        }

        /// <summary>
        /// A null entity is replaced with a new ProjectResult, so the base always receives an
        /// instance.
        /// </summary>
        public ProjectResultModel(ProjectResult entity = null) : base(entity ?? new ProjectResult())
        {
        }

        public override ProjectResult GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProjectResult> dbQuery = dbContext.ProjectResults;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        dbQuery = dbQuery.Include(include);

                // FirstOrDefault returns null when no row has the id.
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProjectResult> GetEntities(System.Linq.Expressions.Expression<Func<ProjectResult, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProjectResult> dbQuery = dbContext.ProjectResults;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        dbQuery = dbQuery.Include(include);

                // ToList runs the query before the using block disposes the context; returning the
                // lazy query would fail when enumerated later.
                return dbQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
