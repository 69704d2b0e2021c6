/*
 * Validates a customer destination model in two steps. First it requires the entity's default flag
 * to be present. Then it runs the nested destination model's own validation and adds each of that
 * model's error messages as a failure of this model.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
namespace ERP.Core.Models
{
    public class CustomerDestinationValidator : AbstractValidator<BaseModel<CustomerDestination, IGenericTable<ITableField>>>
    {
        public CustomerDestinationValidator()
        {
            RuleFor(customerDestinationModel => customerDestinationModel.Entity.IsDefault).NotNull()
                                                                .WithName(App.Resources.GetByKey("Entities.CustomerDestination.Properties.DefaultDestination.Label"));

            // The rule reads the model as a CustomerDestinationModel so that it can reach the
            // nested DestinationModel.
            RuleFor(customerDestinationModel => customerDestinationModel as CustomerDestinationModel)
                .Custom((customerDestinationModel, context) =>
                        {
                            // A DestinationValidator is assigned only when none is set, so a
                            // validator already attached to the destination model is kept.
                            if (customerDestinationModel.DestinationModel.Validator == null)
                                customerDestinationModel.DestinationModel.Validator = new DestinationValidator();

                            var result = customerDestinationModel.DestinationModel.Validate();

                            // On failure, each nested error message becomes a failure here, and a
                            // null message becomes an empty string.
                            if (!result)
                                foreach (var error in customerDestinationModel.DestinationModel.Errors)
                                    context.AddFailure(error.ErrorMessage ?? "");
                        });

        }
    }
}
