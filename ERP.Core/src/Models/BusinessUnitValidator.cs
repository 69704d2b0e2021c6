/*
 * Checks that a business unit model's entity has a non-empty Code and Description, and labels each
 * failure with a field name looked up in the application resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class BusinessUnitValidator : AbstractValidator<BaseModel<BusinessUnit, IGenericTable<ITableField>>>
    {
        public BusinessUnitValidator()
        {

            RuleFor(model => model.Entity.Code)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(model => model.Entity.Description)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }

    }
}
