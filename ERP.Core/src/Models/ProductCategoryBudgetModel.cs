/*
 * Wraps one ProductCategoryBudget entity and routes each BaseModel operation to the
 * ProductCategoryBudgets set. GetEntity and GetEntities each open a context on the selected
 * connection string, apply optional eager-load paths, and hand back untracked results once that
 * context is disposed. Save writes through the caller's context and inserts the entity when that
 * context does not yet track it. Delete removes a row by id, creating and disposing a context of
 * its own when the caller gives none. Validate lazily installs a FluentValidation validator
 * requiring a product category, year, month and budget.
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
    public class ProductCategoryBudgetModel : BaseModel<ProductCategoryBudget, IGenericTable<ITableField>>
    {
        #region Constructors
        public ProductCategoryBudgetModel() : base()
        {
        }

        public ProductCategoryBudgetModel(int productCategoryBudgetId, ErpDatabaseContainer dbContext) : base(productCategoryBudgetId, dbContext)
        {
        }

        /// <summary>
        /// With no argument or a null one, the model starts from a fresh ProductCategoryBudget, so
        /// Entity is never null after this constructor.
        /// </summary>
        public ProductCategoryBudgetModel(ProductCategoryBudget entity = null) : base(entity ?? new ProductCategoryBudget())
        {
        }
        #endregion
        public override ProductCategoryBudget Save(ErpDatabaseContainer dbContext)
        {
            // Only an entity detached from this context is added; Add marks it Added, so the
            // following SaveChanges issues an insert. A tracked entity is saved as its current
            // state dictates.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.ProductCategoryBudgets.Add(Entity);

            }
            int result = dbContext.SaveChanges();
            // Success means exactly one row written; zero rows, or more than one when other
            // pending changes in the same context are saved with it, returns null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Delegates to the id overload with the held entity's key, so deletion always goes
            // through a fresh lookup in dbContext.
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Set only when the context below is created here; it decides whether this method
            // disposes the context after saving.
            bool ownDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                ownDbContext = true;
            }
            // First throws InvalidOperationException if no row has this id; the lookup loads the
            // row into the context so Remove can mark it Deleted.
            var local = dbContext.ProductCategoryBudgets.Where(x => x.Id == id).First();
            dbContext.ProductCategoryBudgets.Remove(local);
            int result = dbContext.SaveChanges();
            if (ownDbContext)
            {
                dbContext.Dispose();
            }
            // Returns true only for exactly one deleted row; any other count gives false.
            if (result == 1)
            {
                return true;
            }
            return false;
        }
        public override ProductCategoryBudget Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override ProductCategoryBudget Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ProductCategoryBudget Duplicate(ProductCategoryBudget entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override ProductCategoryBudget GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // A new context per call, disposed by the using block before the result leaves the
            // method.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.ProductCategoryBudgets.AsQueryable();
                if (defaultIncludes != null)
                {
                    // Include is applied once per path string, in the order given; passing null
                    // skips eager loading entirely.
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // No-tracking read: the returned entity is not attached to any context, and the
                // result is null when the id is not found.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductCategoryBudget> GetEntities(Expression<Func<ProductCategoryBudget, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.ProductCategoryBudgets.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                // ToList materializes the results before the context is disposed; without it the
                // caller would enumerate a query over a disposed context. No matches give an empty
                // sequence.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // Creates the validator on the first call only, leaving any validator already assigned
            // in place; base.Validate then produces the result.
            if (Validator == null)
            {
                Validator = new ProductCategoryBudgetValidator();
            }
            return base.Validate();
        }
        /// <summary>
        /// Declared over the base model type, so rules reach the budget through Entity; error
        /// messages use labels from App.Resources via WithName.
        /// </summary>
        public class ProductCategoryBudgetValidator : AbstractValidator<BaseModel<ProductCategoryBudget, IGenericTable<ITableField>>>
        {
            public ProductCategoryBudgetValidator()
            {
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.ProductCategoryId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"));
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Year).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductValues.Properties.Year.Label"));
                // Only the int default 0 is rejected for Month; values outside 1 to 12, for
                // example 13, still pass.
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Month).NotEqual(default(int)).WithName(App.Resources.GetByKey("MonthlyValues.MonthlyValue.Month.Label"));
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Budget).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Budget.Label"));
            }
        }
    }
}
