/*
 * Validates an outbound product transaction row model with FluentValidation and adds localized
 * failure messages for the conditions it finds. Every rule is defined in the constructor and
 * checked on its own, so one model can collect several messages at once. Rules that need stored
 * data each open their own short-lived ErpDatabaseContainer on the selected connection string and
 * dispose it before returning. Several rules cast the model to
 * DynaOutboundProductTransactionRowModel to reach the stock, sales order and parent transaction
 * values that the base model does not expose.
 */
using System;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Data.Entity;
using System.Linq;
using Infralution.Localization.Wpf;

namespace ERP.Core.Models {
    /// <summary>
    /// Validates BaseModel of ProductTransactionRow, so the casts in the rules below depend on the
    /// runtime type of the model passed in.
    /// </summary>
    public class DynaOutboundProductTransactionRowWarningValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>> {
        public DynaOutboundProductTransactionRowWarningValidator() {
            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    // Checks only rows that are not yet saved and have a non-zero SystemStatusId,
                    // and only for a product that ProductModel.IsToolOrStereo accepts and that
                    // ProductModel.ToolOrStereoHaveOpenOrders reports open orders for.
                    if (productTransactionRowModel.Entity.IsNew && !productTransactionRowModel.Entity.SystemStatusId.IsNullOrZero()
                        && ProductModel.IsToolOrStereo(productTransactionRowModel.Entity.ProductId)
                        && ProductModel.ToolOrStereoHaveOpenOrders(productTransactionRowModel.Entity.ProductId)) {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.StereoOrCutterOpenOrders.Label"));
                    }
                });
            
