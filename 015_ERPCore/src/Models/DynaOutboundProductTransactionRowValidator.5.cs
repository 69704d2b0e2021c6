using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates rows of an outbound movement. Each rule below runs independently, so one row can
    /// collect several failures, and most rules open their own database context.
    /// </summary>
    public class DynaOutboundProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        public DynaOutboundProductTransactionRowValidator()
        {
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                {
                    DynaOutboundProductTransactionRowModel model = productTransactionRowModel as DynaOutboundProductTransactionRowModel;
                    if (!model.Delivery.DestinationId.IsNullOrZero())
                    {
                        // Rows built during tray assembly skip the customer destination check.
                        if (!TrayAssemblyHelper.IsActive || (TrayAssemblyHelper.IsActive && !TrayAssemblyHelper.IsTrayAssembly))
                        {
                            using (ErpDatabaseContainer db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                if (db.Deliveries.Any(x => x.Id == model.Entity.DeliveryId.Value &&
                                                      x.Destination.CustomerDestinations.Any(x => x.CustomerId == (model.OutboundProductTransactionModel.Entity.CustomerId ?? 0)
                                                                  && !x.IsDeleted)) == false)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DeletedCustomerDestination.Label"));
                                }
                            }
                        }
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // This check applies only to rows not yet saved.
                if (!productTransactionRowModel.Entity.IsNew)
                {
                    return;
                }

                // The setting switches the whole destination check on or off. When it is off, no
                // destination mismatch is reported.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldBlockDifferentDestinationOnOutbound"))
                {
                    if (productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                    {
                        return;
                    }
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var customerId = 0;
                        var delivery = db.Deliveries.Include(x => x.SalesOrderRow.Order).Where(x => !x.IsDeleted && x.Id == productTransactionRowModel.Entity.DeliveryId).FirstOrDefault();

                        // The customer stays 0 when the delivery has no sales order row, so the
                        // check above lets the destination comparison go ahead.
                        if (!delivery.SalesOrderRowId.IsNullOrZero())
                        {
                            customerId = delivery.SalesOrderRow.Order.CustomerId;
                        }

                        // Stops the destination check when the order behind the delivery belongs
                        // to another customer than the transaction. The comparison only runs when
                        // both share a customer or the delivery has no order customer.
                        if (!MathExtensions.IsNullOrZero(customerId) && productTransactionRowModel.Entity != null && productTransactionRowModel.Entity.ProductTransaction != null &&
                            customerId != productTransactionRowModel.Entity.ProductTransaction.CustomerId)
                        {
                            return;
                        }

                        // Lifted comparison of nullable ids: a null destination on both sides
                        // counts as equal, and null on one side only fails.
                        int? deliveryDestinationId = db.Deliveries.Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId).Select(x => x.DestinationId).First();

                        if (productTransactionRowModel.Entity.ProductTransaction.DestinationId != deliveryDestinationId)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDestinationAlert.Label"));
                        }
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Requires a main deposit, a holder deposit and a product before any lookup is
                // made.
                if (productTransactionRowModel.Entity.ProductTransaction.DepositId != 0 && !productTransactionRowModel.Entity.ProductTransaction.HolderDepositId.IsNullOrZero()
                    && productTransactionRowModel.Entity.ProductId != 0)
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // DefaultIfEmpty(false) treats a product that is not found as not UDC
                        // handled, so the rule ends without a failure.
                        bool isUDCProduct = db.Products.Where(x => x.Id == productTransactionRowModel.Entity.ProductId).Select(x => x.ProductGroup.IsUdcHandled).DefaultIfEmpty(false).First();

                        if (!isUDCProduct)
                        {
                            return;
                        }

                        bool isMainDepositUdcHandled = db.Deposits.Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.DepositId).Select(x => x.IsUdcHandled).First();
                        bool isHolderDepositUdcHandled = db.Deposits.Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.HolderDepositId).Select(x => x.IsUdcHandled).First();

                        // Only moving from a non-UDC main deposit into a UDC holder deposit fails.
                        // Every other combination of the two flags passes.
                        if (!isMainDepositUdcHandled && isHolderDepositUdcHandled)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.CantTransferUDCProductFromNONUdcDepositToUDCDeposit.Label"));
                        }
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Pallet rows that are not deleted must have a pallet quantity and a UDC number.
                // Each missing value adds its own failure.
                if (productTransactionRowModel.Entity.ProductTransactionRowPackingLists.Any(x => !x.IsDeleted && x.PalletQuantity == 0))
                {
                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithoutQuantity.Label"));
                }

                if (productTransactionRowModel.Entity.ProductTransactionRowPackingLists.Any(x => !x.IsDeleted && x.UdcNumber == 0))
                {
                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithoutUdcNumber.Label"));
                }

                // Compares the pallet quantities of rows that are not deleted. Two rows sharing a
                // quantity fail, so 10 and 10 fail while 10 and 20 pass. DefaultIfEmpty(0) yields
                // a single 0 when no rows are left, and a group of one never fails.
                if (productTransactionRowModel.Entity.ProductTransactionRowPackingLists.Where(x => !x.IsDeleted).Select(x => x.PalletQuantity).DefaultIfEmpty(0).Select(x => x).GroupBy(x => x).Any(x => x.Count() > 1))
                {
                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FoundPalletizationRowsWithSameQuantity.Label"));
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Each packing-list row is checked on its own, so several stereos with status 1
                // add one failure each.
                foreach (ProductTransactionRowPackingList ptrp in productTransactionRowModel.Entity.ProductTransactionRowPackingLists)
                {
                    Stereo stereo = null;

                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        stereo = db.Stereos.FirstOrDefault(x => x.Id == ptrp.StereoId);

                        // A stereo with status 1 fails the row. Stereos that are not found are
                        // ignored.
                        if (stereo != null && stereo.Status == 1)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.Tools.AlreadyInProgress.Label"));
                        }
                    }
                }
            }).When(productTransactionRowModel => !MathExtensions.IsNullOrZero(productTransactionRowModel.Entity.ProductId) ? ProductModel.IsToolOrStereo(productTransactionRowModel.Entity.ProductId) : false);

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Only new rows tied to a delivery are checked against the sales block.
                if (productTransactionRowModel.Entity.IsNew && !productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var delivery = db.Deliveries.Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId).Include(x => x.SalesOrderRow).AsNoTracking().First();

                        // The block is read from the sales order row behind the delivery.
                        // Deliveries without one pass.
                        if (!delivery.SalesOrderRowId.IsNullOrZero() && delivery.SalesOrderRow.BlockedBySales)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.BlockedBySales.Label"));
                        }
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // A zero main quantity is accepted unless the product group blocks zero quantities
                // on movements.
                if (productTransactionRowModel.Entity.MainQuantity == 0 && !MathExtensions.IsNullOrZero(productTransactionRowModel.Entity.ProductId))
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var isQuantityBlocked = db.Products.Where(x => !x.IsDeleted && x.Id == productTransactionRowModel.Entity.ProductId).
                            Select(x => x.ProductGroup.BlockZeroQuantityOnProductTransactions).First();

                        if (isQuantityBlocked)
                        {
                            context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityWarning.Label"));
                        }
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                var salesOrderRowId = (productTransactionRowModel as DynaOutboundProductTransactionRowModel).SalesOrderRowId;

                // Applies only to rows linked to a sales order row, when the transaction type is
                // an advance-invoice document and the advanced procedure setting is on.
                if (!salesOrderRowId.IsNullOrZero())
                {
                    var isAdvanceInvoiceDocument = (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument;

                    if (isAdvanceInvoiceDocument)
                    {
                        var advancedProcedureEnabled = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceUseAdvancedProcedure");

                        if (advancedProcedureEnabled)
                        {
                            using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                var advanceInvoiceTypeId = db.SalesOrderRows.Where(x => x.Id == salesOrderRowId).Select(x => x.AdvanceInvoiceTypeId).First();

                                // The sales order row must carry exactly the on-order
                                // advance-invoice type. A missing type fails as well.
                                if (!advanceInvoiceTypeId.HasValue || advanceInvoiceTypeId != SalesOrderRowModel.OnOrderAdvanceInvoiceTypeId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.SalesOrderRows.MissingAdvanceInvoiceType.Label"));
                                }
                            }
                        }
                    }
                }
            });

            //When the invoice customer differs, a warning is shown.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                var salesOrderRowId = (productTransactionRowModel as DynaOutboundProductTransactionRowModel).SalesOrderRowId;

                // Checked only during tray assembly and only for rows tied to a sales order row.
                if (!salesOrderRowId.IsNullOrZero() && TrayAssemblyHelper.IsTrayAssembly)
                {
                    var customerId = (productTransactionRowModel as DynaOutboundProductTransactionRowModel).Entity.ProductTransaction.CustomerId;

                    if (!customerId.IsNullOrZero())
                    {
                        using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var customerSalesOrderInvoiceCustomerId = db.Customers.Where(x => x.Id == customerId).Select(x => x.InvoiceCustomerId).First();
                            var salesOrderRowCustomerId = db.SalesOrderRows.Where(x => x.Id == salesOrderRowId).Select(x => x.Order.Customer.InvoiceCustomerId).First();

                            // Missing invoice customers are compared as 0. Two customers without
                            // one therefore match, while one set and one missing do not.
                            if (customerSalesOrderInvoiceCustomerId.GetValueOrDefault(0) != salesOrderRowCustomerId.GetValueOrDefault(0))
                            {
                                context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.InvoiceCustomerWarning.Label"));
                            }
                        }
                    }
                }
            });

            // Fails the row when the transaction type does not allow the positive sign.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Must(productTransactionRowModel =>
            {
                var allowSigns = (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsAllowedSignPositive;

                return allowSigns;
            });

            // Fails the row when the transaction type does not allow the negative sign.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Must(productTransactionRowModel =>
            {
                var allowSigns = (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsAllowedSignNegative;

                return allowSigns;
            });

            //When the product is a finished good, a warning is shown when the product does not match the order/sales order product.
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Customized installations of this kind skip the product match entirely.
                if (CustomizedCode.IsLandebex())
                {
                    return;
                }

                var productTransactionRowOutboundModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;

                if (!MathExtensions.IsNullOrZero(productTransactionRowOutboundModel.Entity.ProductId))
                {
                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productTypeId = db.Products.Where(x => x.Id == productTransactionRowOutboundModel.Entity.ProductId).
                        Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();

                        // Only finished goods are compared with their linked documents. Other
                        // product types, or a product whose type is not found, pass.
                        if (productTypeId == ProductGroupProductTypes.FinishedGood)
                        {
                            // The production order row, delivery and sales order row are checked
                            // separately, so one row can get up to three identical warnings.
                            if (!productTransactionRowOutboundModel.Entity.ProductionOrderRowId.IsNullOrZero())
                            {
                                var productionOrderRow = db.ProductionOrderRows.FirstOrDefault(x => x.Id == productTransactionRowOutboundModel.Entity.ProductionOrderRowId);

                                if (productTransactionRowOutboundModel.Entity.ProductId != productionOrderRow.ProductId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                                }
                            }

                            if (!productTransactionRowOutboundModel.Entity.DeliveryId.IsNullOrZero())
                            {
                                var salesOrderRow = db.Deliveries.Include("SalesOrderRow").FirstOrDefault(x => x.Id == productTransactionRowOutboundModel.Entity.DeliveryId).SalesOrderRow;

                                // Deliveries without a sales order row have nothing to compare
                                // against.
                                if (salesOrderRow != null)
                                {
                                    if (productTransactionRowOutboundModel.Entity.ProductId != salesOrderRow.ProductId)
                                    {
                                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                                    }
                                }
                            }

                            if (!productTransactionRowOutboundModel.SalesOrderRowId.IsNullOrZero())
                            {
                                var salesOrderRow = db.SalesOrderRows.FirstOrDefault(x => x.Id == productTransactionRowOutboundModel.SalesOrderRowId);

                                if (productTransactionRowOutboundModel.Entity.ProductId != salesOrderRow.ProductId)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                                }
                            }
                        }
                    }
                }
            });
        }
    }
}
