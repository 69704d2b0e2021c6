/*
 * Rejects a rule whose ProductId or PalletServiceId is null, 0 or -1; other values, including
 * other negatives, pass. Each failure message names the field with a localized label read from
 * App.Resources.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
	internal class PalletMovementCustomRuleValidator : AbstractValidator<BaseModel<PalletMovementCustomRule, IGenericTable<ITableField>>>
	{

		/// <summary>
		/// Validates the PalletMovementCustomRuleModel fields.
		/// </summary>
		public PalletMovementCustomRuleValidator()
		{
			RuleFor(PalletMovementCustomRuleModel => PalletMovementCustomRuleModel.Entity.ProductId)
				.NotNull().NotEqual(0).NotEqual(-1)
				.WithName(App.Resources.GetByKey("Entities.Pallet.Properties.Product.Label"));

			RuleFor(PalletMovementCustomRuleModel => PalletMovementCustomRuleModel.Entity.PalletServiceId)
				.NotNull().NotEqual(0).NotEqual(-1)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.PalletService.Label"));
		}

	}
}
