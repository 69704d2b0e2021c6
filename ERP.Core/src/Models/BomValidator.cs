using System.Linq;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Rules a BOM must meet before it is saved: a description, a customer unless it is generic,
    /// its qualities and status, sheet sizes once it has routings, a tool that fits the sheet, and
    /// tools and clichés only on machines that can use them.
    /// </summary>
    public class BomValidator : AbstractValidator<BaseModel<Bom, IGenericTable<ITableField>>>
    {
        public BomValidator()
        {
            RuleFor(bomModel => (bomModel as BomModel).Description1)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Bom.Properties.BomDescription1.Label"));

            RuleFor(bomModel => bomModel.Entity.CustomerId)
                .NotNull().NotEqual(0)
                .When(bomModel => !bomModel.Entity.IsGeneric)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"));

            RuleFor(bomModel => bomModel.Entity.BomDetail.ProductionQualityId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.ProductionQuality.Label"));

            RuleFor(bomModel => bomModel.Entity.BomDetail.BomStatusId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Bom.Properties.BomStatus.Label"));

            // Sizes matter once the BOM is made on machines.
            When(bomModel => bomModel.Entity.BomComponents.Any(x => !x.IsDeleted && x.BomRouting != null), () =>
            {
                RuleFor(bomModel => bomModel.Entity.BomDetail.SheetWidth)
                    .GreaterThan(0)
                    .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.SheetWidth.Label"));
                RuleFor(bomModel => bomModel.Entity.BomDetail.SheetLength)
                    .GreaterThan(0)
                    .When(bomModel => (bomModel.Entity.BomDetail.SalesRollSize ?? 0) == 0)
                    .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.SheetLength.Label"));
            });

            // The tool is cut from the sheet, so it cannot be larger.
            RuleFor(bomModel => bomModel.Entity.BomDetail.ToolWidth)
                .LessThanOrEqualTo(bomModel => bomModel.Entity.BomDetail.SheetWidth)
                .When(bomModel => bomModel.Entity.BomDetail.SheetWidth != 0)
                .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.ToolWidth.Label"));
            RuleFor(bomModel => bomModel.Entity.BomDetail.ToolLength)
                .LessThanOrEqualTo(bomModel => bomModel.Entity.BomDetail.SheetLength)
                .When(bomModel => bomModel.Entity.BomDetail.SheetLength != 0)
                .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.ToolLength.Label"));

            // A cutter only on a cutting machine, a cliché only on a printing one, and a cutter
            // made for another flute than the production quality's.
            RuleFor(bomModel => bomModel).Custom((bomModel, context) =>
            {
                var model = bomModel as BomModel;
                if (model == null)
                    return;
                foreach (var routingModel in model.BomRoutingModelsInGrid)
                {
                    var machineModel = routingModel.MachineModel;
                    if (machineModel?.Entity == null)
                        continue;
                    if (routingModel.BomRoutingsCutters.Any(x => x.Entity.ProductId != 0) && !machineModel.IsCutting)
                        context.AddFailure(Resources.Validator_ValidationRules_BomValidator_ToolOnNotCuttingMachine);
                    if (routingModel.BomRoutingCliches.Any(x => x.Entity.ProductId != 0) && !machineModel.IsPrinting)
                        context.AddFailure(Resources.Validator_ValidationRules_BomValidator_ClicheOnNotCompatibleMachine);
                }

                int? fluteDefinitionId = model.ProductionQuality?.FluteDefinitionId;
                if (fluteDefinitionId != null && model.AllTools.Any(x => x.FluteDefinitionId != null && x.FluteDefinitionId != fluteDefinitionId))
                    context.AddFailure(Resources.Validator_ValidationRules_BomValidator_ProductionQualityFluteDefinitionAndTooFluteDefinitionDiffers);
            });
        }
    }
}
