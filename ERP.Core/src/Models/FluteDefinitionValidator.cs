/*
 * Checks the fields of a flute definition held inside a BaseModel wrapper using FluentValidation
 * rules. Each rule gets a display name looked up from the application resources, so error messages
 * show the resource label in place of the property path. The constructor builds all the rules
 * once, and the validator is then run against the wrapping model, not the bare FluteDefinition.
 */
namespace ERP.Core.Models {
    using System.Data.Entity;
    using FluentValidation;
    using ERP.Domain;
    using ERP.Database;
    using Properties;

    #region Defining Validator

    public class FluteDefinitionValidator : AbstractValidator<BaseModel<FluteDefinition, IGenericTable<ITableField>>> {
        public FluteDefinitionValidator() {
            // Code, ExternalCode and Flute must be non-empty and at most 5 characters, so "ABCDEF"
            // fails on length.
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.ExternalCode).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.Flute).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));
            // ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits in total, so
            // 1.23456 fails on scale.
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.TakeUpFactor).NotNull().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteCoefficient.Label"));
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.Thickness).NotNull().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Thickness.Label"));
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.Position).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Position.Label"));
            // NotEqual(0) rejects a paper count of zero on top of the null check.
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.PapersNumber).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Machines.MachinesAvailableFlutes.PapersNumber.Label"));
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.LeadTime).NotNull().WithName(App.Resources.GetByKey("Entities.Customer.Properties.LeadTime.Label"));
            // Only the value 0 is rejected for the product group id.
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.SheetsOrdersFinishedGoodProductGroupId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.SheetsOrderFinishedGoodProductGroup.Label"));
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.PapersNumber).NotEqual(0).WithName(App.Resources.GetByKey("Machines.MachinesAvailableFlutes.PapersNumber.Label"));
            // This field has only the precision rule and no null check.
            RuleFor(fluteDefinitionModel => fluteDefinitionModel.Entity.MinimumProductionM2Quantity).ScalePrecision(4,15).WithName(App.Resources.GetByKey("FluteDefinitions.MinimumProductionM2Quantity.Label"));
        }
    }

    #endregion
}
