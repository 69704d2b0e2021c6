/*
 * Wraps a PurchaseValidationRule entity for saving, deleting, loading and validation through
 * Entity Framework, following the same pattern as the other models. Deleting is soft: the rule and
 * every descendant reached through FatherPurchaseValidationRuleId are flagged IsDeleted on one
 * context and committed by a single SaveChanges. Reads open their own short-lived contexts and
 * return untracked entities. ParsedPriceDecimalsNumber asks CurrencyModel for the decimal count of
 * the default currency for the rule's product group. The nested validator registers no rules.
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
    public class PurchaseValidationRuleModel : BaseModel<PurchaseValidationRule, IGenericTable<ITableField>>
    {
        #region ****************************************************************** Properties ******************************************************************

        /// <summary>
        /// This is recomputed on each access, looking up the default currency every time. A null
        /// ProductGroupId is passed as 0 through GetValueOrDefault.
        /// </summary>
        public int ParsedPriceDecimalsNumber => CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id,
                    null, Entity.ProductGroupId.GetValueOrDefault(), null);

        #endregion Properties

        public PurchaseValidationRuleModel() : base()
        {
        }

        public PurchaseValidationRuleModel(int PurchaseValidationRuleId, ErpDatabaseContainer dbContext) : base(PurchaseValidationRuleId, dbContext)
        {
        }

        public PurchaseValidationRuleModel(PurchaseValidationRule entity = null) : base(entity ?? new PurchaseValidationRule())
        {
        }

        #region *********************************************************************** Server ***********************************************************************

        public override PurchaseValidationRule Save(ErpDatabaseContainer dbContext)
        {
            // The entity is added only when EF reports it as Added or it flags itself new. An
            // existing rule must already be tracked by this context for its edits to be saved.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                dbContext.PurchaseValidationRules.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Any count other than one, including extra pending changes in a shared context, makes
            // Save return null.
            return result == 1 ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes this instance from the dabase
        /// </summary>
        /// <returns>True if the delete operation was successfull; otherwise false</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The flag marks a context created here, so only that context is disposed afterwards.
            bool fromDB = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                fromDB = true;
            }

            // First throws for an unknown id. A rule that is already flagged is still loaded and
            // flagged again.
            PurchaseValidationRule purchaseValidationRule = dbContext.PurchaseValidationRules.Where(x => x.Id == id).First();
            // The row stays in the table, and only its flag changes.
            purchaseValidationRule.IsDeleted = true;
            // Descendants are flagged on the same tracked context before SaveChanges, so the rule
            // and its subtree are committed together. For example, deleting rule 5 with children 7
            // and 8, where 8 has child 9, flags 5, 7, 8 and 9, and SaveChanges returns 4.
            _removeChildrens(dbContext, id);
            var result = dbContext.SaveChanges();
            if (fromDB)
            {
                dbContext.Dispose();
            }

            // Children flagged with the rule raise the count, which still counts as success.
            if (result > 0)
            {
                return true;
            }

            return false;
        }

        private void _removeChildrens(ErpDatabaseContainer dbContext, int fatherId)
        {
            // Only children not yet marked deleted in the database are loaded. Recursion stops at
            // a rule with no such children, so the father links are expected to form a tree.
            List<PurchaseValidationRule> childrenList = dbContext.PurchaseValidationRules.Where(x => x.FatherPurchaseValidationRuleId != null && !x.IsDeleted &&
            x.FatherPurchaseValidationRuleId == fatherId).ToList();

            foreach (PurchaseValidationRule child in childrenList)
            {
                child.IsDeleted = true;
                // Depth-first recursion means each level costs one query, so a chain of n
                // descendants issues n queries.
                _removeChildrens(dbContext, child.Id);
            }
        }

        /// <summary>
        /// Get purchaseValidationRule by its id
        /// </summary>
        /// <param name="id">PurchaseValidationRule id</param>
        /// <returns>PurchaseValidationRule</returns>
        public override PurchaseValidationRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.PurchaseValidationRules as IQueryable<PurchaseValidationRule>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // The rule comes back untracked and detached from a disposed context. The result
                // is null when the id is absent.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the list of existing purchase validation rules based on the specified filter
        /// </summary>
        /// <param name="predicate">The filter used to build the filter</param>
        /// <returns>List of purchase validation rule</returns>
        public override IEnumerable<PurchaseValidationRule> GetEntities(Expression<Func<PurchaseValidationRule, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.PurchaseValidationRules as IQueryable<PurchaseValidationRule>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList materialises the rows while the context is still open, and an empty list
                // means no match.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion Server

        public override bool Validate()
        {
            if (Validator == null)
            {
                // The validator is created once on the first call and then reused.
                Validator = new PurchaseValidationRuleValidator();
            }

            return base.Validate();
        }

        #region ****************************************************************** Validator *******************************************************************

        public class PurchaseValidationRuleValidator : AbstractValidator<BaseModel<PurchaseValidationRule, IGenericTable<ITableField>>>
        {
            /// <summary>
            /// No rules are registered, so this validator adds no failures of its own.
            /// </summary>
            public PurchaseValidationRuleValidator()
            {

            }
        }

        #endregion Validator

    }
}
