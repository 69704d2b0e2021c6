/*
 * Defines FluentValidation rules for tool models. ToolValidator holds the blocking checks:
 * required foreign keys, text length limits, and required output values, with labels localized
 * through App.Resources. ToolWarningValidator holds only a soft upper bound on Output.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class ToolValidator : AbstractValidator<BaseModel<Tool, IGenericTable<ITableField>>>
    {
        public ToolValidator()
        {
            RuleFor(toolModel => toolModel.Entity.ToolFamilyId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Product.Properties.Family.Label"));
            // When applies only to NotEmpty, placed before it, so a new tool may have an empty
            // code; MaximumLength(20) comes after When and applies to every tool.
            RuleFor(toolModel => toolModel.Entity.Code)
                    .NotEmpty()
                    .When(toolModel => !toolModel.Entity.IsNew)
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(toolModel => toolModel.Entity.Description1)
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(toolModel => toolModel.Entity.Description2)
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description2.Label"));
            RuleFor(toolModel => toolModel.Entity.Description3)
                    .MaximumLength(100)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description3.Label"));
            // A value of zero means no status is selected, so it fails, as for the other id rules.
            RuleFor(toolModel => toolModel.Entity.SystemStatusId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Tools.Properties.SystemStatusId.Label"));
            RuleFor(toolModel => toolModel.Entity.FluteDefinitionId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"));
            RuleFor(toolModel => toolModel.Entity.PalletTypeId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Product.Properties.PalletType.Label"));
            RuleFor(toolModel => toolModel.Entity.DepositLocationId)
                    .NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label"));
            RuleFor(toolModel => toolModel.Entity.Output)
                    .NotEmpty()
                    .WithName(App.Resources.GetByKey("Entities.Tools.Properties.Output.Label"));
            // When covers both NotEmpty and NotEqual(0), so new tools skip the product check
            // entirely.
            RuleFor(toolModel => toolModel.Entity.ProductId)
                    .NotEmpty()
                    .NotEqual(0)
                    .When(toolModel => !toolModel.Entity.IsNew)
                    .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // These rules use fixed names instead of localized labels.
            RuleFor(toolModel => toolModel.Entity.Output1)
                    .NotEmpty()
                    .WithName("Output1");
            RuleFor(toolModel => toolModel.Entity.Output2)
                    .NotEmpty()
                    .WithName("Output2");
        }
    }

    public class ToolWarningValidator : AbstractValidator<BaseModel<Tool, IGenericTable<ITableField>>>
    {
        public ToolWarningValidator()
        {
            // Output values above 100 are reported here as warnings, separately from the required
            // check in ToolValidator, for example 120 fails this rule but passes NotEmpty.
            RuleFor(toolModel => toolModel.Entity.Output)
                    .LessThanOrEqualTo(100)
                    .WithName(App.Resources.GetByKey("Entities.Tools.Properties.Output.Label"));
        }
    }
}
