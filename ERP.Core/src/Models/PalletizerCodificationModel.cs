/*
 * Wraps one PalletizerCodification record for reading, saving, deleting and validating through
 * Entity Framework. GetEntity and GetEntities each open a short-lived context on the selected
 * connection string and return untracked results. Save works on a context the caller passes in,
 * and Delete does too unless it is given none, in which case it makes its own and disposes it. The
 * Table metadata row is queried on its first read and then kept on the instance, and Validate
 * creates the FluentValidation rule set on first use before running the base check.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PalletizerCodificationModel : BaseModel<PalletizerCodification, IGenericTable<ITableField>>
    {
        #region Properties

        /// <summary>
        /// Holds the metadata row once loaded; null until Table is first read.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read goes to the database; every later read returns the cached
                // row, even if the row changes in the database afterwards.
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                               .SelectedConnectionString))
                    {
                        // Stops navigation properties from being loaded on demand through a
                        // context that is disposed when this block ends.
                        db.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no row has this EntityName.
                        _table = db.Tables.Where(x => x.EntityName == "PalletizerCodification").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read; the "as" cast passes null if Table is not a
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        #endregion Properties

        #region Constructor

        /// <summary>
        /// A null argument is replaced by a new, empty PalletizerCodification before the base
        /// constructor receives it.
        /// </summary>
        public PalletizerCodificationModel(PalletizerCodification entity = null) : base(entity ?? new PalletizerCodification())
        {
        }
        public PalletizerCodificationModel(int PalletizerCodificationId, ErpDatabaseContainer dbContext) : base(PalletizerCodificationId, dbContext) { }
        #endregion Constructor

        #region ModelManagementMethods

        /// <summary>
        /// Get entity by its Id
        /// </summary>
        /// <param name="id">Entity Id</param>
        /// <param name="defaultIncludes">Default Includes of the Model</param>
        public override PalletizerCodification GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = db.Set<PalletizerCodification>() as IQueryable<PalletizerCodification>;
                // Each include is a navigation path name, applied one after another before the Id
                // filter; null means no related data is loaded.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // FirstOrDefault yields null when no row has the id, and AsNoTracking means later
                // edits to the result are not seen by any context.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<PalletizerCodification> GetEntities(System.Linq.Expressions.Expression<Func<PalletizerCodification, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = db.Set<PalletizerCodification>() as IQueryable<PalletizerCodification>;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes it.
                var entities = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return entities;
            }
        }
        public override PalletizerCodification Save(ErpDatabaseContainer dbContext)
        {
            // Any entity this context does not track is marked Added and so inserted as a new row;
            // a tracked entity is saved with its recorded changes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.PalletizerCodifications.Add(Entity);
            int recordsAffected = dbContext.SaveChanges();

            // Exactly one affected record counts as success; zero or several give null, although
            // SaveChanges has already written them.
            if (recordsAffected == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether the context below was created here, so only that one is disposed.
            var useTempContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useTempContext = true;
            }

            // First throws when no row has the id, before anything is removed.
            var deleteEntity = dbContext.PalletizerCodifications.Where(x => x.Id == id).First();
            dbContext.PalletizerCodifications.Remove(deleteEntity);

            int recordsAffected = dbContext.SaveChanges();
            if (useTempContext)
                dbContext.Dispose();

            // True only when SaveChanges reports exactly one affected record.
            if (recordsAffected == 1)
                return true;
            else
                return false;
        }

        #endregion ModelManagementMethods

        #region Validation

        /// <summary>
        /// Validate current model
        /// </summary>
        public override bool Validate()
        {
            // The validator is created once per instance and reused on later calls.
            if (Validator == null) Validator = new PalletizerCodificationValidator();
            return base.Validate();
        }

        #endregion Validation

        public override PalletizerCodification Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override PalletizerCodification Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override PalletizerCodification Duplicate(PalletizerCodification entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Code and ExternalCode must be non-empty and at most 40 characters, Description non-empty and
    /// at most 150; the display names come from App.Resources when the validator is constructed.
    /// </summary>
    class PalletizerCodificationValidator : AbstractValidator<BaseModel<PalletizerCodification, IGenericTable<ITableField>>>
    {
        public PalletizerCodificationValidator()
        {
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(model => model.Entity.ExternalCode).NotEmpty().MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(150)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
