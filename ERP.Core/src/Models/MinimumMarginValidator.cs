/*
 * Declares the checks for a minimum margin model: an estimate structure detail id that is present
 * and non-zero, plus four percentage values and four amount values that must be present and fit
 * given digit limits. Each failure is named by a localized label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    class MinimumMarginValidator : AbstractValidator<BaseModel<MinimumMargin, IGenericTable<ITableField>>>
    {
        #region Constructors
        public MinimumMarginValidator()
        {
            RuleFor(model => model.Entity.EstimateStructureDetailId).NotNull().NotEqual(0).WithMessage(App.Resources.GetByKey("Validator.ValidationRules.NotEmpty")).WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.EstimateStructureDetails.Text"));
            // ScalePrecision(4, 7) allows at most four digits after the point and seven in all, so
            // 12.3456 passes, while 12.34567 fails on scale and 12345678.1 fails on precision.
            RuleFor(model => model.Entity.MinMarginPercentA).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentA.Label"));
            RuleFor(model => model.Entity.MinMarginPercentB).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentB.Label"));
            RuleFor(model => model.Entity.MinMarginPercentC).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentC.Label"));
            RuleFor(model => model.Entity.MinMarginPercentD).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginPercentD.Label"));
            // ScalePrecision(7, 17) allows up to seven decimals and seventeen digits in all, so
            // 1.12345678 fails with eight decimals, and so does any value with eighteen digits.
            RuleFor(model => model.Entity.MinMarginValueA).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginValueA.Label"));
            RuleFor(model => model.Entity.MinMarginValueB).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginValueB.Label"));
            RuleFor(model => model.Entity.MinMarginValueC).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginValueC.Label"));
            RuleFor(model => model.Entity.MinMarginValueD).NotNull().ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.MinimumMargins.Properties.MinMarginValueD.Label"));
        }
        #endregion
    }
}
