/*
 * Defines the FluentValidation rules that ProductLineModel.Validate applies: code, external code
 * and description must be non-empty and within their length limits. Field names in error messages
 * come from resource keys.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class ProductLineValidator : AbstractValidator<BaseModel<ProductLine, IGenericTable<ITableField>>>
	{
		public ProductLineValidator()
		{
			RuleFor(productLineModel => productLineModel.Entity.Code)
				.NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"))
				.MaximumLength(DefaultMetadataConstant.Default.Code.ShortLength);

			RuleFor(productLineModel => productLineModel.Entity.ExternalCode)
				.NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"))
				.MaximumLength(DefaultMetadataConstant.Default.Code.ShortLength);

			// Description is capped by the description length constant, not the code one used
			// above.
			RuleFor(productLineModel => productLineModel.Entity.Description)
				.NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
				.MaximumLength(DefaultMetadataConstant.Default.Description.ShortLength);
		}
	}
}
