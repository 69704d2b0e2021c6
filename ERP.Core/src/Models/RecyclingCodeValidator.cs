/*
 * Declares the rules a RecyclingCode must pass: code, description and percentage are required and
 * bounded in length or size.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Validation class of the RecyclingCode model
    /// </summary>
    public class RecyclingCodeValidator : AbstractValidator<BaseModel<RecyclingCode, IGenericTable<ITableField>>>
    {
        /// <summary>
        ///     Default constructor
        /// </summary>
        public RecyclingCodeValidator()
        {
            // Codes of up to 20 characters pass.
            RuleFor(model => model.Entity.Code)
                .NotNull().NotEmpty().MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // Descriptions of up to 40 characters pass.
            RuleFor(model => model.Entity.Description)
                .NotNull().NotEmpty().MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // Precision 7 with scale 4 allows at most 3 digits before the point, and 100 caps the
            // value further. For example, 12.5 passes, 12.34567 fails on five decimals, and 0
            // fails NotEmpty.
            RuleFor(model => model.Entity.Percentage)
                .NotNull().NotEmpty().ScalePrecision(scale: 4, precision: 7)
                .LessThanOrEqualTo(100)
                .WithName(App.Resources.GetByKey("Entities.Certification.Properties.Percentage.Label"));
        }
    }
}
