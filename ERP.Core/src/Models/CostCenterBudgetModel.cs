/*
 * Keeps one CostCenterBudget entity in the shared BaseModel workflow and maps each operation onto
 * the CostCenterBudgets set. Reads open a short-lived context on the selected connection string
 * and return untracked results. Save uses the context the caller passes in. Delete uses the
 * caller's context, or opens and disposes its own when given none. Validate attaches a nested
 * FluentValidation validator on first use; it checks the cost center, year, month and budget and
 * names each failure with a localized label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using TomsToolbox.Essentials;

namespace ERP.Core.Models
{
    public class CostCenterBudgetModel : BaseModel<CostCenterBudget, IGenericTable<ITableField>>
    {
        #region Constructors
        public CostCenterBudgetModel() : base()
        {
        }

        public CostCenterBudgetModel(int CostCenterBudgetId, ErpDatabaseContainer dbContext) : base(CostCenterBudgetId, dbContext)
        {
        }

        /// <summary>
        /// A null argument is replaced by a new CostCenterBudget, so a model built through this
        /// constructor always holds an entity.
        /// </summary>
        public CostCenterBudgetModel(CostCenterBudget entity = null) : base(entity ?? new CostCenterBudget())
        {
        }
        #endregion
        public override CostCenterBudget Save(ErpDatabaseContainer dbContext)
        {
            // An entity this context does not track, such as a new one from the constructor above,
            // is passed to Add, which marks it Added so SaveChanges inserts it; an entity already
            // tracked here keeps the state EF recorded for it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.CostCenterBudgets.Add(Entity);
            }
            int result = dbContext.SaveChanges();
            // SaveChanges returns the number of rows written; any other count, such as zero when
            // nothing changed or two when a related entity was written too, makes the method
            // return null instead of the entity.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Forwards the held entity's Id, so the row removed is found by key in the given
            // context rather than taken from the Entity instance itself.
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // ownDbContext records whether this method created the context, so only a context
            // opened here is disposed; a context passed in stays open for its caller.
            bool ownDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                ownDbContext = true;
            }
            // First throws InvalidOperationException when no budget has this id, so a missing row
            // surfaces as an exception rather than as false.
            var local = dbContext.CostCenterBudgets.Where(x => x.Id == id).First();
            dbContext.CostCenterBudgets.Remove(local);
            int result = dbContext.SaveChanges();
            if (ownDbContext)
            {
                dbContext.Dispose();
            }
            // True only when SaveChanges reports exactly one affected row.
            if (result == 1)
            {
                return true;
            }
            return false;
        }
        public override CostCenterBudget Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override CostCenterBudget Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CostCenterBudget Duplicate(CostCenterBudget entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override CostCenterBudget GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each read opens its own context and disposes it before returning, so nothing it
            // returns stays attached to a context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.CostCenterBudgets.AsQueryable();
                // Each string in defaultIncludes names a navigation path to load eagerly with the
                // budget; a null list loads none, and the includes accumulate on dbSet in list
                // order.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // AsNoTracking returns a copy the context does not track; FirstOrDefault yields
                // null when no row has this id.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<CostCenterBudget> GetEntities(Expression<Func<CostCenterBudget, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.CostCenterBudgets.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes the context. A predicate that matches nothing
                // gives an empty sequence.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is created only when none is set, so one assigned earlier is kept and
            // later calls reuse the same instance; the result itself comes from base.Validate.
            if (Validator == null)
            {
                Validator = new CostCenterBudgetValidator();
            }
            return base.Validate();
        }
        /// <summary>
        /// Rules target the base model type and read fields through Entity; each WithName swaps the
        /// property name in error messages for a label looked up in App.Resources.
        /// </summary>
        public class CostCenterBudgetValidator : AbstractValidator<BaseModel<CostCenterBudget, IGenericTable<ITableField>>>
        {
            public CostCenterBudgetValidator()
            {
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.CostCenterId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.CostCenter.CostCenter.Label"));
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Year).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductValues.Properties.Year.Label"));
                // Month is checked only against 0, the int default; any other value, for example
                // 13 or -1, passes.
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Month).NotEqual(default(int)).WithName(App.Resources.GetByKey("MonthlyValues.MonthlyValue.Month.Label"));
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Budget).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Budget.Label"));
            }
        }
    }
}
