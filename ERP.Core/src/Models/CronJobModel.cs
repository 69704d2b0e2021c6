/*
 * Loads, saves, deletes and validates CronJob records through Entity Framework on top of a shared
 * base model. Reads open their own short-lived context on the selected connection string and
 * return no-tracking results, so entities come back detached. Save then adds a detached entity or
 * marks it modified on the caller's context. Delete either uses the caller's context or opens and
 * disposes its own. Table metadata for the entity name "CronJob" is looked up once per instance
 * and cached.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CronJobModel : BaseModel<CronJob, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first Table read and reused for the rest of the
        /// instance's lifetime.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first access queries the database; First throws when no table row has
                // the entity name "CronJob".
                if (_table == null)
                {
                    using ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    {
                        // The context is disposed when the block ends, so the cached table cannot
                        // rely on loading navigation properties through it later.
                        db.Configuration.LazyLoadingEnabled = false;
                        _table = db.Tables.Where(x => x.EntityName.Equals("CronJob")).First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel { get => new TableModel(Table as Table); }

        public CronJobModel()
        {
        }

        public CronJobModel(int cronJobId, ErpDatabaseContainer dbContext) : base(cronJobId, dbContext)
        {
        }

        public CronJobModel(int cronJobId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(cronJobId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// When no entity is passed, a fresh CronJob is used and its LastRun is left unset; only a
        /// caller-supplied new entity gets LastRun set to the current local time.
        /// </summary>
        public CronJobModel(CronJob entity = null) : base(entity ?? new CronJob())
        {
            if (entity != null && entity.IsNew)
            {
                entity.LastRun = DateTime.Now;
            }
        }

        public override CronJob Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override CronJob Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CronJob Duplicate(CronJob entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CronJob GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            {
                IQueryable<CronJob> entities = db.CronJobs;

                // A null list eager-loads nothing; each path adds one Include, applied in list
                // order.
                if (defaultIncludes != null)
                {
                    foreach (var includePath in defaultIncludes)
                    {
                        entities = entities.Include(includePath);
                    }
                }

                // AsNoTracking returns a detached entity; Save attaches it as modified unless it
                // is new.
                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<CronJob> GetEntities(Expression<Func<CronJob, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            {
                IQueryable<CronJob> entities = db.CronJobs;

                if (defaultIncludes != null)
                {
                    foreach (var includePath in defaultIncludes)
                    {
                        entities = entities.Include(includePath);
                    }
                }

                // ToList runs the query before the context is disposed, so callers get a
                // materialized, detached list.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override CronJob Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added when new and attached as modified otherwise; an attached
            // one is saved with whatever changes the context tracks.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                if (Entity.IsNew)
                    dbContext.CronJobs.Add(Entity);
                else
                    dbContext.Entry(Entity).State = EntityState.Modified;
            }

            // SaveChanges returns the number of rows it wrote.
            int executionCheck = dbContext.SaveChanges();

            // Success means exactly one row written. Zero rows, or two when related entities also
            // changed, returns null, although rows already written stay committed.
            if (executionCheck == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks ownership of the context: only a context created here is disposed, and a
            // caller's context is left open.
            bool disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no CronJob has this id, so a missing id raises an exception rather
            // than returning false.
            CronJob cronJob = dbContext.CronJobs.Where(x => x.Id == id).First();
            dbContext.CronJobs.Remove(cronJob);
            int executionCheck = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            // Returns true only when exactly one row was deleted.
            if (executionCheck == 1)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            // The validator is created on the first call and kept, so later calls reuse the same
            // rule set.
            if (Validator == null)
            {
                Validator = new CronJobValidator() as AbstractValidator<BaseModel<CronJob, IGenericTable<ITableField>>>;
            }

            return base.Validate();
        }
    }

    internal class CronJobValidator : AbstractValidator<BaseModel<CronJob, IGenericTable<ITableField>>>
    {
        public CronJobValidator()
        {
            // Name and ExecutionTime must be non-empty and at most 40 characters long; the field
            // labels in error messages come from the resource keys.
            RuleFor(model => model.Entity.Name).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));
            RuleFor(model => model.Entity.ExecutionTime).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.CronJob.Properties.ExecutionTime.Label"));
            // Both ids must be present and non-zero, so 0 fails validation.
            RuleFor(model => model.Entity.LogEventId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.CronJob.Properties.LogEventId.Label"));
            RuleFor(model => model.Entity.InternalCronJobId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.CronJob.Properties.InternalCronJob.Label"));
            // The repetition counts only need to be non-null, so 0 passes.
            RuleFor(model => model.Entity.MaxRepetitions).NotNull().WithName(App.Resources.GetByKey("Entities.CronJob.Properties.MaxRepetitions.Label"));
            RuleFor(model => model.Entity.ExecutedRepetitions).NotNull().WithName(App.Resources.GetByKey("Entities.CronJob.Properties.ExecutedRepetitions.Label"));
        }
    }
}
