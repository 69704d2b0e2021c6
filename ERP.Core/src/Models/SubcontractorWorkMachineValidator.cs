/*
 * Validates a subcontractor work machine model by rejecting an entity MachineId that is null or 0.
 * Failures are reported under the localized machine label.
 */
using static ERP.Core.App;
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Entity Validator
    /// </summary>
    public class SubcontractorWorkMachineValidator : AbstractValidator<BaseModel<SubcontractorWorkMachine, IGenericTable<ITableField>>>
    {
        #region Constructor

        public SubcontractorWorkMachineValidator()
        {
            // For example, a new entity whose MachineId was never set to a machine fails
            // NotEqual(0).
            this.RuleFor(subcontractorWorkMachineModel => subcontractorWorkMachineModel.Entity.MachineId)
                .NotNull()
                .NotEqual(0)
                .WithName(Resources.GetByKey("Entities.Lock.Properties.Machine.Label"));
        }

        #endregion
    }
}
