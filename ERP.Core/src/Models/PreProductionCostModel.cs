/*
 * Loads, saves and soft-deletes pre-production cost records through the Entity Framework context.
 * Each read opens its own short-lived context from the selected connection string and returns
 * untracked entities. Save works on the caller's context: it adds or attaches the entity, copies
 * its system status onto any linked tool and stereo definition, then commits everything in one
 * SaveChanges. Delete only sets a flag, and the table description is fetched once per instance and
 * cached.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class PreProductionCostModel : BaseModel<PreProductionCost, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Holds the work type chosen while the entity is still new; once the entity is saved, the
        /// getter overwrites it from the entity on every read.
        /// </summary>
        private PreProductionWorkType? _preProductionWorkType;

        public PreProductionWorkType? SelectedPreProductionWorkType
        {
            get
            {
                // Only a new entity keeps a selection made here; a saved entity always reports its
                // stored work type.
                if (!Entity.IsNew)
                {
                    _preProductionWorkType = Entity.PreProductionWorkType;
                }

                return _preProductionWorkType;
            }
            set
            {
                _preProductionWorkType = value;
                // A null selection leaves the entity's work type as it was.
                if (_preProductionWorkType != null)
                {
                    Entity.PreProductionWorkType = _preProductionWorkType.Value;
                }

                NotifyPropertyChanged(nameof(SelectedPreProductionWorkType));
            }
        }
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loads the table description on first use; later reads return the cached object
                // without opening a context.
                if (_table == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the returned table holds no proxy tied to the
                        // context that the using block disposes.
                        context.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row carries this entity name.
                        _table = context.Tables.Where(x => x.EntityName.Equals("PreProductionCost")).First();
                    }
                }

                return _table;

            }
        }

        public PreProductionCostModel() { }

        public PreProductionCostModel(int PreProductionCostId, ErpDatabaseContainer dbContext) : base(PreProductionCostId, dbContext) { }
        public PreProductionCostModel(int PreProductionCostId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(PreProductionCostId, dbContext, defaultIncludes) { }
        /// <summary>
        /// A null argument gives a fresh empty entity, so Entity is never null after this
        /// constructor.
        /// </summary>
        public PreProductionCostModel(PreProductionCost entity = null) : base(entity ?? new PreProductionCost()) { }

        public override PreProductionCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PreProductionCost> queryable = db.PreProductionCosts;
                // work with EagerLoading. check: https://learn.microsoft.com/en-us/dotnet/framework/data/adonet/ef/language-reference/eager-loading-using-include-path
                if (defaultIncludes != null)
                {
                    // Each include path eager-loads that navigation, so the related data is
                    // present after the context is disposed.
                    foreach (string include in defaultIncludes)
                        queryable = queryable.Include(include);
                }

                // FirstOrDefault returns null when no row has the id, otherwise a detached copy.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PreProductionCost> GetEntities(Expression<Func<PreProductionCost, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PreProductionCost> queryable = db.PreProductionCosts;

                // work with EagerLoading. check: https://learn.microsoft.com/en-us/dotnet/framework/data/adonet/ef/language-reference/eager-loading-using-include-path
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                        queryable = queryable.Include(include);
                }

                // ToList runs the query while the context is still open, before the using block
                // disposes it.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override PreProductionCost Duplicate(ErpDatabaseContainer dbContext)
        {
            // Copying is not offered for this entity; every Duplicate overload throws.
            throw new NotSupportedException();
        }

        public override PreProductionCost Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override PreProductionCost Duplicate(PreProductionCost entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override PreProductionCost Save(ErpDatabaseContainer dbContext)
        {
            // A detached new entity is added; a detached saved entity is attached as modified. An
            // entity already tracked is left in its current state and saved as is.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.IsNew)
                {
                    dbContext.PreProductionCosts.Add(Entity);
                }
                else
                {
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
                }
            }

            // IsNullOrZero skips both a missing and a zero id; for any other id, First throws if
            // that tool row does not exist.
            if (!Entity.ToolId.IsNullOrZero())
            {
                var tool = dbContext.Tools.Where(x => x.Id == Entity.ToolId).First();
                // The status change is tracked on the same context, so the SaveChanges below
                // commits it together with the cost.
                tool.SystemStatusId = Entity.SystemStatusId;
            }

            if (!Entity.StereoDefinitionId.IsNullOrZero())
            {
                var stereoDefinition = dbContext.StereoDefinitions.Where(x => x.Id == Entity.StereoDefinitionId).First();
                stereoDefinition.SystemStatusId = Entity.SystemStatusId;
            }

            var isSaved = dbContext.SaveChanges();
            // The count covers every written row, including the tool and stereo definition; zero
            // rows gives null.
            if (isSaved >= 1)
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
            // Only a context created here is disposed below, so a caller's context stays open.
            bool internalContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                internalContext = true;
            }

            var preProductionCost = dbContext.PreProductionCosts.Where(x => x.Id == id).First();
            // The row stays in the table with its flag set.
            preProductionCost.IsDeleted = true;
            
            var isSaved = dbContext.SaveChanges();
            if (internalContext)
            {
                dbContext.Dispose();
            }
            // True only when exactly one row was written, for example the flagged cost alone.
            if (isSaved == 1)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // A validator is created only when none was set, so one assigned earlier is kept.
                Validator = new PreProductionCostValidator();
            }

            return base.Validate();
        }
    }
}
