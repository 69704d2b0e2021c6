/*
 * Checks a sales order row's deliveries with three custom validation rules, each adding a failure
 * message prefixed with the row number. The first rule compares the scheduled quantities with a
 * target quantity. Scheduled shipments and linked product transaction returns count towards it,
 * and the target is the ordered quantity or produced plus purchased. The second rule flags normal
 * deliveries planned on a Saturday or Sunday, using the database to skip existing deliveries whose
 * date is unchanged. The third rule, for customers who use only the BOM quantity per pallet,
 * requires shipping quantities to be whole multiples of it. Each rule wraps non-deleted deliveries
 * in DeliveryModel objects and disposes them after use.
 */
namespace ERP.Core.Models
{
    /* STYLECOP SA1649 */
#pragma warning disable SA1649

    using ERP.Core.Components;
    using ERP.Core.Properties;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;
    using FluentValidation;
    using System;
    using System.Linq;

    /// <summary>
    /// Class which implements the validator for <see cref="SalesOrderRowModel"/>.
    /// </summary>
    public class SalesOrderRowDeliveryWarningValidator : AbstractValidator<BaseModel<SalesOrderRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SalesOrderRowDeliveryWarningValidator"/> class.
        /// </summary>
        public SalesOrderRowDeliveryWarningValidator()
        {
            #region Deliveries

            // Deliveries linked to a product transaction row count as customer returns, and all
            // other deliveries count as scheduled shipments.
            this.RuleFor(x => x as SalesOrderRowModel).Custom((salesOrderRowModel, context) =>
            {
                #region Validate deliveries scheduled quantity

                decimal scheduledDeliveryQuantity = 0;
                decimal scheduledCustomerReturnDeliveryQuantity = 0;
                foreach (var deliveryModel in salesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x)))
                {
                    if (deliveryModel.LinkedProductTransactionRowModel != null)
                    {
                        // The product comes from the delivery's sales order row when it has one,
                        // otherwise from its production order row.
                        var productIdInDelivery = deliveryModel.Entity.SalesOrderRow != null ?
                            deliveryModel.Entity.SalesOrderRow.ProductId :
                            deliveryModel.Entity.ProductionOrderRow.ProductId;

                        if (deliveryModel.LinkedProductTransactionRowModel.Entity.ProductId == productIdInDelivery)
                        {
                            // Returns whose transaction type has this configured third party
                            // treatment id are left out of the return total; the setting is read
                            // again for each matching delivery.
                            var thirdPartyInvoiceId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeThirdPartyTreatments:ThirdPartyInvoice");
                            if (deliveryModel.LinkedProductTransactionRowModel.Entity.ProductTransaction.TransactionType.ThirdPartyTreatmentId != thirdPartyInvoiceId)
                            {
                                // Convert.ToInt32 rounds MainQuantity to a whole number, so 2.5
                                // adds 2, while shipping quantities below are summed without
                                // rounding.
                                scheduledCustomerReturnDeliveryQuantity += Convert.ToInt32(deliveryModel.LinkedProductTransactionRowModel.Entity.MainQuantity);
                            }
                        }
                    }
                    else
                    {
                        // Normal deliveries add their shipping quantity unchanged.
                        scheduledDeliveryQuantity += deliveryModel.Entity.ShippingQuantity;
                    }

                    // The model is disposed as soon as its quantities have been read.
                    deliveryModel.Dispose();
                }

                /* The belowed quantities are now read from SalesOrders (Database fields) */
                var producedQuantity = salesOrderRowModel.ProducedQuantity;
                var returnedQuantity = salesOrderRowModel.ReturnedQuantity;
                var purchasedQuantity = salesOrderRowModel.PurchasedQuantity;
                bool quantityProduced = false;

                // Produced and purchased quantities only set the target for a row of a saved order
                // (id not null or zero) that is locked; otherwise the target is the ordered
                // quantity.
                if (!((int?)salesOrderRowModel.Entity.SalesOrderId).IsNullOrZero() && salesOrderRowModel.OrderModel.Entity.IsLocked)
                {
                    // With ordered 100, produced 80 and purchased 30, the sum of 110 exceeds 100,
                    // so the target becomes 110 and the produced-quantity message is used. With
                    // purchased 10 on an open production row, the target stays at 100.
                    if (salesOrderRowModel.IsClosedProductionOrderRow ||
                        (!salesOrderRowModel.IsClosedProductionOrderRow && (producedQuantity + purchasedQuantity) > salesOrderRowModel.Entity.Quantity))
                    {
                        producedQuantity = producedQuantity + purchasedQuantity;
                        quantityProduced = true;
                    }
                    else
                    {
                        producedQuantity = salesOrderRowModel.Entity.Quantity;
                    }
                }
                else
                {
                    producedQuantity = salesOrderRowModel.Entity.Quantity;
                }

                /* Scheduled line quantity */
                var deliveriesQuantityDifference = (producedQuantity + returnedQuantity) - scheduledCustomerReturnDeliveryQuantity - scheduledDeliveryQuantity;

                /* If scheduled quantity different from produced quantity */
                if (scheduledDeliveryQuantity + scheduledCustomerReturnDeliveryQuantity > (producedQuantity + returnedQuantity) ||
                    scheduledDeliveryQuantity + scheduledCustomerReturnDeliveryQuantity < (producedQuantity + returnedQuantity))
                {
                    // A mismatch in either direction fails. With target 100, returned 5, shipments
                    // 90 and returns 10, the scheduled 100 differs from 105.
                    if (quantityProduced)
                    {
                        // RowNumber is zero based, so it is shown plus one with at least two
                        // digits.
                        context.AddFailure($"{salesOrderRowModel.Entity.RowNumber + 1:00}: {Resources.Entities_SalesOrderRowDeliveries_Properties_ScheduledQuantityProduced_Label}");
                    }
                    else
                    {
                        context.AddFailure($"{salesOrderRowModel.Entity.RowNumber + 1:00}: {Resources.Entities_SalesOrderRowDeliveries_Properties_ScheduledQuantity_Label}");
                    }
                }

                /* Scheduled quality deposits stock quantity */
                var qualityDepositsStockQuantity = salesOrderRowModel.QualityDepositsStockQuantity;
                // The difference is the quantity still unscheduled, and quality deposit stock must
                // fit within it. With a difference of 5 and deposit stock of 8, 5 - 8 is below
                // zero, so the row fails.
                if (qualityDepositsStockQuantity > 0 &&
                    deliveriesQuantityDifference - qualityDepositsStockQuantity < 0)
                {
                    context.AddFailure($"{salesOrderRowModel.Entity.RowNumber + 1:00}: {Resources.Entities_SalesOrderRowDeliveries_Properties_ScheduledQualityDepositsStockQuantity_Label}");
                }

                #endregion Validate deliveries scheduled quantity
            });

            #endregion Deliveries

            #region Deliveries: Validate deliveries date, weekend validation

            // The database context is created before the region check and is disposed when the
            // using block ends, including on the early return.
            this.RuleFor(x => x as SalesOrderRowModel).Custom((salesOrderRowModel, context) =>
            {
                using (var ct = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rows are not checked for weekend dates at all when this customization
                    // applies.
                    if (CustomizedCode.IsMaghreb())
                    {
                        return;
                    }

                    foreach (var db in salesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x)))
                    {
                        /* Only for deliveries normal */
                        if (db.HasLinkedProductTransactionRow)
                        {
                            // Deliveries linked to a product transaction row are skipped, and
                            // their model is disposed here because continue bypasses the disposal
                            // at the end of the loop.
                            db.Dispose();
                            continue;
                        }

                        /* If already exists with an unchanged shipping date, don't validate */
                        if (!db.Entity.IsNew)
                        {
                            // The stored shipping date is read by id among non-deleted deliveries,
                            // so new edits are compared with the saved value.
                            var fromDBShippingDate = ct.Deliveries.Where(x => !x.IsDeleted && (x.Id == db.Entity.Id)).Select(x => x.ShippingDate).FirstOrDefault();

                            // An existing delivery keeps an unchanged date without being flagged
                            // again, even if that date falls on a weekend.
                            if (fromDBShippingDate == db.Entity.ShippingDate)
                            {
                                db.Dispose();
                                continue;
                            }
                        }

                        // The message identifies the delivery as row.sequence, both shown
                        // one-based.
                        if (db.Entity.ShippingDate.DayOfWeek == DayOfWeek.Saturday || db.Entity.ShippingDate.DayOfWeek == DayOfWeek.Sunday)
                        {
                            context.AddFailure($"{Resources.Entities_PurchaseOrders_Properties_Delivery_Label} {salesOrderRowModel.Entity.RowNumber + 1:00}.{db.Entity.Sequence + 1}: {Resources.Validator_ValidationRules_Custom_Deliveries_WeekendPlanned}");
                        }

                        db.Dispose();
                    }
                }
            });

            #endregion Deliveries: Validate deliveries date, weekend validation

            #region Product Packing Validations

            // The check applies only when the row has a customer that requires the BOM quantity
            // per pallet.
            this.RuleFor(x => x as SalesOrderRowModel).Custom((salesOrderRowModel, context) =>
            {
                /* Verificação só ocorre, se o cliente utilizar a quantidade por palete do BOM e não do Cliente */
                if (salesOrderRowModel.Customer != null && salesOrderRowModel.Customer.OnlyUseBomQuantityPerPallet)
                {
                    /* Verifica qual a quantidade que é colocada por palete no BOM para o produto da encomenda de  cliente */
                    var actualQuantityPerPellet = salesOrderRowModel.BomModel.QuantityPerPallet;
                    // A missing or zero quantity per pallet skips the check, which also keeps the
                    // modulus below from dividing by zero.
                    if (!((int?)actualQuantityPerPellet).IsNullOrZero())
                    {
                        foreach (var db in salesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x)))
                        {
                            // With 100 per pallet, a shipping quantity of 250 leaves 50 and fails,
                            // while 300 leaves 0 and passes.
                            var remainder = db.Entity.ShippingQuantity % actualQuantityPerPellet;

                            /* Caso a quantidade da Entrega do Hist. não for múltiplo (apanhando parte inteira), foi dada a mensagem de erro */
                            if (remainder != 0)
                            {
                                // The message text comes from a resource key looked up by name and
                                // is formatted with the pallet quantity.
                                var validationMessage =
                                    $"{Resources.Entities_PurchaseOrders_Properties_Delivery_Label} " +
                                    $"{salesOrderRowModel.Entity.RowNumber + 1:00}.{db.Entity.Sequence + 1}: " +
                                    string.Format(
                                        Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.SalesOrderRowDelivery.CustomerOnlyUseBomQuantityPerPallet"),
                                        actualQuantityPerPellet);
                                context.AddFailure(validationMessage);
                            }

                            // Each delivery model is disposed whether or not it failed.
                            db.Dispose();
                        }
                    }
                }
            });

            #endregion Product Packing Validations
        }
    }
}
