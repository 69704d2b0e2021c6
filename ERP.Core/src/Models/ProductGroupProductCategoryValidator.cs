/*
 * FluentValidation rules for the link model: the product category id must be set and non-zero, and
 * errors name the field with a localized commodity category label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using FluentValidation.Results;

namespace ERP.Core.Models
{
  public class ProductGroupProductCategoryValidator : AbstractValidator<BaseModel<ProductGroupProductCategory, IGenericTable<ITableField>>>
  {
    public ProductGroupProductCategoryValidator()
    {
      this.RuleFor(model => model.Entity.ProductCategoryId)
        .NotNull()
        .NotEqual(0)
        .WithName(Properties.Resources.Entities_Product_Properties_CommodityCategory_Label);
    }
  }
}
