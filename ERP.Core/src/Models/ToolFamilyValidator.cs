/*
 * Sets the FluentValidation rules for tool family models. Code must be present and at most 20
 * characters long, and Description must be present and at most 50. Each rule is reported under a
 * localized label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class ToolFamilyValidator : AbstractValidator<BaseModel<ToolFamily, IGenericTable<ITableField>>>
    {
        public ToolFamilyValidator() 
        {
            this.RuleFor(toolModel => toolModel.Entity.Code).NotEmpty().NotNull().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            this.RuleFor(toolModel => toolModel.Entity.Description).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
