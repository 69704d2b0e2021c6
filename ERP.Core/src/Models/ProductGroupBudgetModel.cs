/*
 * Wraps a ProductGroupBudget entity so it can be saved, deleted, loaded and validated against the
 * ERP database through Entity Framework. Save and the entity-based Delete work on a context the
 * caller supplies, while Delete by id can open and dispose its own. GetEntity and GetEntities each
 * open a short-lived context from the selected connection string and return detached results. Save
 * does not call Validate, so validation is a separate step that uses the nested FluentValidation
 * rules.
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

    public class ProductGroupBudgetModel : BaseModel<ProductGroupBudget, IGenericTable<ITableField>>
    {
        public ProductGroupBudgetModel() : base()
        {
        }

        public ProductGroupBudgetModel(int productGroupBudgetId, ErpDatabaseContainer dbContext) : base(productGroupBudgetId, dbContext)
        {
        }

        /// <summary>
        /// A null argument is replaced by a blank ProductGroupBudget before the base constructor
        /// runs. A call with no arguments binds to the parameterless constructor above instead,
        /// because C# prefers the overload that needs no optional parameters.
        /// </summary>
        public ProductGroupBudgetModel(ProductGroupBudget entity = null) : base(entity ?? new ProductGroupBudget())
        {
        }

        #region *********************************************************************** Server ***********************************************************************

        public override ProductGroupBudget Save(ErpDatabaseContainer dbContext)
        {
            // The entity is added only when EF already reports it as Added or it flags itself new.
            // An existing entity must already be attached to this context for its edits to be
            // written, because an entity from GetEntity comes back untracked.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                dbContext.ProductGroupBudgets.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // SaveChanges counts every entry it writes, so success means exactly one. If the
            // context held two other pending changes as well, the result is 3 and null is returned
            // even though all three were saved.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // The caller's context is passed through, so the overload below neither creates nor
            // disposes it.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes this instance from the dabase
        /// </summary>
        /// <returns>True if the delete operation was successfull; otherwise false</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // This flag records that the context was created here, so only that context is
            // disposed and a caller's context stays open.
            bool fromDB = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                fromDB = true;
            }

            // First throws when no row has this id, so a missing id surfaces as an exception
            // rather than a false result.
            ProductGroupBudget ProductGroupBudget = dbContext.ProductGroupBudgets.Where(x => x.Id == id).First();
            // This is a hard delete, and the row is removed from the table.
            dbContext.ProductGroupBudgets.Remove(ProductGroupBudget);
            var result = dbContext.SaveChanges();
            if (fromDB)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get ProductGroupBudget by its id
        /// </summary>
        /// <param name="id">ProductGroupBudget id</param>
        /// <returns>ProductGroupBudget</returns>
        public override ProductGroupBudget GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ProductGroupBudgets as IQueryable<ProductGroupBudget>;

                // Each string is applied as an eager-load path, and a null list loads the entity
                // without navigations.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking returns an entity detached from a context that is disposed on
                // return. FirstOrDefault yields null when no row matches.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the list of existing ProductGroupBudgets based on the specified filter
        /// </summary>
        /// <param name="predicate">The filter used to build the filter</param>
        /// <returns>List of ProductGroupBudget</returns>
        public override IEnumerable<ProductGroupBudget> GetEntities(Expression<Func<ProductGroupBudget, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ProductGroupBudgets as IQueryable<ProductGroupBudget>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the using block disposes the context. No match
                // gives an empty sequence, not null.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion Server

        public override bool Validate()
        {
            // The validator is created on the first call and then reused by later calls.
            if (Validator == null)
            {
                Validator = new ProductGroupBudgetValidator();
            }

            return base.Validate();
        }

        #region ****************************************************************** Validator *******************************************************************

        /// <summary>
        /// The validator is typed on the base model so it can be stored in the inherited Validator
        /// property, and each rule reads its value through Entity.
        /// </summary>
        public class ProductGroupBudgetValidator : AbstractValidator<BaseModel<ProductGroupBudget, IGenericTable<ITableField>>>
        {
            public ProductGroupBudgetValidator()
            {
                // Both a missing value and 0 fail for the product group. Year below is treated the
                // same way, and the display names come from resource keys.
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.ProductGroupId).NotNull().NotEqual(0)
                    .WithName(App.Resources.GetByKey("ComboBoxes.PalletsInvetoryAddFilterParameters.ProductGroup.Box")); ;
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Year).NotNull().NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.ProductValues.Properties.Year.Label")); ;
                // Month has only the non-zero rule and no NotNull rule, unlike Year.
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Month).NotEqual(0).WithName(App.Resources.GetByKey("MonthlyValues.MonthlyValue.Month.Label")); ;
                // Budget only has to be present, so a zero budget passes.
                RuleFor(ProductGroupBudgetModel => ProductGroupBudgetModel.Entity.Budget).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Budget.Label"));
            }
        }

        #endregion Validator
    }
}
