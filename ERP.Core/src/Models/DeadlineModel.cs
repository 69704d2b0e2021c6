/*
 * Loads, saves, deletes and validates Deadline records through Entity Framework, with short-lived
 * database contexts opened from the selected connection string. Reads run untracked against a
 * context that is disposed before the results are returned, so the returned deadlines are
 * detached. Save and Delete work inside a caller's context, though Delete opens its own when none
 * is given. Validate attaches a FluentValidation validator on first use; its rules check field
 * lengths and query the database so that at most one deadline is the supplier default and at most
 * one is the customer default.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Properties;
using Infralution.Localization.Wpf;
using ERP.Core.Models;

namespace ERP.Core.Models
{
    public class DeadlineModel : BaseModel<Deadline, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first read of Table and kept for the life of this
        /// model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed as soon as the query
                        // ends, so the cached table must not try to load navigation properties
                        // later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no metadata row has the entity name "Deadline".
                        _table = dbContext.Tables.Where(x => x.EntityName == "Deadline").First();
                    }
                }
                return _table;
            }
        }
        /// <summary>
        /// A new TableModel is built on each access; the cast gives null if the cached table is not
        /// a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        #region Constructors

        public DeadlineModel() : base() { }

        public DeadlineModel(int deadlineId, ErpDatabaseContainer dbContext) : base(deadlineId, dbContext) { }

        public DeadlineModel(Deadline entity = null) : 
            base(entity != null ? entity : new Deadline()) { }

        #endregion

        #region Methods

        public override Deadline Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity, such as one from GetEntity, is added to the context so that
            // SaveChanges writes it as a new row.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Deadlines.Add(Entity);
            }
            var result = dbContext.SaveChanges();
            // Success means exactly one state entry was written; a save that writes none, or two
            // because a related entity also changed, returns null.
            if (result == 1) { return Entity; }
            else { return null; }
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed; a context the caller passes in stays open
            // and belongs to the caller.
            bool mustDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                mustDispose = true;
            }
            // First throws when no deadline has this id, so a missing row raises an exception
            // instead of returning false.
            var entity = dbContext.Deadlines.Where(x => x.Id == id).First();
            dbContext.Deadlines.Remove(entity);
            var result = dbContext.SaveChanges();
            if (mustDispose) { dbContext.Dispose(); }
            if (result == 1) { return true; }
            else { return false; }
        }

        public override Deadline GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Deadline> entityData = dbContext.Deadlines;
                if (defaultIncludes != null)
                {
                    foreach (var propertyName in defaultIncludes)
                    {
                        // Each name is passed to Include as a property path, so a misspelled name
                        // fails when the query runs.
                        entityData = entityData.Include(propertyName);
                    }
                }
                // Returns null when no deadline has the id.
                return entityData.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<Deadline> GetEntities(System.Linq.Expressions.Expression<Func<Deadline, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Deadline> entityData = dbContext.Deadlines;
                if (defaultIncludes != null)
                {
                    foreach (var propertyName in defaultIncludes)
                    {
                        entityData = entityData.Include(propertyName);
                    }
                }
                // ToList runs the query while the context is still open; a deferred query returned
                // from here would fail once the context is disposed.
                return entityData.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused after that.
            if (Validator == null)
                Validator = new DeadlineValidator();
            return base.Validate();
        }

        #endregion

        #region Validators

        public class DeadlineValidator : AbstractValidator<BaseModel<Deadline, IGenericTable<ITableField>>>
        {
            public DeadlineValidator()
            {
                RuleFor(deadlineModel => deadlineModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(10)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                RuleFor(deadlineModel => deadlineModel.Entity.Description)
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

                RuleFor(deadlineModel => deadlineModel.Entity.ExternalCode)
                    .NotEmpty()
                    .MaximumLength(10)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

                // The database is checked only when this deadline is flagged, because the query
                // tests the in-memory flag first; its own Id is left out so that saving the
                // current default again passes. Example: if deadline 5 is the supplier default and
                // deadline 7 is flagged as well, the query finds 5 and the rule fails, but saving
                // 5 again passes.
                RuleFor(deadlineModel => deadlineModel.Entity)
                    .Custom((deadline, context) =>
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (dbContext.Deadlines.Any(x => deadline.IsSupplierDefault == true && x.IsSupplierDefault == true && x.Id != deadline.Id))
                            {
                                // A missing resource string becomes an empty message, and the rule
                                // still fails.
                                context.AddFailure(Resources.Deadlines_WarningValidators_IsSupplierDefault_Label ?? "");
                            }
                        }
                    });

                // The same single-default check as the supplier rule, for the customer flag, with
                // its own short-lived context.
                RuleFor(deadlineModel => deadlineModel.Entity)
                    .Custom((deadline, context) =>
                    {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            if (dbContext.Deadlines.Any(x => deadline.IsCustomerDefault == true && x.IsCustomerDefault == true && x.Id != deadline.Id))
                            {
                                context.AddFailure(Resources.Deadlines_WarningValidators_IsCustomerDefault_Label ?? "");
                            }
                        }
                    });
            }
        }

        #endregion
    }
}
