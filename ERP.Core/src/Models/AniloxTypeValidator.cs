/*
 * FluentValidation rules for an anilox type, run by AniloxTypeModel.Validate when no other
 * validator is set. Each rule reads a field of the wrapped entity and names it with a localized
 * resource label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Provides validation for an AniloxType entity.
    /// </summary>
    public class AniloxTypeValidator : AbstractValidator<BaseModel<AniloxType, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public AniloxTypeValidator()
        {
            // NotEmpty already rejects null, empty and whitespace-only text; length is capped at
            // 50 characters.
            this.RuleFor(aniloxTypeModel => aniloxTypeModel.Entity.Code).NotEmpty().NotNull().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            this.RuleFor(aniloxTypeModel => aniloxTypeModel.Entity.Description).NotEmpty().NotNull().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // The rule checks the stored millimeter value, not the micron value shown in the UI;
            // NotEmpty rejects zero, the number's default.
            this.RuleFor(aniloxTypeModel => aniloxTypeModel.Entity.RealValue).NotEmpty().NotNull().WithName(App.Resources.GetByKey("Entities.AniloxTypes.Properties.RealValue.Label"));
            this.RuleFor(aniloxTypeModel => aniloxTypeModel.Entity.NominalValue).NotEmpty().NotNull().WithName(App.Resources.GetByKey("Entities.AniloxTypes.Properties.NominalValue.Label"));
        }
    }
}
