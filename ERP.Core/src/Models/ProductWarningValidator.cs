/*
 * Builds warnings for a product model. It flags a product whose dimensions can't be edited or that
 * can't be deleted because linked rows exist. It then validates the optional tool, product sheet
 * detail and stereo definition sub-models and copies each of their warning messages into this
 * result. Each rule casts the base model to ProductModel and skips a sub-model that is null.
 */
using ERP.Database;

using FluentValidation;

using ERP.Core.Properties;

using EntityResources = ERP.Core.Properties.Resources;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProductWarningValidator : AbstractValidator<BaseModel<Product, IGenericTable<ITableField>>>
    {
        public ProductWarningValidator()
        {
            // Both checks read flags that ProductModel exposes on the cast instance.
            RuleFor(productModel => productModel as ProductModel)
                .Custom((product, context) =>
                {
                    if (!product.CanEditDimensions)
                        context.AddFailure(Resources.Products_WarningValidators_CanEditDimensions_Label ?? "");
                    if (!product.CanDeleteProduct)
                        context.AddFailure(Resources.Default_Tooltips_DeleteDisabled_Text + " " + Resources.ComboBoxes_PaperPrevisionsProductsReportFilter_Product_Box + ". " + Resources.Products_WarningValidators_LinkedRowsFound_Label);
                });

            RuleFor(productModel => productModel)
                .Custom((productModel, context) =>
                {
                    ProductModel product = productModel as ProductModel;
                    if (product.ToolModel != null)
                    {
                        // Validate runs first so Warnings reflects the tool's current state. Only
                        // each failure's message text is carried over.
                        product.ToolModel.Validate();
                        foreach (FluentValidation.Results.ValidationFailure failure in product.ToolModel.Warnings)
                        {
                            context.AddFailure(failure.ErrorMessage);
                        }
                    }
                });

            RuleFor(productModel => productModel)
                .Custom((productModel, context) =>
                {
                    ProductModel product = productModel as ProductModel;
                    if (product.ProductSheetDetailModel != null)
                    {
                        // Same pattern as the tool check, applied to the product sheet detail.
                        product.ProductSheetDetailModel.Validate();
                        foreach (FluentValidation.Results.ValidationFailure failure in product.ProductSheetDetailModel.Warnings)
                        {
                            context.AddFailure(failure.ErrorMessage);
                        }
                    }
                });

            RuleFor(productModel => productModel)
                .Custom((productModel, context) =>
                {
                    ProductModel product = productModel as ProductModel;
                    if (product.StereoDefinitionModel != null)
                    {
                        // Same pattern again, applied to the stereo definition.
                        product.StereoDefinitionModel.Validate();
                        foreach (FluentValidation.Results.ValidationFailure failure in product.StereoDefinitionModel.Warnings)
                        {
                            context.AddFailure(failure.ErrorMessage);
                        }
                    }
                });
        }
    }
}
