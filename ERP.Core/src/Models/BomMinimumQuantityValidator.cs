/*
 * Declares FluentValidation rules for a minimum-quantity model. The condition and relation ids
 * must be set and non-zero, and the relation value must not be empty. A custom rule fails unless
 * either Value or ValueM2 is non-null and non-zero, so filling in only one of them is enough.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;

namespace ERP.Core.Models
{
    public class BomMinimumQuantityValidator : AbstractValidator<BaseModel<BomMinimumQuantity, IGenericTable<ITableField>>>
    {
        public BomMinimumQuantityValidator()
        {
            RuleFor(bomMinimumQuantityModel => bomMinimumQuantityModel.Entity.MinimumQuantityConditionId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentConditionId.Label"));
            RuleFor(bomMinimumQuantityModel => bomMinimumQuantityModel.Entity.MinimumQuantityRelationId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentRelationId.Label"));
            RuleFor(bomMinimumQuantityModel => bomMinimumQuantityModel.Entity.RelationValue).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentRelationValue.Label"));
            RuleFor(bomMinimumQuantityModel => bomMinimumQuantityModel as BomMinimumQuantityModel).Custom((bomMinimumQuantityModel, context) =>
            {
                // The failure message is passed as the resource key string itself, not looked up.
                if (bomMinimumQuantityModel.Entity.Value.IsNullOrZero() && bomMinimumQuantityModel.Entity.ValueM2.IsNullOrZero()) { context.AddFailure("Validation.ValidationRules.InsertValueOrValueM2.Text"); }
            });
        }
    }
}
