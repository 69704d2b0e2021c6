/*
 * Defines the FluentValidation rules for an adjustment model: RelationValue and Value must not be
 * null, and ConditionId and RelationId must be neither null nor 0, so an unselected combo box
 * fails. Each rule's display name is read from the resource file when the validator is built, and
 * the model's Validate method creates it on first use.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SubcontractorWorkCatalogAdjustmentValidator : AbstractValidator<BaseModel<SubcontractorWorkCatalogAdjustment, IGenericTable<ITableField>>>
    {
        public SubcontractorWorkCatalogAdjustmentValidator()
        {
            RuleFor(subcontractorWorkCatalogAdjustmentModel => subcontractorWorkCatalogAdjustmentModel.Entity.RelationValue).NotNull().WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentConditionId.Label"));
            RuleFor(subcontractorWorkCatalogAdjustmentModel => subcontractorWorkCatalogAdjustmentModel.Entity.ConditionId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentConditionId.Label"));
            RuleFor(subcontractorWorkCatalogAdjustmentModel => subcontractorWorkCatalogAdjustmentModel.Entity.RelationId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentRelationId.Label"));
            RuleFor(subcontractorWorkCatalogAdjustmentModel => subcontractorWorkCatalogAdjustmentModel.Entity.Value).NotNull().WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentRelationValue.Label"));
        }
    }
}
