/*
 * Wraps a BomAlternativeCycle entity in a model that can lazily present its Bom as a BomModel,
 * sets up its error and warning validators on first validation, and reads cycles from the
 * database. The constructor hands the base a new entity in place of null. Each read opens its own
 * context on the selected connection string, applies the requested include paths, and returns
 * untracked entities, so later edits to them are not picked up by that context.
 */
using System.Collections.Generic;
using FluentValidation;
using System.Linq;

using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class BomAlternativeCycleModel : BaseModel<BomAlternativeCycle, IGenericTable<ITableField>>
    {
        private BomModel _bomModel;
        /// <summary>
        /// The BomModel is built from Entity.Bom once and then cached. While Bom is null the getter
        /// returns null and tries again on the next read, so a Bom loaded later is still picked up.
        /// The setter replaces the cached model directly.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                if (_bomModel != null)
                {
                    return _bomModel;
                }

                if (Entity.Bom != null)
                {
                    _bomModel = new BomModel(Entity.Bom);
                }

                return _bomModel;
            }
            set => _bomModel = value;
        }

        public BomAlternativeCycleModel(BomAlternativeCycle entity) : base(entity ?? new BomAlternativeCycle())
        {

        }

        /// <summary>
        /// Validators are created only when none is set, so one assigned beforehand is kept; the
        /// base then runs the validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new BomAlternativeCycleValidator();
            }

            if (WarningValidator is null)
            {
                WarningValidator = new BomAlternativeCycleWarningValidator();
            }

            return base.Validate();
        }

        #region Database
        /// <summary>
        /// Returns the cycle with the given id, or null when none matches. The context is disposed
        /// on return, so related data the caller needs has to be named in defaultIncludes.
        /// </summary>
        public override BomAlternativeCycle GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomAlternativeCycle> queryable = dbContext.BomAlternativeCycles;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                return queryable.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<BomAlternativeCycle> GetEntities(Expression<System.Func<BomAlternativeCycle, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomAlternativeCycle> queryable = dbContext.BomAlternativeCycles;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; the result is already
                // materialized before disposal.
                return queryable
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable();
            }
        }
        #endregion
    }
}
