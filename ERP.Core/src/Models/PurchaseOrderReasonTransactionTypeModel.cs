/*
 * Wraps one PurchaseOrderReasonTransactionType record with read, save, delete and validation
 * operations over the ERP database. Reads open their own short-lived context and return detached
 * entities, while Save needs a caller-supplied context and Delete works with either. The metadata
 * Table row is loaded once per instance on first access and reused. Validation builds its rule set
 * lazily, on the first Validate call, before handing off to the base model.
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
    public class PurchaseOrderReasonTransactionTypeModel : BaseModel<PurchaseOrderReasonTransactionType, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Per-instance cache filled by the Table getter; each new model instance queries the
        /// database again on its first access.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, navigation properties of the cached row stay as
                        // loaded instead of reaching back to a context that is disposed when the
                        // block ends.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no Tables row has this entity name, so the getter
                        // either returns a value or fails.
                        _table = dbContext.Tables.Where(x => (x.EntityName == "PurchaseOrderReasonTransactionType")).First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every access; the `as` cast yields null if the cached table
        /// is not a concrete Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public PurchaseOrderReasonTransactionTypeModel() : base() { }

        public PurchaseOrderReasonTransactionTypeModel(int purchaseOrderReasonTransactionTypeId, ErpDatabaseContainer dbContext)
             : base(purchaseOrderReasonTransactionTypeId, dbContext)
        {
        }

        /// <summary>
        /// A null argument gets a fresh empty entity, so Entity is never null after this
        /// constructor.
        /// </summary>
        public PurchaseOrderReasonTransactionTypeModel(PurchaseOrderReasonTransactionType entity = null) : base(entity ?? new PurchaseOrderReasonTransactionType()) { }

        /// <summary>
        /// Opens and disposes its own context; each string in defaultIncludes is applied as an
        /// Include path, and null means no includes.
        /// </summary>
        public override PurchaseOrderReasonTransactionType GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entity = dbContext.PurchaseOrderReasonsTransactionTypes.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entity = entity.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity, and FirstOrDefault gives null when the
                // id does not exist.
                return (entity.Where(x => x.Id == id).AsNoTracking().FirstOrDefault());
            }
        }

        public override IEnumerable<PurchaseOrderReasonTransactionType> GetEntities(Expression<Func<PurchaseOrderReasonTransactionType, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.PurchaseOrderReasonsTransactionTypes.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; a deferred query would
                // otherwise run against a disposed context when enumerated.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override PurchaseOrderReasonTransactionType Save(Database.ErpDatabaseContainer dbContext)
        {
            // A detached Entity, such as one built new or read through GetEntity, is attached by
            // Add and marked for insertion; an already tracked one is saved with its recorded
            // changes.
            if (dbContext.Entry<PurchaseOrderReasonTransactionType>(Entity).State == EntityState.Detached)
            {
                dbContext.PurchaseOrderReasonsTransactionTypes.Add(Entity);
            }

            var numberOfImpactedLines = dbContext.SaveChanges();

            // Success means exactly one row written; an unchanged tracked entity gives 0 and
            // returns null.
            if (numberOfImpactedLines == 1)
                return Entity;

            return null;
        }

        public override bool Delete(Database.ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// With no context passed, a private one is created here and disposed after saving; a
        /// passed context stays open for the caller.
        /// </summary>
        public override bool Delete(int id, Database.ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when the id is missing, so a missing row raises an exception instead of
            // returning false.
            var entity = dbContext.PurchaseOrderReasonsTransactionTypes.Where(x => x.Id == id).First();

            dbContext.PurchaseOrderReasonsTransactionTypes.Remove(entity);

            var numberOfImpactedLines = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            // True only when exactly one row was removed.
            if (numberOfImpactedLines == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if (Validator == null)
            {
                Validator = new PurchaseOrderReasonTransactionTypeValidator();
            }

            return base.Validate();
        }
    }
    public class PurchaseOrderReasonTransactionTypeValidator : AbstractValidator<BaseModel<PurchaseOrderReasonTransactionType, IGenericTable<ITableField>>>
    {
        public PurchaseOrderReasonTransactionTypeValidator()
        {
            // NotEqual(0) rejects an unset id; WithName replaces the property name in error
            // messages with the localized label.
            RuleFor(purchaseOrderReasonTransactionType => purchaseOrderReasonTransactionType.Entity.PurchaseOrderReasonId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.PurchaseOrderReason.Item.Label"));
            RuleFor(purchaseOrderReasonTransactionType => purchaseOrderReasonTransactionType.Entity.TransactionTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.TransactionType.Label"));
        }
    }
}
