/*
 * Holds the rules that a return reason model's entity must pass. ReturnReasonModel.Validate
 * creates this validator when none is set.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Describes the ReturnReason validator
    /// </summary>
    public class ReturnReasonValidator : AbstractValidator<BaseModel<ReturnReason, IGenericTable<ITableField>>>
    {
        public ReturnReasonValidator()
        {
            RuleFor(model => model.Entity.Code).NotEmpty().MaximumLength(20).WithName((App.Resources.GetByKey("Entities.Default.Properties.Code.Label")));
            // Description must be non-empty and may be up to 40 characters, twice Code's
            // 20-character limit.
            RuleFor(model => model.Entity.Description).NotEmpty().MaximumLength(40).WithName((App.Resources.GetByKey("Entities.Default.Properties.Description.Label")));

        }
    }
}
