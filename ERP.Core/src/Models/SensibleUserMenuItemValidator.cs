/*
 * Checks a sensible user menu item model with FluentValidation. MenuItemId must not be empty and
 * is reported under a localized label. A custom rule on the model, cast to
 * SensibleUserMenuItemModel, adds a failure when both UserId and RoleId pass IsNullOrZero, so at
 * least one of them must be set.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class SensibleUserMenuItemValidator : AbstractValidator<BaseModel<SensibleUserMenuItem, IGenericTable<ITableField>>>
    {
        public SensibleUserMenuItemValidator()
        {
            this.RuleFor(sensibleusermenuitemModel => sensibleusermenuitemModel.Entity.MenuItemId)
                .NotEmpty().WithName(App.Resources.GetByKey("Entities.SensibleUserMenuItems.MenuItem.Label"));

            this.RuleFor(model => model as SensibleUserMenuItemModel)
                .Custom((model, context) =>
                {
                    // Validate UserId and RoleId
                    if (model.Entity.UserId.IsNullOrZero() && model.Entity.RoleId.IsNullOrZero())
                    {
                        // The failure text comes from the resource file and falls back to an empty
                        // message if the resource is null.
                        context.AddFailure(Properties.Resources.UserSecureField_Validators_UserAndRole_Label ?? "");
                    }
                });
        }
    }
}
