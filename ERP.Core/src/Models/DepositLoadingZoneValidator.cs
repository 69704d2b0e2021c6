/*
 * Holds the FluentValidation rules that a deposit loading zone model's entity must pass.
 * DepositLoadingZoneModel.Validate creates this validator when none is set, then runs the base
 * validation.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Describes the depositLoadingZone validator
    /// </summary>
    public class DepositLoadingZoneValidator : AbstractValidator<BaseModel<DepositLoadingZone, IGenericTable<ITableField>>>
    {
        public DepositLoadingZoneValidator()
        {
            RuleFor(DepositLoadingZoneModel => DepositLoadingZoneModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // Description must be non-empty, but unlike Code it has no length limit here.
            RuleFor(DepositLoadingZoneModel => DepositLoadingZoneModel.Entity.Description).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
        }
    }
}
