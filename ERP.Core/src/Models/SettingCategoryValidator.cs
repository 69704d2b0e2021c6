/*
 * Defines the rules a SettingCategory model must pass: a non-empty name and a parent category id
 * that is neither null nor 0, so every category must point to a parent.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models;

public class SettingCategoryValidator : AbstractValidator<BaseModel<SettingCategory, IGenericTable<ITableField>>>
{
    public SettingCategoryValidator()
    {
        RuleFor(customerModel => customerModel.Entity.Name).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
        RuleFor(customerModel => customerModel.Entity.FatherSettingCategoryId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
    }
}
