/*
 * FluentValidation rules for a model wrapping an anilox type and machine link, reading the
 * entity's fields and naming them with localized resource labels.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// Provides validation for an AniloxTypeMachine entity.
    /// </summary>
    public class AniloxTypesMachinesValidator : AbstractValidator<BaseModel<AniloxTypeMachine, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public AniloxTypesMachinesValidator()
        {
            // NotEmpty rejects a startup value equal to its type's default.
            this.RuleFor(aniloxTypeMachine => aniloxTypeMachine.Entity.StartupKg).NotEmpty().NotNull().WithName(App.Resources.GetByKey("Entities.AniloxTypeMachine.Properties.StartupKg.Label"));
            // NotEmpty fails on the id type's default, so an unset machine is rejected.
            this.RuleFor(aniloxTypeMachine => aniloxTypeMachine.Entity.MachineId).NotEmpty().NotNull().WithName(App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label"));
        }
    }
}
