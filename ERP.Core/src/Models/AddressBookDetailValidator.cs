/*
 * Declares FluentValidation rules for an address book detail model. Value must be non-empty and at
 * most 100 characters, and DocumentTypeId and AddressTypeId must both be set. Each rule's display
 * name is read from the app's resources.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class AddressBookDetailValidator : AbstractValidator<BaseModel<AddressBookDetail, IGenericTable<ITableField>>>
    {
        public AddressBookDetailValidator()
        {
            // MaximumLength lets a null string pass, so NotEmpty is the rule that rejects a
            // missing Value.
            RuleFor(activityModel => activityModel.Entity.Value).
                    MaximumLength(100).
                    NotEmpty().
                    WithName(App.Resources.GetByKey("Entities.Default.Properties.Value.Label"));

            RuleFor(activityModel => activityModel.Entity.DocumentTypeId).
                NotNull().
                NotEmpty().
                WithName(App.Resources.GetByKey("Entities.Customer.Properties.DocumentType.Label"));

            RuleFor(activityModel => activityModel.Entity.AddressTypeId).
                NotNull().
                NotEmpty().
                WithName(App.Resources.GetByKey("Entities.Customer.Properties.AddressType.Label"));
        }
    }
}
