/*
 * Wraps a CustomerStatus entity for create, read, update and delete against ErpDatabaseContainer,
 * and checks it with FluentValidation rules. Reads open their own short-lived context from the
 * selected connection string and return untracked entities. Save works on a context the caller
 * supplies, while Delete uses a given context or opens and disposes its own. The Table metadata
 * row is fetched once and cached in the instance. Validate installs the nested validators on first
 * call, then hands over to the base class.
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
    public class CustomerStatusModel : BaseModel<CustomerStatus, IGenericTable<ITableField>>
    {
        #region Fields
        /// <summary>
        /// Cache of the table metadata row; null until Table is first read, then kept for the life
        /// of the instance.
        /// </summary>
        private IGenericTable<ITableField> _table;
        #endregion

        #region Properties
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database; later reads return the cached row.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed at the end of
                        // this block, so the cached row must not try to load navigation properties
                        // through it later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no table row carries this entity name, so a missing
                        // metadata row surfaces as an exception here.
                        _table = dbContext.Tables.Where(x => x.EntityName == "CustomerStatus").First();
                    }
                }

                return _table;
            }
        }
        #endregion

        #region Constructors
        public CustomerStatusModel() : base() { }

        public CustomerStatusModel(int CustomerStatusId, ErpDatabaseContainer dbContext) :
            base(CustomerStatusId, dbContext)
        { }

        public CustomerStatusModel(int CustomerStatusId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) :
          base(CustomerStatusId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null or omitted entity is replaced by a new CustomerStatus, so Entity is always set
        /// after this constructor.
        /// </summary>
        public CustomerStatusModel(CustomerStatus entity = default(CustomerStatus)) : base(entity ?? new CustomerStatus()) { }
        #endregion

        #region Methods
        #region CRUD
        /// <summary>
        /// The caller owns the context and its lifetime. A detached entity is added as new; an
        /// attached one is saved with whatever changes the context tracks. The entity is returned
        /// only when SaveChanges reports exactly one row, so 0 (nothing changed) or 2 or more gives
        /// null.
        /// </summary>
        public override CustomerStatus Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.CustomerStatuses.Add(Entity);
            }

            var affectedRows = dbContext.SaveChanges();
            if (affectedRows == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's Id through the id overload, using the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is given, one is created here and disposed after saving; a passed
        /// context is left open for the caller. First throws if no row has this id. Returns true
        /// only when exactly one row was affected.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            CustomerStatus documentPosition = dbContext.CustomerStatuses.Where(x => x.Id == id).First();
            dbContext.CustomerStatuses.Remove(documentPosition);
            var affectedRows = dbContext.SaveChanges();
            if (disposeDbContext)
            {
                dbContext.Dispose();
            }

            if (affectedRows == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each include string is applied as a navigation path before filtering. The entity comes
        /// back untracked from a context disposed on return, so null means no row with this id, and
        /// edits to the result need Save with another context.
        /// </summary>
        public override CustomerStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerStatus> query = dbContext.CustomerStatuses;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Includes are applied the same way as in GetEntity, and the results are untracked.
        /// </summary>
        public override IEnumerable<CustomerStatus> GetEntities(Expression<Func<CustomerStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CustomerStatus> query = dbContext.CustomerStatuses;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the deferred
                // query instead would fail when the caller enumerates it.
                return query.Where(predicate).AsNoTracking().ToList();
            }
        }
        #endregion

        #region Validation
        public override bool Validate()
        {
            // Validators are created only when none is set, so one assigned earlier is kept.
            if (Validator == null)
            {
                Validator = new CustomerStatusValidator();
            }

            if (WarningValidator == null)
            {
                WarningValidator = new CustomerStatusWarningValidator();
            }

            return base.Validate();
        }

        #region Validator
        /// <summary>
        /// Code must be non-empty and at most 20 characters, Description non-empty and at most 40,
        /// and IsActive not null; display names in messages come from resource lookups.
        /// </summary>
        public class CustomerStatusValidator : AbstractValidator<BaseModel<CustomerStatus, IGenericTable<ITableField>>>
        {
            public CustomerStatusValidator()
            {
                //- Rules for Validations
                RuleFor(CustomerStatusModel => CustomerStatusModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(CustomerStatusModel => CustomerStatusModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(CustomerStatusModel => CustomerStatusModel.Entity.IsActive).NotNull().WithName(App.Resources.GetByKey("Default.Tooltips.IsActive.Text"));
            }
        }

        /// <summary>
        /// Has no rules, so it produces no warnings.
        /// </summary>
        public class CustomerStatusWarningValidator : AbstractValidator<BaseModel<CustomerStatus, IGenericTable<ITableField>>>
        {
            public CustomerStatusWarningValidator()
            {
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
