/*
 * Rules used by DeclarationModel.Validate: a type id other than 0, plus a non-empty code of at
 * most 20 characters and a non-empty description of at most 40, with display names taken from
 * localized resources.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class DeclarationValidator : AbstractValidator<BaseModel<Declaration, IGenericTable<ITableField>>>
	{
		public DeclarationValidator()
		{
			RuleFor(model => model.Entity.TypeId)
				.NotNull()
				.NotEqual(0)
				.WithName(Resources.Entities_Product_Properties_Certification_Label);

			RuleFor(Declaration => Declaration.Entity.Code)
				.NotEmpty()
				.MaximumLength(20)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

			RuleFor(Declaration => Declaration.Entity.Description)
				.NotEmpty()
				.MaximumLength(40)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
		}
	}
}
