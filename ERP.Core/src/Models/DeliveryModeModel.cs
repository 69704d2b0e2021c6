/*
 * Wraps one DeliveryMode entity and reads and writes delivery modes through the ERP database
 * context. Most operations open their own short-lived context from the selected connection string,
 * so reads return detached entities. Save and Delete also accept a context from the caller.
 * GetDefault picks a mode for callers that need one, and Validate attaches the nested validator on
 * first use before running the base validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// This  is a MOD representing Delivery Modes. Inherits from base model.
    /// </summary>
    public class DeliveryModeModel : BaseModel<DeliveryMode, IGenericTable<ITableField>>
    {

        #region Variables, Properties and Indexers
        /// <summary>
        /// Cached metadata row for the DeliveryMode entity, filled on the first read of Table and
        /// reused by this instance afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs once per model instance; after that the cached table is returned
                // without touching the database.
                if (_table is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed when the using block
                        // ends, so the cached table must not depend on loading navigation
                        // properties later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no Tables row has EntityName "DeliveryMode", so that
                        // metadata row must exist.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(DeliveryMode)).First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read; the 'as' cast passes null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel
        {
            get { return new TableModel(Table as Table); }
        }
        #endregion

        #region Constructors
        public DeliveryModeModel()
        {
        }

        public DeliveryModeModel(int deliveryModelId, ErpDatabaseContainer dbContext) : base(deliveryModelId, dbContext)
        {
        }

        /// <summary>
        /// A null entity is replaced by a new DeliveryMode, so Entity is never null after this
        /// constructor.
        /// </summary>
        public DeliveryModeModel(DeliveryMode entity = null) : base(entity ?? new DeliveryMode())
        {
        }

        #endregion
        #region Functions

        /// <summary>
        /// Returns the id of a non-deleted mode, preferring one flagged IsDefault, or 0 when no
        /// non-deleted mode exists.
        /// </summary>
        public static int GetDefault()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // DefaultIfEmpty(0) makes an empty result yield 0 instead of throwing. The query
                // has no ordering, so with several default rows the database decides which id
                // comes back.
                var id = dbContext.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
                // The int is wrapped in a nullable so the extension can test it. A 0 here means no
                // default row was found.
                if (new int?(id).IsNullOrZero())
                {
                    // Fallback: any non-deleted mode at all. For example, with no IsDefault rows
                    // but modes 3 and 7 present, one of those ids is returned.
                    id = dbContext.DeliveryModes.Where(x => ! x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
                }
                return id;
            }
        }

        /// <summary>
        /// A detached entity is treated as new and added; an entity already tracked by this context
        /// is only saved.
        /// </summary>
        public override DeliveryMode Save(ErpDatabaseContainer dbContext)
        {
            if(dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.DeliveryModes.Add(Entity);
            }
            var count = dbContext.SaveChanges();
            // The entity is returned only when exactly one row was written. Zero changes, or extra
            // rows written alongside it, give null.
            return count == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// A context made here is disposed after saving; a context from the caller is left open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeWhenComplete = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeWhenComplete = true;
            }
            // First throws when no row has this id.
            var entity = dbContext.DeliveryModes.Where(x => x.Id == id).First();
            // The row is physically removed, not marked through IsDeleted.
            dbContext.DeliveryModes.Remove(entity);
            int count = dbContext.SaveChanges();
            if (disposeWhenComplete) dbContext.Dispose();

            // True only when SaveChanges reports exactly one affected row.
            return !(count != 1);
        }

        public override DeliveryMode Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override DeliveryMode Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override DeliveryMode Duplicate(DeliveryMode entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Applies each include path in order and reads without tracking; returns null when the id
        /// is not found.
        /// </summary>
        public override DeliveryMode GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DeliveryMode> query = dbContext.DeliveryModes;
                if (defaultIncludes != null) foreach (var include in defaultIncludes) query = query.Include(include);
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<DeliveryMode> GetEntities(Expression<Func<DeliveryMode, bool>> predicate
            , IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DeliveryMode> query = dbContext.DeliveryModes;
                if (defaultIncludes != null) foreach (var include in defaultIncludes) query = query.Include(include);
                // ToList runs the query before the context is disposed; a deferred query
                // enumerated after the using block would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is created on first validation and kept for later calls.
            if (Validator is null) { Validator = new DeliveryModeValidator(); }
            return base.Validate();
        }
        #endregion

        #region Validations

        public class DeliveryModeValidator : AbstractValidator<BaseModel<DeliveryMode, IGenericTable<ITableField>>>
        {
            /// <summary>
            /// Labels are looked up once, when the validator is built, and used as property names
            /// in the error messages.
            /// </summary>
            public DeliveryModeValidator()
            {
                var nameLabel = App.Resources.GetByKey("Entities.Default.Properties.Code.Label");
                // Code must be non-empty and at most 5 characters; "ABCDEF" fails on length.
                RuleFor(deliveryModeModel => deliveryModeModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(5)
                    .WithName(nameLabel);

                var mailLabel = App.Resources.GetByKey("Entities.Default.Properties.Description.Label");
                // Description must be non-empty and at most 40 characters.
                RuleFor(deliveryModeModel => deliveryModeModel.Entity.Description)
                    .NotEmpty()
                    .MaximumLength(40)
                    .WithName(mailLabel);

                var priorityLabel = App.Resources.GetByKey("Entities.DeliveryModes.Properties.Priority.Label");
                // A priority is required: both null and 0 fail.
                RuleFor(deliveryModeModel => deliveryModeModel.Entity.PriorityId)
                    .NotNull()
                    .NotEqual(0)
                    .WithName(priorityLabel);

                var isDefaultLabel = App.Resources.GetByKey("Entities.CustomerDestination.Properties.ShortDefaultDestination.Label");
                RuleFor(deliveryModeModel => deliveryModeModel.Entity.IsDefault)
                    .NotNull()
                    .WithName(isDefaultLabel);
            }
        }

        #endregion
    }
}
