/*
 * Validates a deposit location model before it is saved. Field rules check required values and
 * lengths using localized labels. One custom rule queries the database for a duplicate code, and
 * another requires a machine for pre- and post-machine location types. Every rule reads the
 * model's Entity, and the duplicate check opens its own database context on each run.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
    public class DepositLocationValidator : AbstractValidator<BaseModel<DepositLocation, IGenericTable<ITableField>>>
    {
        public DepositLocationValidator()
        {
            // The code must be non-empty and at most 20 characters, so a 21-character code fails.
            RuleFor(depositLocationModel => depositLocationModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(20)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // Fails when another row that is not soft-deleted already uses the same code. The
            // entity's own Id is excluded so that re-saving an existing location does not collide
            // with itself.
            RuleFor(depositLocationModel => depositLocationModel.Entity)
                .Custom((Entity, context) =>
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        bool entityExists = dbContext.DepositLocations.Where(x => x.Code == Entity.Code && x.Id != Entity.Id && !x.IsDeleted).Any();

                        if (entityExists)
                        {
                            context.AddFailure(Properties.Resources.Entities_Default_Properties_AlreadyUsedCode_Label);
                        }
                    }
                });
            RuleFor(depositLocationModel => depositLocationModel.Entity.Description)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // Both 0 and null are rejected, so a location type must be chosen.
            RuleFor(depositLocationModel => depositLocationModel.Entity.LocationTypeId)
                .NotEqual(0)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.DepositLocation.Properties.LocationType.Label"));

            // Only 0 is rejected here. MachineId is nullable, so null passes this rule and is
            // enforced only by the location-type rule below.
            RuleFor(depositLocationModel => depositLocationModel.Entity.MachineId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Deposit.Properties.Machine.Label"));

            RuleFor(depositLocationModel => depositLocationModel.Entity.PalletCapacity)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.DepositLocation.Properties.PalletCapacity.Label"));

            // The model is cast to DepositLocationModel to reach its location type and the two
            // type constants.
            RuleFor(depositLocationModel => depositLocationModel as DepositLocationModel)
                .Custom((depositLocation, context) =>
                {
                    // For a pre-machine or post-machine location type, a missing machine adds a
                    // failure. Other types may leave the machine empty.
                    if (depositLocation.LocationTypeId == DepositLocationModel.PreMachineDepositLocationTypeId ||
                        depositLocation.LocationTypeId == DepositLocationModel.PostMachineDepositLocationTypeId)
                    {
                        if (!depositLocation.Entity.MachineId.HasValue)
                        {
                            context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_MustSelectMachine_Label);
                        }
                    }
                });
        }
    }
}
