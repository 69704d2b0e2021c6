/*
 * Declares the FluentValidation rules for BagsMachineHeightModel: MachineId, Height and
 * ColorsNumber must each be non-null, and each field's display name in messages is read from the
 * application's resource strings by key.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class BagsMachineHeightValidator : AbstractValidator<BaseModel<BagsMachineHeight, IGenericTable<ITableField>>>
    {
        public BagsMachineHeightValidator()
        {
        RuleFor(bankModel => bankModel.Entity.MachineId).NotNull().WithName(App.Resources.GetByKey("Boms.BomNotesSummary.BomRouting", null, null));
                
        RuleFor(bankModel => bankModel.Entity.Height).NotNull().WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.PalletOverallHeight.Label", null, null));
                
        RuleFor(bankModel => bankModel.Entity.ColorsNumber).NotNull().WithName(App.Resources.GetByKey("Entities.Tools.Properties.ColorsNumber.Label", null, null));
                
        }
    }
}
