/*
 * Checks a province model's entity the same way as the city validator, with localized field labels
 * in the messages. No rule here requires a value, so an empty Code or Name passes and only their
 * lengths are capped.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates a province
    /// </summary>
    public class ProvinceValidator : AbstractValidator<BaseModel<Province, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProvinceValidator()
        {
            // A code of 6 or more characters fails.
            RuleFor(customerModel => customerModel.Entity.Code)
                .MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(customerModel => customerModel.Entity.Name)
                .MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Province.Label"));

            // A RegionId of 0 fails.
            RuleFor(customerModel => customerModel.Entity.RegionId)
                .NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Region.Label"));

            // Allows at most 3 digits before the point and 4 after it, as for cities.
            RuleFor(customerModel => customerModel.Entity.DeliveryDelay)
                .ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Default.Properties.DaysLate.Label"));
        }
    }
}
