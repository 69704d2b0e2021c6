/*
 * Declares the FluentValidation rules that CounterModel.Validate applies when no other validator
 * is set: description, next available number and code are required, and description, code, prefix,
 * suffix, padding character and dynamic prefix have length caps. Each rule's display name is a
 * localized label looked up by resource key.
 */
namespace ERP.Core.Models
{
    using FluentValidation;
    using ERP.Domain;
    using global::ERP.Database;
    using global::ERP.Core.Properties;

    /// <summary>
    /// The counter validator.
    /// </summary>
    public class CounterValidator : AbstractValidator<BaseModel<Counter,IGenericTable<ITableField>>>
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CounterValidator"/> class.
        /// </summary>
        public CounterValidator()
        {
            // The description must be non-empty and at most 40 characters.
            this.RuleFor(counterModel => counterModel.Entity.Description)
                .NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label", null, null)).MaximumLength(40);
            this.RuleFor(counterModel => counterModel.Entity.NextAvailableNumber)
                .NotNull().WithName(App.Resources.GetByKey("Entities.Counter.Properties.NextAvailableNumber.Label", null, null));
            this.RuleFor(counterModel => counterModel.Entity.Code)
                .NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label", null, null)).MaximumLength(5);
            // Prefix and suffix have no emptiness rule, so a counter may have neither; each is
            // capped at 10 characters.
            this.RuleFor(counterModel => counterModel.Entity.Prefix).MaximumLength(10)
                .WithName(App.Resources.GetByKey("Entities.Counter.Properties.Prefix.Label", null, null));
            this.RuleFor(counterModel => counterModel.Entity.Suffix).MaximumLength(10)
                .WithName(App.Resources.GetByKey("Entities.Counter.Properties.Suffix.Label", null, null));
            // One character at most, since code generation pads with only the first character of
            // this value.
            this.RuleFor(counterModel => counterModel.Entity.PaddingChar).MaximumLength(1)
                .WithName(App.Resources.GetByKey("Entities.Counter.Properties.PaddingChar.Label", null, null));
            // The limit applies to the stored pattern, before placeholders such as yyyy are
            // replaced.
            this.RuleFor(counterModel => counterModel.Entity.DynamicPrefix).MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Counter.Properties.DynamicPrefix.Label", null, null));
        }

        #endregion
    }
}
