/*
 * Checks a machine model's entity fields with FluentValidation before the model is accepted. All
 * rules are registered once in the constructor. Each rule reads one property of the wrapped
 * entity, so the model's Entity must be set when validation runs. Every failure message uses a
 * display name taken from the application's resource strings.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
// ReSharper disable UnusedMember.Local

namespace ERP.Core.Models
{
    public class MachineValidator : AbstractValidator<BaseModel<Machine, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Each label is looked up when the validator is constructed, so a resource change made
        /// afterwards is not seen by an existing instance.
        /// </summary>
        public MachineValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only codes; a 21-character code fails
            // MaximumLength(20).
            RuleFor(machineModel => machineModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(machineModel => machineModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // Zero counts as "no machine group chosen", so the only id rejected here is 0.
            RuleFor(machineModel => machineModel.Entity.MachineGroupId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.MachineGroup.Label"));


            RuleFor(machineModel => machineModel.Entity.CuttingModeId)
               .NotEqual(0)
               .WithName(App.Resources.GetByKey("Settings.Items.Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter"));
          

            RuleFor(machineModel => machineModel.Entity.Speed)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.Speed.Label"));

            RuleFor(machineModel => machineModel.Entity.SetUpTime)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.MachineAdjustment.Properties.SetUpTime.Label"));

            RuleFor(machineModel => machineModel.Entity.EstimatesWastePercent)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.EstimatesWastePercent.Label"));

            RuleFor(machineModel => machineModel.Entity.EstimatesWaste)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.EstimatesWaste.Label"));

            RuleFor(machineModel => machineModel.Entity.RequirementsWastePercent)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.RequirementsWastePercent.Label"));

            // ScalePrecision(7, 15) allows at most 15 digits in total and at most 7 after the
            // point, leaving 8 before it. For example, 12345678.1234567 passes, and 123456789.1
            // fails.
            RuleFor(machineModel => machineModel.Entity.InkQuantity)
                .ScalePrecision(7, 15)
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.InkQuantity.Label"));

            RuleFor(machineModel => machineModel.Entity.PaintQuantity)
                .ScalePrecision(7, 15)
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.PaintQuantity.Label"));

         
            RuleFor(machineModel => machineModel.Entity.ProductId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));

            RuleFor(machineModel => machineModel.Entity.SupplierId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Product.Properties.Supplier.Label"));

            RuleFor(machineModel => machineModel.Entity.IsToolMandatory)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.IsToolMandatory.label"));


            // Two checks run on this property: NotNull and then NotEqual(0), so both a missing
            // unit and a zero id can be reported.
            RuleFor(machineModel => machineModel.Entity.SpeedMeasureUnitId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Machine.Properties.ProductionSpeedMeasureUnit.Label"));

            RuleFor(machineModel => machineModel.Entity.LeadTime)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Customer.Properties.LeadTime.Label"));
        }
    }
}