            // The block runs only when the row has a product and a ConaiId, ConaiWeight is null or
            // zero, and the UI culture's two-letter language is "it".
            When(productTransactionRowModel => (productTransactionRowModel.Entity.ConaiWeight.IsNullOrZero() && 
               !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero() && !productTransactionRowModel.Entity.ConaiId.IsNullOrZero() &&
               CultureManager.UICulture.TwoLetterISOLanguageName.ToLower() == "it"), () => {
                // The When condition already requires the weight to be null or zero, so one of
                // these two checks fails each time the block runs, and the failure is reported
                // under the localized ConaiWeight label.
                RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiWeight)
                    .NotNull().NotEqual(default(decimal)).WithName(App.Resources.GetByKey("Entities.Product.Properties.ConaiWeight.Label"));
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    // Runs only when the
                    // DepositInformations.CanCloseSalesOrderRowIfProductionOrderRowIsOpen setting
                    // is true and the row is being closed.
                    if (AppSettings.GetValue<Boolean>("DepositInformations.CanCloseSalesOrderRowIfProductionOrderRowIsOpen") &&
                        productTransactionRowModel.Entity.IsClosed) {
                        using (var Db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                            if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero()) {
                                // Loads SalesOrderRow and its Order in the same query so that the
                                // lock check below can read the order.
                                Delivery delivery = Db.Deliveries.Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId && !x.IsDeleted)
                                    .Include("SalesOrderRow.Order").FirstOrDefault();
                                // Goes on only when the delivery's sales order row has a non-zero
                                // SalesOrderId and its order is locked.
                                if (delivery.SalesOrderRow != null && !((int?)delivery.SalesOrderRow.SalesOrderId).IsNullOrZero() && delivery.SalesOrderRow.Order.IsLocked) {
                                    // Looks for the production order row whose ProductionOrderId
                                    // equals the sales order id and whose RowNumber equals the
                                    // sales order row's number; if none is found, the ?? makes it
                                    // count as closed and no failure is added.
                                    Boolean isProductionOrderRowClosed = Db.ProductionOrderRows.FirstOrDefault(x => x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId &&
                                        x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted)?.IsClosed ?? true;
                                    if (!isProductionOrderRowClosed) {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ProductionOrderNotCompleted.Label"));
                                    }
                                }
                            }
                        }
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    // Runs when the DepositInformations.ShouldBlockDifferentDestinationOnOutbound
                    // setting is false and the row is linked to a delivery.
                    if (!AppSettings.GetValue<Boolean>("DepositInformations.ShouldBlockDifferentDestinationOnOutbound") &&
                    !productTransactionRowModel.Entity.DeliveryId.IsNullOrZero()) {
                        using (var Db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                            Delivery delivery = Db.Deliveries.FirstOrDefault(x => x.Id == productTransactionRowModel.Entity.DeliveryId && !x.IsDeleted);
                            var deliveryDestinationId = delivery.DestinationId;
                            // Adds a failure when the parent transaction's destination differs
                            // from the delivery's destination.
                            if (productTransactionRowModel.Entity.ProductTransaction.DestinationId != deliveryDestinationId) {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDestinationAlert.Label"));
                            }
                        }
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    DynaOutboundProductTransactionRowModel outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;
                    // Skips the stock check when the
                    // DepositInformations.ShouldNegativeStockBlockNonUdcUnload setting is true,
                    // when the row is UDC handled, or when it has no product.
                    if (AppSettings.GetValue<Boolean>("DepositInformations.ShouldNegativeStockBlockNonUdcUnload") ||
                        outboundProductTransactionRowModel.IsUdcHandled || ((int?)outboundProductTransactionRowModel.Entity.ProductId).IsNullOrZero()) {
                        return;
                    }

                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        decimal productCurrentStock = outboundProductTransactionRowModel.ProductCurrentStock;

                        // For a row that is already saved, adds its stored MainQuantity back to
                        // the current stock. For example, with stock 10 and a saved quantity of 4
                        // edited to 12, the available amount is 14 and no failure is added.
                        if (!productTransactionRowModel.Entity.IsNew) {
                            productCurrentStock += dbContext.ProductTransactionRows.First(x => x.Id == outboundProductTransactionRowModel.Entity.Id).MainQuantity;
                        }

                        if (productCurrentStock < outboundProductTransactionRowModel.Entity.MainQuantity) {
                            // Shows the absolute quantity requested and the computed stock, both
                            // rounded to the model's DecimalsNumber.
                            context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNotUdcAlert.Label"),
                                Math.Round(Math.Abs(outboundProductTransactionRowModel.Entity.MainQuantity),
                                outboundProductTransactionRowModel.DecimalsNumber), Math.Round(productCurrentStock, outboundProductTransactionRowModel.DecimalsNumber)));
                        }
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    // The certification check runs only when the row has a CertificationId.
                    if (!productTransactionRowModel.Entity.CertificationId.IsNullOrZero()) {
                        // Flags any live pallet whose certification is empty or differs from
                        // the row's certification; deleted pallets and pallet links without
                        // a pallet are ignored.
                        if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Any(x =>
                            !x.IsDeleted && x.Pallet != null && (x.Pallet.CertificationId == null || x.Pallet.CertificationId != productTransactionRowModel.Entity.CertificationId))) {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCertificationAlert.Label"));
                        }
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    DynaOutboundProductTransactionRowModel outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                    // Runs only when the row is linked to a sales order row.
                    if (!outboundProductTransactionRowModel.SalesOrderRowId.IsNullOrZero()) {
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                            // Reads the sales order row with its Order and without tracking,
                            // because the data is only compared here.
                            SalesOrderRow salesOrderRow = dbContext.SalesOrderRows
                                .Include("Order")
                                .Where(x => x.Id == outboundProductTransactionRowModel.SalesOrderRowId).AsNoTracking().First();
                            // Adds a failure when the sales order's customer differs from the
                            // customer on the parent outbound transaction.
                            if (salesOrderRow.Order.CustomerId != outboundProductTransactionRowModel.OutboundProductTransactionModel.Entity.CustomerId) {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.SalesOrderRowDifferentCustomer.Label"));
                            }
                        }
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    // The to-check test and the unsuitable test below are separate, so a row with
                    // both kinds of live pallets gets both messages.
                    if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Any(x => !x.IsDeleted && x.Pallet != null &&
                        x.Pallet.CQControlId == PalletModel.ToCheckCQControlId)) {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ToCheckPalletsFound.Label"));
                    }

                    if (productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Any(x => !x.IsDeleted && x.Pallet != null &&
                        x.Pallet.CQControlId == PalletModel.UnsuitableCQControlId)) {
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.UnsuitablePalletsFound.Label"));
                    }
                });

            RuleFor(productTransactionRowModel => productTransactionRowModel as DynaOutboundProductTransactionRowModel)
                .Custom((productTransactionRowModel, context) => {
                    // Runs only when the parent transaction entity is set and its transaction type
                    // is a credit note.
                    if (productTransactionRowModel.OutboundProductTransactionModel.Entity != null && productTransactionRowModel.OutboundProductTransactionModel.TransactionTypeModel.Entity.IsCreditNote) {
                        if (productTransactionRowModel.Entity.DeliveryId.HasValue || productTransactionRowModel.Entity.ProductionOrderRowId.HasValue) {
                            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                                // Looks for any other live credit-note row with the same delivery
                                // and production order row, leaving out this row by Id. When only
                                // one link is set, the other filter becomes true and does not
                                // narrow the search; for example, with DeliveryId 7 and no
                                // ProductionOrderRowId, any other credit-note row on delivery 7
                                // matches.
                                var descBabs = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.Id != productTransactionRowModel.Entity.Id && x.ProductTransaction.TransactionType.IsCreditNote)
                                                .Where(x => productTransactionRowModel.Entity.DeliveryId.HasValue ? x.DeliveryId == productTransactionRowModel.Entity.DeliveryId : true)
                                                .Where(x => productTransactionRowModel.Entity.ProductionOrderRowId.HasValue ? x.ProductionOrderRowId == productTransactionRowModel.Entity.ProductionOrderRowId : true)
                                                .Any();
                                // A match means another credit note already covers the same
                                // delivery or production order row.
                                if (descBabs) {
                                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.DynaOutboundProductTransactionRows.CreditNoteAlreadyExistingWarning"));
                                }
                            }
                        }
                    }
                });
        }
    }
}
