/*
 * Checks that a machine flute model has both a flute definition and a machine set before it is
 * saved. Each rule labels its error message with a display name looked up from the application
 * resources by key.
 */
using System.Data.Entity;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class MachineAvailableFluteValidator : FluentValidation.AbstractValidator<BaseModel<MachineAvailableFlute, IGenericTable<ITableField>>>
    {
        public MachineAvailableFluteValidator() : base()
        {
            RuleFor(machineAvailableFluteModel => machineAvailableFluteModel.Entity.FluteDefinitionId)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"));

            // The lambda parameter name differs from the first rule, but it still reads the same
            // machine flute model.
            RuleFor(customerDestinationModel => customerDestinationModel.Entity.MachineId)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.Lock.Properties.Machine.Label"));
        }
    }

}
