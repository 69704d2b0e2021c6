/*
 * Checks a city model's entity with FluentValidation rules, and each failure message names the
 * field by a localized label from App.Resources. CityModel.Validate installs this validator when
 * it has none and then runs the base validation.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates a city
    /// </summary>
    public class CityValidator : AbstractValidator<BaseModel<City, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CityValidator()
        {
            // The name must be non-null, non-empty and not only whitespace, and at most 50
            // characters long.
            RuleFor(customerModel => customerModel.Entity.Name)
                .NotEmpty()
                .MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));

            // A ProvinceId or VehicleTypeId of 0 fails.
            RuleFor(customerModel => customerModel.Entity.ProvinceId)
                .NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Province.Label"));

            RuleFor(customerModel => customerModel.Entity.VehicleTypeId)
                .NotEqual(0).WithName(App.Resources.GetByKey("EntityTypes.VehicleType.Label"));

            // DeliveryDelay may have at most 7 digits in all with 4 after the point, so 123.4567
            // passes but 1234.5 fails.
            RuleFor(customerModel => customerModel.Entity.DeliveryDelay)
                .ScalePrecision(4, 7).WithName(App.Resources.GetByKey("OnTimeInFullReport.Properties.LogisticalDelay.Label"));
        }
    }
}
