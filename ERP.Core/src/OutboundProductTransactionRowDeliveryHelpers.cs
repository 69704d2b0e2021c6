/*
 * Computes the quantity still to ship for a sales order row and queues a follow-up Delivery for
 * it, or warns when an advance invoice already exists for that row. The three public quantity
 * methods each work out the remainder their own way: the delivery's shipping quantity, deposit
 * stock, or the order row's quantity minus what was shipped and returned. All three pass it to
 * SaveCreateNewDelivery, which reuses an open delivery or builds one, sets its quantity, updates a
 * matching trip row, applies the configured delivery mode and attaches new entities to the
 * context. Nothing here saves, so the caller's dbContext must be saved for these changes to
 * persist.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core
{
    /// <summary>
    /// Stateless helpers; every database call goes through the dbContext passed in, except the
    /// advance-invoice check, which opens its own context.
    /// </summary>
    public static class OutboundProductTransactionRowDeliveryHelpers
    {
        #region Public Methods
        /// <summary>
        /// Returns true when a delivery for the unshipped part of this delivery was queued. For
        /// example, ShippingQuantity 100 and mainQuantity 60 give 40, so a delivery of 40 is
        /// created.
        /// </summary>
        public static bool UnevadedDeliveryQuantity(Delivery delivery, decimal mainQuantity, ErpDatabaseContainer dbContext)
        {
            // Convert.ToInt32 rounds half to even, so a remainder of 0.4 or 0.5 becomes 0 and
            // creates nothing, while 1.5 becomes 2.
            int deliveryRemainingQty = Convert.ToInt32(delivery.ShippingQuantity - mainQuantity);
            if (deliveryRemainingQty > 0)
            {
                SaveCreateNewDelivery(delivery, deliveryRemainingQty, dbContext);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the product's available stock as the follow-up quantity rather than the delivery's
        /// own quantity; depositFilterType picks which deposits count towards that stock.
        /// </summary>
        public static bool CreateDeliveryFromDepositsStock(Delivery delivery, int productionOrderRowId, decimal mainQuantity, ErpDatabaseContainer dbContext, CreateDeliveryFromDepositsTypeEnum depositFilterType = CreateDeliveryFromDepositsTypeEnum.TripDeparture)
        {
            // Each enum value sets this in its own branch below; it stays 0 only when the value
            // matches none of them.
            decimal deliveryRemainingQty = 0;
            if (depositFilterType == CreateDeliveryFromDepositsTypeEnum.TripDeparture)
            {
                // Only trip-departure deposits that are not deleted count here, and they are
                // passed by id.
                var tripDepartureDepositsIds = dbContext.Deposits.Where(x => !x.IsDeleted && x.IsTripDeparture == true).Select(x => x.Id).ToList();
                // DefaultIfEmpty(0) makes the sum 0 when the stock query returns no rows.
                deliveryRemainingQty = dbContext.GetStockPerDeposit(depotsId: null, productId: delivery.SalesOrderRow.ProductId, yearMonth: null, depotsIds: null, productionOrderRowId: productionOrderRowId, date: DateTime.Now, depositsId: tripDepartureDepositsIds, depositsTypesIds: null, isFinishedBeforeShipping: true, isRawMaterial: false, onlyOngoingPurchases: true, filterOngoingSalesOrders: false, filterByManagesStock: false, depotsTypesIds: null).Select(x => x.Stock).DefaultIfEmpty(0).Sum();

            }
            if (depositFilterType == CreateDeliveryFromDepositsTypeEnum.InternalExternal)
            {
                // Filters by deposit type, internal or external, instead of by deposit id.
                var getStockPerDepositResult = dbContext.GetStockPerDeposit(depotsId: null, productId: delivery.SalesOrderRow.ProductId, yearMonth: null, depotsIds: null, productionOrderRowId: productionOrderRowId, date: DateTime.Now, depositsId: null, depositsTypesIds: new System.Collections.Generic.List<int>() { DepositModel.InternalDepositTypesId, DepositModel.ExternDepositTypesId }, isFinishedBeforeShipping: true, isRawMaterial: false, onlyOngoingPurchases: true, filterOngoingSalesOrders: false, filterByManagesStock: false, depotsTypesIds: null);
                deliveryRemainingQty = getStockPerDepositResult.Select(x => x.Stock).DefaultIfEmpty(0).Sum();
            }
            if (depositFilterType == CreateDeliveryFromDepositsTypeEnum.None)
            {
                // No deposit or deposit-type filter, so the stock of every deposit counts.
                deliveryRemainingQty = dbContext.GetStockPerDeposit(depotsId: null, productId: delivery.SalesOrderRow.ProductId, yearMonth: null, depotsIds: null, productionOrderRowId: productionOrderRowId, date: DateTime.Now, depositsId: null, depositsTypesIds: null, isFinishedBeforeShipping: true, isRawMaterial: false, onlyOngoingPurchases: true, filterOngoingSalesOrders: false, filterByManagesStock: false, depotsTypesIds: null).Select(x => x.Stock).DefaultIfEmpty(0).Sum();
            }
            // A delivery counts as open when it is not deleted and has no non-deleted transaction
            // rows. A new one is created only if no other open delivery exists for the same sales
            // order row and stock exceeds what is being shipped now. For example, stock 150 and
            // mainQuantity 100 queue a delivery of 50.
            if (!dbContext.Deliveries.Any(x => x.Id != delivery.Id && x.SalesOrderRowId == delivery.SalesOrderRowId &&
                                                                         !x.ProductTransactionRows.Any(xx => !xx.IsDeleted) &&
                                                                         !x.IsDeleted) && deliveryRemainingQty > mainQuantity)
            {
                // The decimal is passed on unrounded; SaveCreateNewDelivery rounds it to an int.
                SaveCreateNewDelivery(delivery, deliveryRemainingQty - mainQuantity, dbContext);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses the sales order row's ordered quantity, less what was already shipped and returned,
        /// as the follow-up quantity. Returns true only when a delivery was queued.
        /// </summary>
        public static bool CreateDeliveryFromUnevadedSalesOrderRow(Delivery delivery, decimal mainQuantity, ErpDatabaseContainer dbContext)
        {
            // Deliveries without a sales order row have no ordered quantity to compare against, so
            // they never produce a follow-up.
            if (!delivery.SalesOrderRowId.IsNullOrZero())
            {
                // Same open-delivery guard as in the deposit-stock method, so one sales order row
                // never gets a second pending delivery from here.
                if (!dbContext.Deliveries.Any(x => !x.IsDeleted &&
                      x.SalesOrderRowId == delivery.SalesOrderRowId &&
                      x.Id != delivery.Id &&
                      !x.ProductTransactionRows.Any(xx => !xx.IsDeleted)))
                {
                    decimal deliveryNeededQuantity = 0;

                    // Locked orders take shipped and returned totals from the production order row
                    // stock; other orders sum the transaction rows directly.
                    if (delivery.SalesOrderRow.Order.IsLocked == true)
                    {
                        // Matches the production order row whose ProductionOrderId equals the
                        // sales order id and whose row number matches; FirstOrDefault yields 0
                        // when none is found.
                        int productionOrderRowId = dbContext.ProductionOrderRows
                             .Where(x => !x.IsDeleted &&
                                         x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId &&
                                         x.RowNumber == delivery.SalesOrderRow.RowNumber)
                             .Select(x => x.Id)
                             .FirstOrDefault();

                        GetProductionOrderRowStock_Result stock = dbContext.GetProductionOrderRowStock(productionOrderRowId, delivery.SalesOrderRow.ProductId, null, null, false, true, null, null).FirstOrDefault();
                        // A missing stock row counts as 0 shipped and 0 returned. Example:
                        // Quantity 100, mainQuantity 30, shipped 50, returned 10 gives 100 − 30 −
                        // 40 = 30.
                        deliveryNeededQuantity = delivery.SalesOrderRow.Quantity - mainQuantity - ((stock?.ShippedToCustomer).GetValueOrDefault(0) - (stock?.ReturnedFromCustomer).GetValueOrDefault(0));
                    }
                    else
                    {
                        // Sums customer outbound rows on any delivery of this sales order row,
                        // leaving out invoice-type transactions, and then adds the quantity being
                        // shipped now.
                        decimal savedDeliveryQuantity = dbContext.ProductTransactionRows
                                     .Where(x => x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId &&
                                                 x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId &&
                                                 x.ProductTransaction.TransactionType.ThirdPartyTreatmentId != DynaTransactionTypeModel.InvoiceThirdPartyTreatmentId &&
                                                 x.DeliveryId != null &&
                                                 x.Delivery.SalesOrderRowId != null &&
                                                 x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId &&
                                                 !x.IsDeleted)
                                     .Select(x => x.MainQuantity)
                                     .DefaultIfEmpty(0).Sum() + mainQuantity;

                        // Customer inbound rows on the same sales order row count as returns;
                        // unlike the outbound sum, no third-party treatment is excluded.
                        decimal savedDeliveryReturnQuantity = dbContext.ProductTransactionRows
                                                                       .Where(x => x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId &&
                                                                                   x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                                                                                   x.DeliveryId != null &&
                                                                                   x.Delivery.SalesOrderRowId != null &&
                                                                                   x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId &&
                                                                                   !x.IsDeleted)
                                                                        .Select(x => x.MainQuantity)
                                                                        .DefaultIfEmpty(0).Sum();

                        // Example: Quantity 100, saved shipments 40 plus current 30 = 70, returns
                        // 5 gives 100 − 70 + 5 = 35.
                        deliveryNeededQuantity = delivery.SalesOrderRow.Quantity - savedDeliveryQuantity + savedDeliveryReturnQuantity;
                    }

                    // A zero or negative result, meaning the row is fully or over-shipped, creates
                    // nothing.
                    if (deliveryNeededQuantity > 0)
                    {
                        SaveCreateNewDelivery(delivery, deliveryNeededQuantity, dbContext);
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Queues a delivery carrying quantity, copied from the given delivery or reused from an
        /// existing one. It only adds entities to dbContext or changes tracked ones.
        /// </summary>
        public static void SaveCreateNewDelivery(Delivery delivery, decimal quantity, ErpDatabaseContainer dbContext)
        {
            Delivery newDelivery = null;
            // A new delivery is always built when the setting forces it or the source delivery has
            // a production order row; otherwise an existing delivery is reused where possible.
            if (AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.ForceNewDeliveryWithDeliveriesAvailable") ||
                !delivery.ProductionOrderRowId.IsNullOrZero())
            {
                newDelivery = _createDelivery(delivery, quantity);

            }
            else
            {
                // Picks the earliest-shipping delivery on the same sales order row and production
                // order row that has no transaction rows at all; unlike the guards above, deleted
                // rows count here too.
                newDelivery = dbContext.Deliveries.Where(x => x.SalesOrderRowId == delivery.SalesOrderRowId &&
                                                              x.ProductionOrderRowId == delivery.ProductionOrderRowId &&
                                                              !x.IsDeleted &&
                                                              !x.ProductTransactionRows.Any() &&
                                                              x.Id != delivery.Id
                                                        ).OrderBy(x => x.ShippingDate).FirstOrDefault();

                if (newDelivery == null)
                {
                    newDelivery = _createDelivery(delivery, quantity);
                }

            }
            // Overwrites any quantity a reused delivery already had. The value is rounded half to
            // even, so 40.5 becomes 40.
            newDelivery.ShippingQuantity = Convert.ToInt32(quantity);

            // A newly built delivery still has Id 0, so only a reused delivery can update a trip
            // row here.
            _manageTripRows(newDelivery, dbContext);

            // When no non-deleted default mode exists, FirstOrDefault yields 0 and that becomes
            // the DeliveryModeId.
            if (AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.UseDefaultDeliveryMode"))
            {
                newDelivery.DeliveryModeId = dbContext.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            }

            // Runs after the default-mode step, so a code that matches an existing mode takes
            // precedence; an unmatched code leaves the mode already set.
            string deliveryModeCode = AppSettings.GetValue<string>("Outbounds.DeliveriesCreation.NewDeliveriesDeliveryModeCode");
            if (!string.IsNullOrEmpty(deliveryModeCode))
            {
                int deliveryModeId = dbContext.DeliveryModes.Where(x => x.Code == deliveryModeCode && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).First();
                if (!deliveryModeId.IsNullOrZero())
                {
                    newDelivery.DeliveryModeId = deliveryModeId;
                }
            }
            // Reused deliveries were loaded through this context and are already tracked; only
            // newly built ones are Detached and need adding.
            if (dbContext.Entry(newDelivery).State == EntityState.Detached)
            {
                dbContext.Deliveries.Add(newDelivery);
            }
        }
        /// <summary>
        /// Builds an unsaved copy of the source delivery's reference, routing, pricing and product
        /// fields, with the given quantity rounded to an int.
        /// </summary>
        private static Delivery _createDelivery(Delivery delivery, decimal quantity)
        {
            return new Delivery
            {
                CustomerReference = delivery.CustomerReference,
                CustomerReferenceRow = delivery.CustomerReferenceRow,
                CustomerReferenceDate = delivery.CustomerReferenceDate,
                DeliveryModeId = delivery.DeliveryModeId,
                ShippingQuantity = Convert.ToInt32(quantity),
                Sequence = delivery.Sequence,
                SalesOrderRowId = delivery.SalesOrderRowId,
                ShippingDate = delivery.ShippingDate,
                OriginalDate = delivery.OriginalDate,
                DestinationId = delivery.DestinationId,
                ProductionOrderRowId = delivery.ProductionOrderRowId,
                PlantId = delivery.PlantId,
                DepositId = delivery.DepositId,
                TransactionTypeId = delivery.TransactionTypeId,
                CallOffReference = delivery.CallOffReference,
                Price = delivery.Price,
                ProductId = delivery.ProductId
            };
        }
        /// <summary>
        /// Copies the delivery's ShippingQuantity onto the non-deleted TripRow whose Id equals the
        /// delivery's Id; does nothing for a null delivery, an unsaved delivery or no match.
        /// </summary>
        private static void _manageTripRows(Delivery delivery, ErpDatabaseContainer dbContext)
        {
            if (delivery != null && !delivery.Id.IsNullOrZero())
            {
                TripRow tripRow = dbContext.TripRows.Where(x => x.Id == delivery.Id && !x.IsDeleted).FirstOrDefault();
                if (tripRow != null)
                {
                    tripRow.ShippingQuantity = delivery.ShippingQuantity;
                }
            }
        }
        /// <summary>
        /// Shows a warning and returns true when an advance invoice already exists for the
        /// delivery's sales order row; every other path returns false without any UI.
        /// </summary>
        public async static Task<bool> DeliveryAdvanceInvoiceNotificationManager(int? deliveryId, bool isTransactionNotFiscal, bool isTransactionNotManaged, int? thirdPartyTreatmentId, DynaWindow window)
        {
            // Uses its own context, disposed when the method ends, so it does not share tracked
            // changes with callers' contexts.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Non-fiscal, unmanaged or third-party-treated transactions never trigger the
                // check.
                if (isTransactionNotFiscal ||
                    isTransactionNotManaged ||
                    thirdPartyTreatmentId.HasValue)
                {
                    return false;
                }

                if (deliveryId.IsNullOrZero())
                {
                    return false;
                }
                // Yields null when the delivery does not exist, which the next check treats like a
                // missing sales order row.
                int? salesOrderRowId = await dbContext.Deliveries.Where(x => x.Id == deliveryId.Value).Select(x => x.SalesOrderRowId).FirstOrDefaultAsync();
                if (salesOrderRowId.IsNullOrZero())
                {
                    return false;
                }
                int invoiceThirdPartyTreatmentId = DynaTransactionTypeModel.InvoiceThirdPartyTreatmentId;
                // Looks for any non-deleted invoice-type row on any delivery of the same sales
                // order row whose product matches the order row's product, and takes its
                // transaction for the document number.
                ProductTransaction productTransaction = await dbContext.ProductTransactionRows
                                                                      .Where(x => x.Delivery.SalesOrderRowId == salesOrderRowId &&
                                                                                   x.ProductId == x.Delivery.SalesOrderRow.ProductId &&
                                                                                   x.ProductTransaction.TransactionType.ThirdPartyTreatmentId == invoiceThirdPartyTreatmentId &&
                                                                                   !x.IsDeleted)
                                                                      .Select(x => x.ProductTransaction)
                                                                      .FirstOrDefaultAsync();
                if (productTransaction == null)
                {
                    return false;
                }

                var dialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Tooltips.Ok.Text")
                };
                // Awaits until the user dismisses the single-button dialog; the button result does
                // not change the return value.
                var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(window,
                                                                                                           App.Resources.GetByKey("Default.Messages.Warning.Label"),
                                                                                                           string.Format(App.Resources.GetByKey("Entities.ProductTransactionRows.AdvanceInvoiceFound.Label"), productTransaction.DocumentNumber),
                                                                                                           MahApps.Metro.Controls.Dialogs.MessageDialogStyle.Affirmative,
                                                                                                           dialogSettings);
                return true;
            }
        }
        #endregion
        /// <summary>
        /// Chooses which deposits CreateDeliveryFromDepositsStock counts for available stock.
        /// </summary>
        public enum CreateDeliveryFromDepositsTypeEnum
        {
            TripDeparture,
            InternalExternal,
            None
        }
    }
}
