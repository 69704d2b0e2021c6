/*
 * Validation rules for a product category discount: category and supplier ids must not be 0, and
 * both discounts must be present. ScalePrecision(4, 7) allows at most 7 digits, 4 of them after
 * the point, so 123.4567 passes but 1234.5 fails.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class ProductCategoryDiscountValidator : AbstractValidator<BaseModel<ProductCategoryDiscount, IGenericTable<ITableField>>>
	{
		public ProductCategoryDiscountValidator()
		{
			RuleFor(model => model.Entity.ProductCategoryId)
				.NotEqual(0)
				.NotNull()
				.WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"));

			RuleFor(model => model.Entity.SupplierId)
				.NotEqual(0)
				.NotNull()
				.WithName(App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.Supplier"));

			RuleFor(model => model.Entity.Discount1)
				.NotNull()
				.ScalePrecision(4, 7)
				.WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));

			RuleFor(model => model.Entity.Discount2)
				.NotNull()
				.ScalePrecision(4, 7)
				.WithName(App.Resources.GetByKey("Entities.Header.Properties.Discount.Label"));
		}
	}
}
