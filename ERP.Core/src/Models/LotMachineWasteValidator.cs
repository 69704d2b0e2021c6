/*
 * Defines FluentValidation rules for the waste quantity and waste percent of a lot machine waste
 * model.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;

namespace ERP.Core.Models
{
    public class LotMachineWasteValidator : AbstractValidator<BaseModel<LotMachineWaste, IGenericTable<ITableField>>>
    {
        public LotMachineWasteValidator()
        {
            // Quantity must be non-zero and fit ScalePrecision(4, 15), meaning at most 4 decimal
            // places and 15 digits: 12.3456 passes and 1.23456 fails.
            RuleFor(lotMachineWasteModel => lotMachineWasteModel.Entity.Quantity)
                .NotEmpty()
                .NotEqual(decimal.Zero)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
            RuleFor(lotMachineWasteModel => lotMachineWasteModel.Entity.WastePercent)
            .NotEmpty()
            .NotEqual(decimal.Zero)
            .WithName(App.Resources.GetByKey("Entities.Machine.Properties.WastePercent.Label"));
        }
    }
}
