/*
 * FluentValidation rules for a country model: code, ISO code and phone prefix must be non-empty
 * and at most 5 characters, and the name non-empty and at most 50. Each rule's display name in
 * messages comes from a resource string.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CountryValidator : AbstractValidator<BaseModel<Country, IGenericTable<ITableField>>>
    {
        public CountryValidator()
        {
            RuleFor(customerModel => customerModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(customerModel => customerModel.Entity.Name).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Default.Properties.Country.Label"));
            RuleFor(customerModel => customerModel.Entity.IsoCode).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Country.Properties.IsoCode.Label"));
            RuleFor(customerModel => customerModel.Entity.PhonePrefix).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Counter.Properties.Prefix.Label"));
            // ScalePrecision(4, 7) allows at most 7 digits with up to 4 after the decimal point,
            // leaving 3 before it: 123.4567 passes, 1234.5 fails.
            RuleFor(customerModel => customerModel.Entity.DeliveryDelay).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Default.Properties.DaysLate.Label"));
        }
    }
}
