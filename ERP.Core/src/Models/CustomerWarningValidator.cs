/*
 * Records a failure with the resource message when the customer in the model has no destination
 * that is not flagged as deleted.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CustomerWarningValidator : AbstractValidator<BaseModel<Customer, IGenericTable<ITableField>>>
    {
        public CustomerWarningValidator()
        {
            // An empty destination list also fails, because Any returns false when there are no
            // items.
            RuleFor(customerModel => customerModel.Entity).Custom((customer, context) =>
            {
                // first precheck not deleted destinations
                if(!customer.CustomerDestinations.Any(x => !x.IsDeleted))
                {
                    // add failure custom message
                    context.AddFailure(Properties.Resources.Customers_WarningValidators_NoDestinationFound_Label);
                }
            });
        }
    }
}
