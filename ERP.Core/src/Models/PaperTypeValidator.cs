/*
 * Defines FluentValidation rules for a paper type model, with field labels in messages taken from
 * resource keys. It checks the entity's scalar fields, then checks its product ranges twice: once
 * by running each non-deleted range's own model validation, and once for products repeated among
 * those ranges. Both range checks open a short-lived database context only to look up a product
 * code for the failure text. The recycled percentage is checked only when the entity has
 * certification.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ERP.Domain.Utilities;

namespace ERP.Core.Models
{
    public class PaperTypeValidator : AbstractValidator<BaseModel<PaperType, IGenericTable<ITableField>>>
    {

        public PaperTypeValidator()
        {
            RuleFor(paperTypeModel => paperTypeModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(10)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(model => model.Entity.ExternalCode)
                .MaximumLength(25)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            RuleFor(paperTypeModel => paperTypeModel.Entity.Description)
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(paperTypeModel => paperTypeModel.Entity.Grammage)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.PaperType.Properties.Grammage.Label"));

            RuleFor(paperTypeModel => paperTypeModel.Entity.ActualGrammage)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.PaperType.Properties.ActualGrammage.Label"));

            // ScalePrecision(4, 15) allows at most 15 digits in total, with at most 4 after the
            // decimal point. The label is a resource string with the app setting's value formatted
            // into its placeholder.
            RuleFor(paperTypeModel => paperTypeModel.Entity.Sct)
                .NotNull()
                .ScalePrecision(4, 15)
                .WithName(string.Format(App.Resources.GetByKey("Entities.PaperType.Properties.Sct.Label"),
                    AppSettings.GetValue("ManufacturingInformations.ShouldUseSCTOnPaperTypes")));

            // A ColorId of 0 fails just like a missing one.
            RuleFor(paperTypeModel => paperTypeModel.Entity.ColorId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.PaperTypes.Properties.Color.Label"));

            // Each failing range adds a header failure that names its product, followed by every
            // error from its own validation.
            RuleFor(paperTypeModel => paperTypeModel.Entity.PaperTypeProductRanges)
                .Custom((paperTypeProductRanges, context) =>
                {
                    // Deleted ranges are dropped before validation, so their errors never appear.
                    var paperTypeProductRangesModels = paperTypeProductRanges
                        .Where(x => !x.IsDeleted)
                        .Select(x => new PaperTypeProductRangeModel(x))
                        .ToList();

                    foreach (var paperTypeProductRangeModel in paperTypeProductRangesModels)
                    {
                        var isValid = paperTypeProductRangeModel.Validate();

                        if (!isValid)
                        {
                            // A separate context is opened for each invalid range and disposed
                            // once its failures have been added.
                            using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // The header is skipped when ProductId is null or zero. If no
                                // product matches, the code is null and the header reads with
                                // empty parentheses.
                                if (!MathExtensions.IsNullOrZero(paperTypeProductRangeModel.ProductId))
                                {
                                    var productCode = context2.Products.Where(x =>
                                        x.Id == paperTypeProductRangeModel.ProductId).Select(X => X.Code).FirstOrDefault();

                                    context.AddFailure(App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box") + " (" +
                                                       productCode + "): ");
                                }

                                foreach (var error in paperTypeProductRangeModel.Errors)
                                {
                                    // A null error message is added as an empty string.
                                    context.AddFailure(error.ErrorMessage ?? "");
                                }
                            }
                        }
                    }
                });

            // Among non-deleted ranges, every ProductId that occurs more than once adds exactly
            // one failure. For example, ranges with products 5, 5, 5 and 7 produce a single
            // failure, for product 5.
            RuleFor(paperTypeModel => paperTypeModel.Entity.PaperTypeProductRanges)
                .Custom((paperTypeProductRanges, context) =>
                {
                    var groupedByProduct =
                        paperTypeProductRanges
                            .Where(x => !x.IsDeleted)
                            .GroupBy(x => x.ProductId)
                            .ToList();

                    foreach (var group in groupedByProduct)
                    {
                        if (group.ToList().Count > 1)
                        {
                            using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // All items in a group share the key, so the first ProductId
                                // stands for the whole group.
                                var productId = group.Select(x => x.ProductId).FirstOrDefault();
                                var productCode = context2.Products.Where(x => x.Id == productId).Select(x => x.Code).FirstOrDefault();
                                context.AddFailure(string.Format(App.Resources.GetByKey("PaperTypes.Validation.DuplicatedProduct.Label"), productCode));
                            }
                        }
                    }
                });

            // These rules run only when HasCertification is true; otherwise RecycledPercentage is
            // not checked at all.
            When(paperTypeModel => paperTypeModel.Entity.HasCertification, () =>
            {
                // The value must lie between 0 and 100 inclusive. ScalePrecision(4, 7) permits up
                // to 7 digits with 4 decimals, leaving 3 integer digits, so 100.0000 fits.
                RuleFor(paperTypeModel => paperTypeModel.Entity.RecycledPercentage)
                    .NotNull()
                    .ScalePrecision(4, 7)
                    .GreaterThanOrEqualTo(decimal.Zero)
                    .LessThanOrEqualTo(100)
                    .WithName(App.Resources.GetByKey("Entities.PaperTypes.Properties.RecycledPercentage.Label"));
            });
        }

    }

}
