/*
 * Wraps a PaperTechnicalData entity and reads it from the database, either one row by id or a
 * filtered list. Both reads open their own context from the selected connection string and apply
 * any include paths. They return untracked results through AsNoTracking, so changes made to them
 * are not tracked by any context.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public class PaperTechnicalDataModel : BaseModel<PaperTechnicalData, IGenericTable<ITableField>>
    {
        public PaperTechnicalDataModel()
        {

        }

        /// <summary>
        /// A null argument is replaced by a new, empty PaperTechnicalData, so the base class always
        /// receives an entity.
        /// </summary>
        public PaperTechnicalDataModel(PaperTechnicalData entity = null) : base(entity ?? new PaperTechnicalData())
        {

        }

        public override PaperTechnicalData Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PaperTechnicalData Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PaperTechnicalData Duplicate(PaperTechnicalData entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null when no row has the id; each include path is applied in the order given.
        /// </summary>
        public override PaperTechnicalData GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperTechnicalData> set = context.PaperTechnicalData;

                if (defaultIncludes != null)
                {
                    foreach (string path in defaultIncludes)
                    {
                        set = set.Include(path);
                    }
                }

                return set.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PaperTechnicalData> GetEntities(Expression<Func<PaperTechnicalData, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperTechnicalData> set = context.PaperTechnicalData;

                if (defaultIncludes != null)
                {
                    foreach (string path in defaultIncludes)
                    {
                        set = set.Include(path);
                    }
                }

                // ToList runs the query while the context is still open, so the returned list
                // stays usable after the context is disposed.
                return set.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
