/*
 * FluentValidation rules for a customer minimum margin model, with messages and field names read
 * from resources.
 */
using static ERP.Core.App;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    internal class CustomerMinimumMarginValidator : AbstractValidator<BaseModel<CustomerMinimumMargin, IGenericTable<ITableField>>>
    {
        public CustomerMinimumMarginValidator()
        {
            // The detail id must be present and non-zero.
            RuleFor(model => model.Entity.EstimateStructureDetailId).NotNull().NotEqual(0)
                .WithMessage(Resources.GetByKey("Validator.ValidationRules.NotEmpty"))
                .WithName(Resources.GetByKey("Views.MainWindow.Menu.Items.EstimateStructureDetails.Text"));

            // ScalePrecision(4, 7) allows at most four decimals and seven digits in total, so
            // 123.4567 passes and 1234.5 fails; the next three margins use the same rule.
            RuleFor(model => model.Entity.MinMarginPercentA).NotNull().ScalePrecision(4, 7)
                .WithName(Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentA.Label"));

            RuleFor(model => model.Entity.MinMarginPercentB).NotNull().ScalePrecision(4, 7)
                .WithName(Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentB.Label"));

            RuleFor(model => model.Entity.MinMarginPercentC).NotNull().ScalePrecision(4, 7)
                .WithName(Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentC.Label"));

            RuleFor(model => model.Entity.MinMarginPercentD).NotNull().ScalePrecision(4, 7)
                .WithName(Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentD.Label"));
        }
    }
}
