/*
 * Rejects a model whose entity Description is empty or longer than 50 characters, naming the field
 * in messages with the localized description label.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class BomAlternativeCycleValidator : AbstractValidator<BaseModel<BomAlternativeCycle, IGenericTable<ITableField>>>
    {
        public BomAlternativeCycleValidator()
        {
            RuleFor(model => model.Entity.Description)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(Resources.Entities_Default_Properties_Description_Label);
        }
    }
}
