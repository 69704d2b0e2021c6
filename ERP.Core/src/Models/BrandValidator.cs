/*
 * Defines the FluentValidation rules checked for a Brand model: the entity's Code and Description
 * must be non-empty and at most 20 and 50 characters, and error messages name them by localized
 * labels.
 */
namespace ERP.Core.Models
{
    using FluentValidation;

    using ERP.Database;
    using ERP.Domain;

    public class BrandValidator : AbstractValidator<BaseModel<ERP.Database.Brand, IGenericTable<ITableField>>>
    {
        public BrandValidator()
        {
            this.RuleFor(brandModel => brandModel.Entity.Code)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
                .MaximumLength(20);

            this.RuleFor(brandModel => brandModel.Entity.Description)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
                .MaximumLength(50);
        }
    }
}
