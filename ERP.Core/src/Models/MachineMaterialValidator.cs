/*
 * Checks a machine material model: the material id must be present and non-zero and the movement
 * treatment id must not be zero, with each failure named by a localized label.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class MachineMaterialValidator : AbstractValidator<BaseModel<MachineMaterial, IGenericTable<ITableField>>>
    {
        #region Constructors
        public MachineMaterialValidator()
        {
            RuleFor(machineMaterialModel => machineMaterialModel.Entity.MaterialId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.Material.Label"));
            RuleFor(machineMaterialModel => machineMaterialModel.Entity.MovementTreatmentId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.MachinesMaterials.Properties.MovementTreatment.Label"));
        }
        #endregion
    }
}
