/*
 * Validates a trip row model, which wraps a TripRow entity, using FluentValidation. Simple
 * property rules check required ids and quantities first. The custom rules then open a new
 * ErpDatabaseContainer on the connection string selected in DatabaseContextManager, once for each
 * check, and read deliveries, transaction types and other trip rows without tracking them. Each
 * custom rule reports problems by adding failures to the validation context, and some stop early
 * with return.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class TripRowValidator : AbstractValidator<BaseModel<TripRow, IGenericTable<ITableField>>>
    {
        public TripRowValidator()
        {
            // NotNull together with NotEqual(0) rejects both a missing id and an id of 0; the
            // product, deposit and delivery mode rules work the same way.
            RuleFor(tripRowModel => tripRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(Resources.Entities_SalesOrderRow_Properties_Product_Label);
            RuleFor(tripRowModel => tripRowModel.Entity.DepositId).NotNull().NotEqual(0).WithName(Resources.Entities_DepositLocation_Properties_Deposit_Label);
            RuleFor(tripRowModel => tripRowModel.Entity.DeliveryModeId).NotNull().NotEqual(0).WithName(Resources.Entities_SalesOrder_Properties_DeliveryMode_Label);
            // Only NotEqual(0) applies here, so a null destination passes and only an id of 0
            // fails.
            RuleFor(tripRowModel => tripRowModel.Entity.DestinationId).NotEqual(0).WithName(Resources.Entities_Default_Properties_Destination_Label);
            // As with the destination, a null PlantId passes.
            RuleFor(tripRowModel => tripRowModel.Entity.PlantId).NotEqual(0).WithName(Resources.Entities_Default_Properties_Destination_Label);
            RuleFor(tripRowModel => tripRowModel.Entity.ShippingQuantity).NotNull().NotEqual(0).WithName(Resources.Entities_Delivery_Properties_ShippingQuantity_Label);
            // Only NotNull applies to distance and truckload, so a value of 0 is accepted.
            RuleFor(tripRowModel => tripRowModel.Entity.Distance).NotNull().WithName(Resources.Entities_Customer_Properties_Distance_Label);
            RuleFor(tripRowModel => tripRowModel.Entity.TruckloadM3).NotNull().WithName(Resources.Entities_TripRow_Properties_TruckloadM3_Label);
            
            // Runs only for a new row linked to a delivery; existing rows skip the blocking
            // checks.
            RuleFor(tripRowModel => tripRowModel).Custom((tripRowModel, context) =>
            {
                if (tripRowModel.Entity.IsNew && !tripRowModel.Entity.DeliveryId.IsNullOrZero())
                {
                    using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no delivery has this id. The Include loads the sales
                        // order row, its order and the customer, so the checks below can read
                        // those navigation properties.
                        var delivery = context2.Deliveries.Where(x => x.Id == tripRowModel.Entity.DeliveryId)
                            .Include("SalesOrderRow.Order.Customer").AsNoTracking().First();

                        // Es ist eine Auslieferung 
                        if (!delivery.SalesOrderRowId.IsNullOrZero())
                        {
                            if (delivery.SalesOrderRow.BlockedBySales)
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.BlockedBySales.Label"));
                            }

                            // RiskBlocking-Sperren werden nicht geprüft!
                            if (delivery.SalesOrderRow.Order.Customer.IsRiskBlockingsBypassActive)
                            {
                                // Returning here skips the manual-block and block-id checks, but a
                                // BlockedBySales failure added above remains.
                                return;
                            }
                            // Techniche Sperrkennung bei manuell gewählter Sperre
                            if (delivery.SalesOrderRow.Order.Customer.IsBlockIdManual)
                            {
                                context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                // Returning keeps the block-id check below from adding the same
                                // blocked-customer failure a second time.
                                return;
                            }

                            // Sperrkennung  ::::  Kunde gesperrt  ||  Kunde für Lieferung gesperrt
                            if (!delivery.SalesOrderRow.Order.Customer.BlockId.IsNullOrZero() && (delivery.SalesOrderRow.Order.Customer.BlockId == CustomerModel.BlockedId 
                                || delivery.SalesOrderRow.Order.Customer.BlockId == CustomerModel.ShippingsBlockId))
                            {
                                context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
                            }
                        }
                    }
                }
            });


            // The cast gives access to ProductionOrderRowId and TransactionTypeId, which this rule
            // reads from the TripRowModel rather than from the entity.
            RuleFor(tripRowModel => tripRowModel as TripRowModel).Custom((tripRowModel, context) =>
            {
                using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstOrDefault yields null when the delivery id is missing or not found; the
                    // third condition below depends on that null.
                    var delivery = context2.Deliveries.Where(x => x.Id == tripRowModel.Entity.DeliveryId).AsNoTracking().FirstOrDefault();

                    // Wenn Art: Lieferung od. Produktionsauftrag  ||  Wenn im Materialtransfer ein Produkt gewählt wurde und kein Produktionsauftrag, dann wird die Art vorausgesetzt
                    if (!tripRowModel.ProductionOrderRowId.IsNullOrZero() || (delivery != null && !delivery.ProductionOrderRowId.IsNullOrZero()) || (delivery == null && tripRowModel.ProductionOrderRowId.IsNullOrZero() && !tripRowModel.Entity.ProductId.IsNullOrZero()))
                    {
                        if (tripRowModel.TransactionTypeId.IsNullOrZero())
                        {
                            context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.TripRow.TransactionTypeIsMandatory"));
                            // Returns early because the checks below need a transaction type.
                            return;
                        }

                        // First throws if the selected transaction type id does not exist.
                        var transactionType = context2.TransactionTypes.Where(x => x.Id == tripRowModel.TransactionTypeId).AsNoTracking().First();

                        // A supplier account type requires a plant; a deposit account type below
                        // requires a holder deposit. Both failures can be added.
                        if (transactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId && tripRowModel.Entity.PlantId.IsNullOrZero())
                        {
                            context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.GarbageCollection.PlantIsMandatory"));
                        }
                        if (transactionType.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && tripRowModel.Entity.HolderDepositId.IsNullOrZero())
                        {
                            context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.TripRow.HolderDepositIsMandatory"));
                        }
                    }
                }
            });

            RuleFor(tripRowModel => tripRowModel).Custom((tripRowModel, context) =>
            {
                // Unlike the blocking rule, this rule also runs for existing rows.
                if (!tripRowModel.Entity.DeliveryId.IsNullOrZero())
                {
                    using (var context2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // This is a separate query without Include, because only the delivery's
                        // own ids are read here.
                        var delivery = context2.Deliveries.Where(x => x.Id == tripRowModel.Entity.DeliveryId).AsNoTracking().First();

                        // Wenn Art: Lieferung  ==>   Ziel ist Pflicht
                        if (!delivery.SalesOrderRowId.IsNullOrZero() && tripRowModel.Entity.DestinationId.IsNullOrZero())
                        {
                            context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.GarbageCollection.DestinationIsMandatory"));
                        }

                        // Deleted rows and the row itself, matched by Id, are excluded. For
                        // example, if row 5 is edited with delivery 12 and a non-deleted row 7
                        // also has delivery 12, the rule fails; row 5 alone would pass.
                        var isDeliveryAlreadyReferred = context2.TripRows.Any(x => !x.IsDeleted && x.DeliveryId == tripRowModel.Entity.DeliveryId && x.Id != tripRowModel.Entity.Id);
                        if (isDeliveryAlreadyReferred)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.Trip.Properties.DeliveriesAlreadyReferredAlert.Label"));
                        }
                    }
                }
            });

            RuleFor(tripRowModel => tripRowModel as TripRowModel).Custom((tripRowModel, context) =>
            {
                // At least one source must be set: a product, a delivery or a production order
                // row.
                if (tripRowModel.Entity.ProductId.IsNullOrZero() && tripRowModel.Entity.DeliveryId.IsNullOrZero() && tripRowModel.ProductionOrderRowId.IsNullOrZero())
                {
                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.TripRow.InsertDeliveryOrProductionOrderRow"));
                }
            });

            RuleFor(tripRowModel => tripRowModel).Custom((tripRowModel, context) =>
            {
                // Einlagerung
                if (!tripRowModel.Entity.DepositId.IsNullOrZero() && !tripRowModel.Entity.HolderDepositId.IsNullOrZero())
                {
                    // The check applies only when both deposits are set. For example, DepositId 3
                    // with HolderDepositId 3 fails, while 3 with 4 passes.
                    if (tripRowModel.Entity.DepositId == tripRowModel.Entity.HolderDepositId)
                    {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositAndDestinationDepositEqual.Label"));
                    }
                }
            });

        }
    }
}
