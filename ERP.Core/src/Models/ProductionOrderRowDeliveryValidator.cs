/*
 * Defines the rules a delivery on a production order row must meet: a delivery mode, shipping
 * date, shipping quantity and transaction type must be set, and the customer reference fields must
 * fit their limits. A custom rule then opens its own database context to load the chosen
 * transaction type and, depending on its account type, requires a deposit or a plant.
 */
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Linq;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.Models
{
    public class ProductionOrderRowDeliveryValidator : AbstractValidator<BaseModel<Delivery, IGenericTable<ITableField>>>
    {
        public ProductionOrderRowDeliveryValidator()
        {
            // Rejects zero as well as null, so an unselected id fails.
            RuleFor(deliveryModel => deliveryModel.Entity.DeliveryModeId).NotNull().NotEqual(0)
                .WithName(Entities_SalesOrder_Properties_DeliveryMode_Label);


            // DateTime.MinValue is the default for an unset date, so it counts as missing.
            RuleFor(deliveryModel => deliveryModel.Entity.ShippingDate).NotNull().NotEqual(DateTime.MinValue)
                .WithName(Entities_Delivery_Properties_ShippingDate_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.ShippingQuantity).NotNull().NotEqual(0)
                .WithName(Entities_Order_Properties_Qt_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.TransactionTypeId).NotNull().NotEqual(0)
                .WithName(Entities_ProductTransaction_Properties_TransactionType_Label);

            // At most 50 characters.
            RuleFor(deliveryModel => deliveryModel.Entity.CustomerReference).MaximumLength(50)
                 .WithName(Entities_Order_Properties_CustomerReference_Label);

            // Rejects only int.MaxValue itself.
            RuleFor(deliveryModel => deliveryModel.Entity.CustomerReferenceRow).LessThan(int.MaxValue)
                 .WithName(Entities_Default_Properties_RowNumber_Label);

            RuleFor(deliveryModel => deliveryModel.Entity.CustomerReferenceDate).NotEqual(DateTime.MinValue)
                 .WithName(Entities_Default_Properties_Date_Label);

            // Runs on the whole model so it can read several fields together and query the
            // database.
            RuleFor(deliveryModel => deliveryModel).Custom((deliveryModel, context) =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Skips the lookup when there is no transaction type, since the earlier rule
                    // already reports that.
                    if (deliveryModel != null && deliveryModel.Entity.TransactionTypeId.IsNullOrZero() == false)
                    {
                        // Only types not marked deleted are considered; when none match, neither
                        // failure below is added.
                        var transactionType = dbContext.TransactionTypes.Where(x => x.Id == deliveryModel.Entity.TransactionTypeId && x.IsDeleted == false).ToList().Select(x => new DynaTransactionTypeModel(x)).FirstOrDefault();
                        // Both checks are independent, so a type that is both a deposit type and a
                        // supplier type can produce two failures.
                        if (transactionType != null && transactionType.IsAccountTypeIdDeposit && deliveryModel.Entity.DepositId.IsNullOrZero())
                        {
                            context.AddFailure(Validator_ValidationRules_Custom_TripRow_HolderDepositIsMandatory);
                        }
                        if (transactionType != null && transactionType.IsAccountTypeIdSupplier && deliveryModel.Entity.PlantId.IsNullOrZero())
                        {
                            context.AddFailure(Validator_ValidationRules_Custom_GarbageCollection_PlantIsMandatory);
                        }
                    }
                }
            });
        }
    }
}
