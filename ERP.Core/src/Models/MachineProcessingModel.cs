/*
 * Wraps a MachineProcessing entity with loading, saving, deleting and validation, and exposes its
 * table metadata and its current machine measure. Reads use short-lived contexts from the selected
 * connection string and return detached entities that Save later attaches to the caller's context.
 * Reading MachineMeasure may add a new measure to the entity, which the next Save writes along
 * with it, so Save accepts any positive change count while Delete still expects exactly one.
 * Validation requires a code of up to 20 characters and a description of up to 40.
 */
#nullable disable
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class MachineProcessingModel : BaseModel<MachineProcessing, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Filled on the first read of Table and reused by later reads and by TableModel.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs once per model instance; First throws if no table row has the
                // entity name MachineProcessing.
                if (_table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(MachineProcessing)).First();

                return _table;
            }

        }
        /// <summary>
        /// Builds a new TableModel on every access; the as cast gives null if Table is not a
        /// Database.Table.
        /// </summary>
        public TableModel TableModel { get { return new TableModel(Table as Database.Table); } }

        public MachineProcessingModel() { }

        public MachineProcessingModel(int machineProcessingId, ErpDatabaseContainer dbContext)
            : base(machineProcessingId, dbContext) { }

        /// <summary>
        /// A null argument is replaced by a new entity, which Save inserts while its Id stays 0.
        /// </summary>
        public MachineProcessingModel(MachineProcessing entity = null)
            : base(entity ?? new MachineProcessing()) { }

        public override MachineProcessing GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.MachineProcessings.AsQueryable();
                // Each name is passed to Include so those related rows load before the context is
                // disposed; a null list loads none.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        queryable = queryable.Include(include);

                // AsNoTracking means the returned entity is detached; Save attaches it as modified
                // when it already has an id.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<MachineProcessing> GetEntities(System.Linq.Expressions.Expression<Func<MachineProcessing, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.MachineProcessings.AsQueryable();
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        queryable = queryable.Include(include);

                // ToList runs the query before the using block disposes the context, which a
                // deferred query would not survive.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Returns the first measure whose IsDeleted is false; when there is none, a new empty
        /// measure is added to the entity's collection, so merely reading this property changes the
        /// entity and the next Save inserts that row. The collection itself must not be null.
        /// </summary>
        public MachineMeasure MachineMeasure
        {
            get
            {
                var machineMeasure = Entity.MachineMeasure.Where(x => x.IsDeleted == false).FirstOrDefault();
                if (machineMeasure != null)
                    return machineMeasure;

                machineMeasure = new MachineMeasure();
                Entity.MachineMeasure.Add(machineMeasure);
                return machineMeasure;
            }
        }

        public override MachineProcessing Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added when new and attached as modified when it already has an
            // id; one already tracked by this context is saved in its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.MachineProcessings.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            var changes = dbContext.SaveChanges();
            // Any positive count means success: a new measure saved with the step counts too.
            if (changes > 0)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeContext = false;

            // Without a caller context a temporary one is opened here and disposed after saving; a
            // supplied context is left open for its owner.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has this id, so a missing record ends in an exception
            // rather than false.
            var entity = dbContext.MachineProcessings.Where(x => x.Id == id).First();
            dbContext.MachineProcessings.Remove(entity);

            var changes = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            // Only exactly one removed row counts as success, unlike the positive-count check in
            // Save.
            if (changes == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created only on first use; one already assigned is kept.
            Validator ??= new MachineProcessingValidator();

            return base.Validate();
        }

        public override MachineProcessing Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override MachineProcessing Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override MachineProcessing Duplicate(MachineProcessing entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

    }

    public class MachineProcessingValidator : AbstractValidator<BaseModel<MachineProcessing, IGenericTable<ITableField>>>
    {
        public MachineProcessingValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only codes, and with MaximumLength(20) a
            // 21-character code fails; the resource label names the field in messages.
            RuleFor(machineProcessingModel => machineProcessingModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // The description follows the same rule with a limit of 40 characters.
            RuleFor(machineProcessingModel => machineProcessingModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
