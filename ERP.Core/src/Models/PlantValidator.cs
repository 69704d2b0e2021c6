/*
 * Defines FluentValidation rules for a plant model's entity. They require a code, a first name and
 * a city, cap the lengths of the text fields and limit the precision of the distance. Display
 * names for error messages come from the application's resource keys. Because the rules target the
 * generic base model of Plant, any model built on that base can be validated. An extra requirement
 * on the address applies only when the customization check passes.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PlantValidator : AbstractValidator<BaseModel<ERP.Database.Plant, IGenericTable<ITableField>>>
    {
        public PlantValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only codes, and MaximumLength caps the
            // code at 20 characters.
            RuleFor(plantModel => plantModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // The label reuses the customer business-name resource key.
            RuleFor(plantModel => plantModel.Entity.Name1)
                .NotEmpty()
                .MaximumLength(150)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.BusinessName.Label"));

            // Name2 and Name3 are optional and are checked only for length.
            RuleFor(plantModel => plantModel.Entity.Name2)
                .MaximumLength(150)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName.Label"));

            RuleFor(plantModel => plantModel.Entity.Name3)
                .MaximumLength(150)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName2.Label"));

            RuleFor(plantModel => plantModel.Entity.Cap)
                .MaximumLength(30)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));

            RuleFor(plantModel => plantModel.Entity.Address)
                .MaximumLength(300)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));

            // Null, 0 and -1 all fail, so a real city id must be chosen.
            RuleFor(plantModel => plantModel.Entity.CityId)
                .NotNull()
                .NotEqual(0)
                .NotEqual(-1)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));

            // The arguments allow at most 4 decimal places within 15 total digits:
            // 12345678901.1234 passes (11 + 4 digits), while 1.12345 fails on scale.
            RuleFor(plantModel => plantModel.Entity.Distance)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.Distance.Label"));

            // The condition ignores the plant model and is evaluated on each validation. When it
            // is true, the address becomes mandatory on top of the 300-character limit.
            When(
                plantModel => CustomizedCode.IsZaldaren(), 
                () =>
            {
                RuleFor(plantModel => plantModel.Entity.Address)
                    .NotEmpty()
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            });
        }
    }
}
