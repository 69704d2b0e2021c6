/*
 * Sets the FluentValidation rules for a transaction type pallet rule model, with each field's
 * display name read from a localized resource key. Sequence must be present; the subject type ids
 * may be null but not 0; the product type and quantity type ids must be neither null nor 0.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using FluentValidation;

    public class TransactionTypePalletRuleValidator : AbstractValidator<BaseModel<TransactionTypePalletRule, IGenericTable<ITableField>>>
    {
        public TransactionTypePalletRuleValidator()
        {
            RuleFor(transactionTypeModel => transactionTypeModel.Entity.Sequence)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label"));
            // Only NotEqual(0) is applied, so a null source subject type id passes; this fits the
            // model, which shows an empty label for a null id.
            RuleFor(transactionTypeModel => transactionTypeModel.Entity.FromSubjectTypeId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                
            // Same rule as for the source subject type: 0 fails and null passes.
            RuleFor(transactionTypeModel => transactionTypeModel.Entity.ToSubjectTypeId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // Both checks are needed here: NotNull rejects a null id, and NotEqual(0) rejects an
            // id of 0, which the model treats as no product type.
            RuleFor(transactionTypeModel => transactionTypeModel.Entity.ProductTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.ProductType.Label"));

            // As for the product type, QuantityTypeId must be neither null nor 0.
            RuleFor(transactionTypeModel => transactionTypeModel.Entity.QuantityTypeId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.PurchaseCatalog.Properties.Quantity.Label"));
        }
    }
}
