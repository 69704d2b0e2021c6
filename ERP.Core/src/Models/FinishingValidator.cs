/*
 * Validates a finishing model's entity. Code and description must not be blank, are limited to 5
 * and 40 characters, and error messages name each field by its localized label.
 */
using FluentValidation;
using ERP.Domain;
using ERP.Database;

namespace ERP.Core.Models
{
    public class FinishingValidator:AbstractValidator<BaseModel<Finishing,IGenericTable<ITableField>>>
    {
        public FinishingValidator()
        {
            // A six-character code such as ABCDEF fails the length rule, and a code of only
            // whitespace fails NotEmpty.
            RuleFor(finishingModel => finishingModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label", null, null));
            RuleFor(customerModel => customerModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label", null, null));   
        }
    }
}
