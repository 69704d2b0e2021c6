/*
 * Declares the FluentValidation rules that ContractModel.Validate installs when it has no
 * validator yet. Each rule checks one property of the wrapped Contract and names it in messages
 * with a localized label.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using FluentValidation;
    using global::ERP.Domain;

    /// <summary>
    /// Validator class for the <see cref="Contract" /> entity.
    /// </summary>
    public class ContractValidator : AbstractValidator<BaseModel<Contract, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Validator class for the <see cref="Contract" /> entity.
        /// </summary>
        public ContractValidator()
        {
            // A new contract with a counter holds the eight-character '#' placeholder, which
            // passes here and is replaced by the counter's code in Save.
            RuleFor(contractModel => contractModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Number.Label"));

            // Zero means no customer has been chosen, so NotEqual(0) rejects a contract without
            // one.
            RuleFor(contractModel => contractModel.Entity.CustomerId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));

            RuleFor(contractModel => contractModel.Entity.CurrencyId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));

            // NotEmpty rejects zero, which the CurrencyId setter writes when the currency has no
            // exchange rate; ScalePrecision allows at most 15 decimals and 25 digits in all.
            RuleFor(contractModel => contractModel.Entity.ExchangeRateValue)
                .NotEmpty()
                .ScalePrecision(15, 25)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));

            RuleFor(contractModel => contractModel.Entity.ReferenceId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Notes.Properties.Type.Label"));

            // Optional: null passes, and only the length is limited.
            RuleFor(contractModel => contractModel.Entity.CustomerReference)
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerReference.Label"));

            // MinValue is the unset DateTime; new contracts get today's date in the constructor.
            RuleFor(contractModel => contractModel.Entity.Date)
                .NotNull()
                .NotEqual(System.DateTime.MinValue)
                .WithName(Properties.Resources.Entities_Default_Properties_Date_Label);
        }
    }
}
