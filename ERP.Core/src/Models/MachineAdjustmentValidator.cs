/*
 * FluentValidation rules for a machine adjustment model, checked against the wrapped Entity. The
 * condition and relation ids must be set and non-zero, the adjustment value non-null and not the
 * empty string, and the relation value non-empty. Each rule uses a localized resource label as the
 * property name in its messages.
 */
using ERP.Database;
using FluentValidation;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class MachineAdjustmentValidator : AbstractValidator<BaseModel<MachineAdjustment, IGenericTable<ITableField>>>
    {
        public MachineAdjustmentValidator()
        {
            // Both NotNull and NotEqual(0) apply, so an id passes only when it holds a value other
            // than zero.
            RuleFor(machineAdjustmentModel => machineAdjustmentModel.Entity.AdjustmentConditionId)
                    .NotNull()
                    .NotEqual(0)
                        .WithName(Properties.Resources.Entities_MachineAdjustment_Properties_AdjustmentConditionId_Label);

            RuleFor(machineAdjustmentModel => machineAdjustmentModel.Entity.AdjustmentRelationId)
                    .NotNull()
                    .NotEqual(0)
                        .WithName(Properties.Resources.Entities_MachineAdjustment_Properties_AdjustmentRelationId_Label);

            // Only the exact empty string is refused here besides null, so a value of spaces
            // passes.
            RuleFor(machineAdjustmentModel => machineAdjustmentModel.Entity.AdjustmentValue)
                    .NotNull()
                    .NotEqual(string.Empty)
                        .WithName(Properties.Resources.Entities_MachineAdjustment_Properties_AdjustmentValue_Label);

            // NotEmpty fails on null, on an empty or whitespace string and on the type's default
            // value.
            RuleFor(machineAdjustmentModel => machineAdjustmentModel.Entity.AdjustmentRelationValue)
                    .NotEmpty()
                        .WithName(Properties.Resources.Entities_MachineAdjustment_Properties_AdjustmentRelationValue_Label);
        }
    }
}
