/*
 * Validates the entity inside an Iter model: code and description must be filled and short enough,
 * a type must be set, and each error message names the field by its localized label.
 */
using ERP.Database;
using FluentValidation;

namespace ERP.Core.Models
{
    public class IterValidator : FluentValidation.AbstractValidator<ERP.Domain.BaseModel<Iter, IGenericTable<ITableField>>>
    {
        public IterValidator()
        {
            // NotEmpty rejects null, empty or whitespace, so a six-character code such as ABCDEF
            // fails only the length rule.
            this.RuleFor(iterModel => iterModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            this.RuleFor(iterModel => iterModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // NotEmpty fails when TypeId is null or holds its type's default value.
            this.RuleFor(iterModel => iterModel.Entity.TypeId)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Iter.Properties.IterType.Label"));
        }
    }
}
