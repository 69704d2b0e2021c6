/*
 * Defines the validation rules for a SystemStatus model: the code and description must both be
 * non-empty, with the code limited to 5 characters and the description to 40, and each error uses
 * a localized field label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    internal class SystemStatusValidator : AbstractValidator<BaseModel<SystemStatus, IGenericTable<ITableField>>>
    {
        public SystemStatusValidator()
        {
            RuleFor(model => model.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(model => model.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
