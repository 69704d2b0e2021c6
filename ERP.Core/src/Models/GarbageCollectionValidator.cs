/*
 * Declares the rules a GarbageCollection entity must meet. The rules run against the model
 * wrapper, so each one reads through its Entity property. Field rules name each failing property
 * with a localized label from App.Resources. Two custom rules check how the customer, supplier,
 * destination and plant ids combine, and add localized messages directly.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;


namespace ERP.Core.Models
{
    public class GarbageCollectionValidator : AbstractValidator<BaseModel<GarbageCollection, IGenericTable<ITableField>>>
    {
        public GarbageCollectionValidator()
        {
            // DocumentNumber must be present, non-empty and at most 20 characters, so a
            // 21-character number fails.
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity.DocumentNumber).NotNull().NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"));
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity.DocumentDate).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"));
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity.EffectiveDate).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.GarbageCollection.Properties.EffectiveDate.Label"));
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity.DepositId).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"));
            // Status only has to be non-null; unlike the fields around it, it has no NotEmpty
            // check.
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity.Status).NotNull().WithName(App.Resources.GetByKey("Entities.GarbageCollection.Properties.Status.Label"));

            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity.TransportTypeId).NotNull().NotEmpty().WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));
            // At least one of CustomerId and SupplierId must be set, and a failure is added only
            // when both are null. A null Entity skips this check.
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity).Custom((GarbageCollection garbageCollection, ValidationContext<BaseModel<GarbageCollection, IGenericTable<ITableField>>> context) =>
            {
                if (garbageCollection != null)
                {
                    if (garbageCollection.CustomerId == null)
                    {
                        if (garbageCollection.SupplierId == null)
                        {
                            context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_GarbageCollection_MustSelectCustomerOrSupplier);
                        }
                    }
                }
            });


            // Each party brings its own requirement: a customer needs a DestinationId and a
            // supplier needs a PlantId. The two checks are independent, so an entity with both a
            // customer and a supplier needs both ids and can receive two failures.
            this.RuleFor(GarbageCollectionModel => GarbageCollectionModel.Entity).Custom((GarbageCollection garbageCollection, ValidationContext<BaseModel<GarbageCollection, IGenericTable<ITableField>>> context) =>
            {
                if (garbageCollection != null)
                {
                    if (garbageCollection.CustomerId != null)
                    {
                        if (garbageCollection.DestinationId == null)
                        {
                            context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_GarbageCollection_DestinationIsMandatory);
                        }
                    }

                    if (garbageCollection.SupplierId != null)
                    {
                        if (garbageCollection.PlantId == null)
                        {
                            context.AddFailure(Core.Properties.Resources.Validator_ValidationRules_Custom_GarbageCollection_PlantIsMandatory);
                        }
                    }
                }
            });
        }
    }
}
