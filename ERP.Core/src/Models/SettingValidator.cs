/*
 * Lists the checks a Setting model must pass: a category id that is neither null nor 0, and a
 * non-empty name and value. Field labels are looked up from resources once, when the validator is
 * built.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models;

public class SettingValidator : AbstractValidator<BaseModel<Setting, IGenericTable<ITableField>>>
{
    public SettingValidator()
    {
        RuleFor(settingModel => settingModel.Entity.SettingCategoryId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
        RuleFor(settingModel => settingModel.Entity.Name).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Name.Label"));
        RuleFor(settingModel => settingModel.Entity.Value).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Value.Label"));
    }
}
