/*
 * Requires a model's ProductId to be set. NotEmpty rejects the default value 0, and the failure
 * message names the field with the localized Bom label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class MultiBomAssemblyRowValidator : AbstractValidator<BaseModel<MultiBomAssemblyRow, IGenericTable<ITableField>>>
	{
		public MultiBomAssemblyRowValidator()
		{
			RuleFor(activityModel => activityModel.Entity.ProductId).NotEmpty().NotNull()
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Bom.Label"));
		}
	}
}
