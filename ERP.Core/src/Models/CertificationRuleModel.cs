/*
 * Wraps CertificationRule entities with loading, saving, deleting and validation, and builds a
 * filter over ProductTransactionRow from the rules of one credit group. GetExpression loads that
 * group's non-deleted rules through GetEntities and ORs one match clause per rule onto a false
 * seed. It then ANDs on the optional date, certification and customer filters, and on conditions
 * for non-deleted rows and for the certification type. Each read opens and disposes its own
 * context and returns untracked entities, while Save works on a context the caller supplies. The
 * table metadata is fetched once and cached in a field.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class CertificationRuleModel : BaseModel<CertificationRule, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first read of Table and reused afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    using var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

                    // Lazy loading is turned off before the query because the context is disposed
                    // as soon as the getter finishes; First throws if no table row has this
                    // EntityName.
                    context.Configuration.LazyLoadingEnabled = false;
                    _table = context.Tables.Where(x => x.EntityName == "CertificationRule").First();
                }

                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on each access; the as cast yields null if Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        #region - Constructor -

        public CertificationRuleModel() : base() { }

        public CertificationRuleModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public CertificationRuleModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// A null argument is replaced with a new empty CertificationRule, so Entity is never null
        /// here.
        /// </summary>
        public CertificationRuleModel(CertificationRule entity = null) : base(entity ?? new()) { }

        #endregion

        public static Expression<Func<ProductTransactionRow, bool>> GetExpression(string creditGroup, int certificationTypeId, int? certificationId, int? customerId, DateTime? startDate = null, DateTime? endDate = null)
        {
            using var rulerModel = new CertificationRuleModel();
            var rules = rulerModel.GetEntities(x => !x.IsDeleted && x.CreditGroup == creditGroup);

            // The seed is false, so with no rules the OR chain stays false and no row matches;
            // with rules R1 and R2 it becomes false || R1 || R2.
            Expression<Func<ProductTransactionRow, bool>> ruleExpr = x => false;
            foreach (var certificationRule in rules)
            {
                // Each foreach iteration has its own certificationRule variable, so every clause
                // keeps the values of its own rule rather than those of the last one.
                ruleExpr = ruleExpr.Or(x => x.ProductTransaction.TransactionTypeId == certificationRule.TransactionTypeId && x.Product.ProductGroupId == certificationRule.ProductGroupId && x.ProductTransaction.DepositId == certificationRule.DepositId && x.ProductTransaction.HolderDepositId == certificationRule.HolderDepositId);
            }

            // Both date bounds are inclusive, and each is applied only when given.
            if (startDate.HasValue)
                ruleExpr = ruleExpr.And(x => x.ProductTransaction.DocumentDate >= startDate);
            if (endDate.HasValue)
                ruleExpr = ruleExpr.And(x => x.ProductTransaction.DocumentDate <= endDate);

            // The certification filter is added only when certificationId fails the IsNullOrZero
            // check; customerId below is handled the same way.
            if (!certificationId.IsNullOrZero())
                ruleExpr = ruleExpr.And(x => x.CertificationId == certificationId);

            // A row matches the customer through any of four links: its own transaction, its
            // production order row's order, or its delivery's sales order row order or production
            // order row order; each link checks its ids and the intermediate Order before
            // comparing.
            if (!customerId.IsNullOrZero())
                ruleExpr = ruleExpr.And(
                    x =>
                        x.ProductTransactionId != 0 && x.ProductTransactionId != null && x.ProductTransaction.CustomerId == customerId
                        || x.ProductionOrderRowId != null && x.ProductionOrderRowId != 0 && x.ProductionOrderRow.Order != null && x.ProductionOrderRow.Order.CustomerId == customerId
                        || x.DeliveryId != null && x.DeliveryId != 0 && x.Delivery.SalesOrderRowId != null && x.Delivery.SalesOrderRowId != 0 && x.Delivery.SalesOrderRow.Order != null && x.Delivery.SalesOrderRow.Order.CustomerId == customerId
                        || x.DeliveryId != null && x.DeliveryId != 0 && x.Delivery.ProductionOrderRowId != null && x.Delivery.ProductionOrderRowId != 0 && x.Delivery.ProductionOrderRow.Order != null && x.Delivery.ProductionOrderRow.Order.CustomerId == customerId
                );

            ruleExpr = ruleExpr.And(x => !x.IsDeleted);

            // The certification type condition is ANDed last, so it applies to every result,
            // whatever the other filters are.
            return ruleExpr.And(x => x.Certification.TypeId == certificationTypeId);
        }
        public override CertificationRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            var query = dbContext.CertificationRules as IQueryable<CertificationRule>;
            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    query = query.Include(include);
                }
            }
            // Returns null when no rule has the id; AsNoTracking leaves the result detached once
            // the context is disposed.
            return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
        }

        public override IEnumerable<CertificationRule> GetEntities(Expression<Func<CertificationRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            var query = dbContext.CertificationRules as IQueryable<CertificationRule>;
            if (defaultIncludes != null)
            {
                foreach (var include in defaultIncludes)
                {
                    query = query.Include(include);
                }
            }
            // ToList runs the query before the using block disposes the context; returning the
            // deferred query would fail when enumerated later.
            return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
        }
        public override CertificationRule Save(ErpDatabaseContainer dbContext)
        {
            // An entity the context does not track is added as new; a tracked one is simply saved
            // with its changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.CertificationRules.Add(Entity);
            int numEntries = dbContext.SaveChanges();

            // Returns the entity only when exactly one row was written; any other count returns
            // null even though the changes were already committed.
            if (numEntries == 1) return Entity;
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var shouldDisposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeContext = true;
            }

            // First throws if no rule has this id.
            var entityToDelete = dbContext.CertificationRules.Where(x => x.Id == id).First();
            dbContext.CertificationRules.Remove(entityToDelete);

            var numEntries = dbContext.SaveChanges();

            // Only a context created here is disposed; a caller's context stays open for further
            // use.
            if (shouldDisposeContext) dbContext.Dispose();

            if (numEntries == 1) return true;
            return false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and reused on later calls.
            Validator ??= new CertificationRuleValidator();
            return base.Validate();
        }
    }

    /// <summary>
    /// Requires TransactionTypeId, ProductGroupId and DepositId to be non-null, naming each field
    /// with a localized label; HolderDepositId has no rule.
    /// </summary>
    class CertificationRuleValidator : AbstractValidator<BaseModel<CertificationRule, IGenericTable<ITableField>>>
    {
        public CertificationRuleValidator()
        {
            RuleFor(model => model.Entity.TransactionTypeId).NotNull().WithName(Resources.Entities_ProductTransaction_Properties_TransactionType_Label);
            RuleFor(model => model.Entity.ProductGroupId).NotNull().WithName(Resources.Entities_Product_Properties_ProductGroup_Label);
            RuleFor(model => model.Entity.DepositId).NotNull().WithName(Resources.Entities_Default_Properties_Deposit_Label);
        }
    }
}
