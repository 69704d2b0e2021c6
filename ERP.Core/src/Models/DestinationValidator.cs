/*
 * Declares the FluentValidation rules for a destination model. Each rule targets one field of the
 * wrapped Destination entity and labels its errors with a localized name from App.Resources,
 * except StandardLabelType, which uses a literal name. A conditional block adds a required-address
 * rule while CustomizedCode.IsZaldaren() returns true.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class DestinationValidator : AbstractValidator<BaseModel<Destination, IGenericTable<ITableField>>>
    {
        public DestinationValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only codes. MaximumLength alone lets
            // null through, so Name2, Name3, Cap and Address below are optional unless another
            // rule applies.
            RuleFor(destinationModel => destinationModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(destinationModel => destinationModel.Entity.Name1).NotEmpty().MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Customer.Properties.BusinessName.Label"));
            RuleFor(destinationModel => destinationModel.Entity.Name2).MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName.Label"));
            RuleFor(destinationModel => destinationModel.Entity.Name3).MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Customer.Properties.ExtendedBusinessName2.Label"));
            RuleFor(destinationModel => destinationModel.Entity.Cap).MaximumLength(30).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Cap.Label"));
            RuleFor(destinationModel => destinationModel.Entity.Address).MaximumLength(300).WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            // CityId must be set, and both 0 and -1 are refused as a city.
            RuleFor(destinationModel => destinationModel.Entity.CityId).NotNull().NotEqual(0).NotEqual(-1).WithName(App.Resources.GetByKey("Entities.Default.Properties.City.Label"));
            // ScalePrecision(4, 15) allows at most 15 digits in all, with at most 4 after the
            // point: 12.5 passes, while 1.23456 fails with five decimals.
            RuleFor(destinationModel => destinationModel.Entity.Distance).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Distance.Label"));
            // Only 0 is refused here; unlike CityId, there is no NotNull or -1 check.
            RuleFor(destinationModel => destinationModel.Entity.TransportAreaId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"));
            RuleFor(destinationModel => destinationModel.Entity.StandardLabelType).MaximumLength(1).WithName("StandardLabelType");
            RuleFor(destinationModel => destinationModel.Entity.CustomLabelType).MaximumLength(1).WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.CustomLabelType.Label"));

            // The condition ignores the model and is checked at validation time. While it holds,
            // Address must also be non-empty, on top of the 300-character limit above.
            When(destinationModel => CustomizedCode.IsZaldaren(), () =>
            {
                RuleFor(destinationModel => destinationModel.Entity.Address)
                    .NotNull()
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Address.Label"));
            });
        }
    }
}
