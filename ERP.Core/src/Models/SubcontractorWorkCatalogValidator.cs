/*
 * Defines the FluentValidation rules a subcontractor work catalog model must pass. The supplier
 * and measure unit must be set and non-zero, both dates must differ from DateTime.MinValue and
 * MaxValue, and at least one adjustment must not be marked deleted. Field display names and the
 * failure message are looked up in App.Resources by key.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;

namespace ERP.Core.Models
{
	public class SubcontractorWorkCatalogValidator : AbstractValidator<BaseModel<SubcontractorWorkCatalog, IGenericTable<ITableField>>>
	{
		public SubcontractorWorkCatalogValidator()
		{
			// A value of 0 fails here as well as null.
			RuleFor(subcontractorWorkCatalogModel => subcontractorWorkCatalogModel.Entity.SupplierId)
				.NotNull()
				.NotEqual(0)
				.WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentConditionId.Label"));

			RuleFor(subcontractorWorkCatalogModel => subcontractorWorkCatalogModel.Entity.MeasureUnitId)
				.NotNull()
				.NotEqual(0)
				.WithName(App.Resources.GetByKey("EntityTypes.MeasureUnit.Label"));

			// Rejecting DateTime.MinValue also rejects an unset DateTime, since that is its
			// default value.
			RuleFor(SubcontractorWorkCatalogModel => SubcontractorWorkCatalogModel.Entity.EffectiveDate)
				.NotNull()
				.NotEqual(System.DateTime.MinValue)
				.NotEqual(System.DateTime.MaxValue)
				.WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentRelationId.Label"));

			RuleFor(SubcontractorWorkCatalogModel => SubcontractorWorkCatalogModel.Entity.ExpirationDate)
				.NotNull()
				.NotEqual(System.DateTime.MinValue)
				.NotEqual(System.DateTime.MaxValue)
				.WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.AdjustmentRelationValue.Label"));

			// The check reads the adjustments on Entity rather than the cached model list, and it
			// fails unless at least one adjustment has IsDeleted false.
			RuleFor(subcontractorWorkCatalogModel => subcontractorWorkCatalogModel as SubcontractorWorkCatalogModel)
				.Custom((subcontractorWorkCatalogModel, context) =>
				{
					if (!subcontractorWorkCatalogModel.Entity.SubcontractorWorkCatalogAdjustments.Where(x => !x.IsDeleted).Any())
					{
						context.AddFailure(App.Resources.GetByKey("Validation.ValidationRules.InsertSubcontractorWorkCatalogAdjustments.Text"));
					}
				});
		}
	}
}
