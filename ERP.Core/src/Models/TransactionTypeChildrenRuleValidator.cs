/*
 * Checks a model that wraps a transaction-type children-rule entity before it is accepted,
 * requiring each of nine referenced ids on the entity to be present and non-zero. Each rule names
 * its property with a localized label, so failure messages show that label instead of the member
 * path. FluentValidation runs the rules when the validator's Validate method is called and gathers
 * every failure.
 */
#region Using Directives


using ERP.Database;
using ERP.Domain;

using FluentValidation;

#endregion

namespace ERP.Core.Models
{
    public class TransactionTypeChildrenRuleValidator : AbstractValidator<BaseModel<TransactionTypeChildrenRule, IGenericTable<ITableField>>>
    {
        #region Constructors + Destructors

        /// <summary>
        /// All rules are registered here, once for each validator instance, and are reused on every
        /// validation call.
        /// </summary>
        public TransactionTypeChildrenRuleValidator()
        {

#pragma warning disable CS0612 // Type or member is obsolete
            // Zero counts as missing as well as null, so an id left unset or defaulted to 0 fails.
            // The label comes from App.Resources when the validator is built, not when a message
            // is produced.
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.DocumentNumberRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.DocumentNumberRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.DocumentDateRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.DocumentDateRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.HolderRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.HolderRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.DestinationRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.DestinationRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.DepositRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.DepositRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.SalesOrderRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.SalesOrderRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.PurchaseOrderRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.PurchaseOrderRule.Label"));
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.ProductionOrderRuleId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.ProductionOrderRule.Label"));
            // This id uses the TransactionType label key rather than a key ending in Rule, so its
            // messages name the generated transaction type.
            RuleFor(transactionTypeChildrenRuleModel => transactionTypeChildrenRuleModel.Entity.GeneratedTransactionTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.TransactionTypeChildrenRule.Properties.TransactionType.Label"));
        }

        #endregion
    }
}
