/*
 * Defines FluentValidation rules that check a VAT entity wrapped in a BaseModel before it is
 * accepted.
 */
namespace ERP.Core.Models
{
    using ERP.Database;
    using ERP.Domain;
    using FluentValidation;

    public class VatValidator : AbstractValidator<BaseModel<Vat, IGenericTable<ITableField>>>
    {
        public VatValidator()
        {
            // Each rule checks a property of the wrapped Entity. WithName shows the label from
            // App.Resources in failure messages instead of the property name.
            RuleFor(Vat => Vat.Entity.Code)
              .NotEmpty()
              .MaximumLength(20)
              .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(Vat => Vat.Entity.ExternalCode)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            RuleFor(Vat => Vat.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // ScalePrecision(4, 7) allows at most four decimal places within seven digits in
            // total, so 22.1234 passes and 22.12345 fails.
            RuleFor(Vat => Vat.Entity.Percentage)
               .NotNull()
               .ScalePrecision(4, 7)
               .WithName(App.Resources.GetByKey("Entities.Default.Properties.VatPercentage.Label"));
        }
    }
}
