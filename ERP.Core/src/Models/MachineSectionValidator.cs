/*
 * Requires a machine section's name to be non-empty, not just whitespace, and at most 40
 * characters, with a localized label in messages.
 */
namespace ERP.Core.Models
{
	using ERP.Domain;
	using ERP.Database;
	using FluentValidation;

	public class MachineSectionValidator : AbstractValidator<BaseModel<MachineSection, IGenericTable<ITableField>>>
	{
		public MachineSectionValidator()
		{
			this.RuleFor(machineSectionModel => machineSectionModel.Entity.Name).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));
		}
	}
}
