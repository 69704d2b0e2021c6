/*
 * Collects warning messages for an order model through FluentValidation, mixing database lookups
 * with the row models' own validation. The constructor registers several Custom rules. Each rule
 * opens its own ErpDatabaseContainer on the selected connection string and reports through
 * context.AddFailure, usually prefixing a job, row or delivery number formatted as two digits. The
 * first rule applies only to folding carton box orders and checks quantities, bill of materials
 * data, row warnings and sales catalog coverage. The later rules check pallet multiples, repeated
 * customer references, open production rows for one customization, and customer blocks.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Validates the BaseModel wrapper rather than the Order entity, so rules can reach both the
    /// Entity and, after a cast, OrderModel members.
    /// </summary>
    public class OrderWarningValidator : AbstractValidator<BaseModel<Order, IGenericTable<ITableField>>>
    {
        public OrderWarningValidator()
        {
            // Every rule inside this block runs only when the order type equals
            // OrderModel.FoldingCartonBoxesOrderId; other order types skip quantity, bill of
            // materials and catalog checks entirely.
            When(orderModel => orderModel.Entity.TypeId == OrderModel.FoldingCartonBoxesOrderId,
                () =>
                {
                    RuleFor(orderModel => orderModel.Entity)
                        .Custom((order, context) =>
                        {
                            // One context serves every job in the loop below, so all bill of
                            // materials queries share a single connection.
                            using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                int rotaryDieCutterMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:RotaryDieCutter");
                                int flatBedCutterMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:FlatBedCutter");
                                int externalMachineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");
                                int rotateBomRoutingInsertModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Rotate");
                                int normalBomRoutingInsertModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Normal");
                                int notCuttingMachineCuttingModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                                // When this setting is true, the per-bill-of-materials system
                                // status warning further down is skipped.
                                bool shouldBlockOrderIfStatusNotAvailable = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldBlockOrderIfStatusNotAvailable");

                                // Non-deleted production rows are materialized and grouped by
                                // JobNumber, and only the first row of each group is inspected, so
                                // a job with several rows is checked against its first row's
                                // quantities and ProductId.
                                foreach (var job in order.ProductionOrderRows.Where(x => !x.IsDeleted).ToList().GroupBy(x => x.JobNumber))
                                {
                                    ProductionOrderRow firstPor = job.First();
                                    // A null or zero OriginalQuantity means there is nothing to
                                    // compare, so no quantity warning is raised.
                                    if (!firstPor.OriginalQuantity.IsNullOrZero())
                                    {
                                        if (firstPor.OriginalQuantity != firstPor.Quantity)
                                        {
                                            // For job 3 with an original quantity of 120, the
                                            // message reads "03 " followed by the resource label
                                            // and then 120.
                                            context.AddFailure($"{job.Key.ToString("00")} {Resources.Validator_ValidationRules_Custom_Order_OriginalQuantityWarning_Label}{firstPor.OriginalQuantity}");
                                        }
                                    }

                                    // Only the first non-deleted structure found for the product
                                    // is used. Components and
                                    // their routings are loaded eagerly because ParseDimensions
                                    // reads them.
                                    Bom bom = dc.Boms.Include(x => x.BomDetail).Include(x => x.BomComponents.Select(y => y.BomRouting)).Where(x => x.ProductId == firstPor.ProductId && !x.IsDeleted).FirstOrDefault();
                                    if (bom != null)
                                    {
                                        // ParseDimensions writes its own failures into the same
                                        // context, each prefixed with the job number such as "03:
                                        // ".
                                        BomModel.ParseDimensions(dc, context, bom, false, $"{job.Key:00}: ");

                                        // The status helper calls the callback once per message it
                                        // decides to report, and each message is prefixed with the
                                        // job number and the bill of materials label.
                                        if (!shouldBlockOrderIfStatusNotAvailable && bom != null && !((int?)bom.Id).IsNullOrZero())
                                        {
                                            SystemStatusHelper.ShouldWarnSystemStatus(
                                                dc,
                                                bom.Id,
                                                message => { context.AddFailure($"{job.Key.ToString("00")}.{Resources.Boms_BomNotesSummary_Bom}: {message}"); });
                                        }
                                    }
                                }
                            }

                            // Row models are created lazily as the loop enumerates; each one is
                            // validated, its warnings copied into this context, and then disposed
                            // before the next is built.
                            IEnumerable<ProductionOrderRowModel> productionOrderRowModels = order.ProductionOrderRows.Where(x => !x.IsDeleted).ToList().Select(x => new ProductionOrderRowModel(x));
                            foreach (ProductionOrderRowModel productionOrderRowModel in productionOrderRowModels)
                            {
                                productionOrderRowModel.Validate();

                                if (productionOrderRowModel.HasWarnings)
                                {
                                    // A header failure such as "02.01:" precedes the row's
                                    // warnings; JobRowNumber is zero-based, so index 0 of job 2
                                    // prints as 01.
                                    context.AddFailure(productionOrderRowModel.Entity.JobNumber.ToString("00") + "." + (productionOrderRowModel.Entity.JobRowNumber + 1).ToString("00") + ":");
                                    foreach (var warning in productionOrderRowModel.Warnings)
                                    {
                                        // Each warning becomes its own failure line under the
                                        // header, and a null message is replaced by an empty
                                        // string.
                                        context.AddFailure(warning.ErrorMessage ?? "");
                                    }
                                }

                                productionOrderRowModel.Dispose();
                            }

                            // Non-deleted sales rows are wrapped in SalesOrderRowModel instances;
                            // unlike the production loop, each row gets its own database context.
                            IEnumerable<SalesOrderRowModel> salesOrderRowModels = order.SalesOrderRows.Where(x => !x.IsDeleted).ToList().Select(x => new SalesOrderRowModel(x));
                            foreach (SalesOrderRowModel salesOrderRowModel in salesOrderRowModels)
                            {
                                using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    // Rows without a ProductId skip the catalog lookup but still
                                    // run their own validation below.
                                    if (order != null && !((int?)salesOrderRowModel.Entity.ProductId).IsNullOrZero())
                                    {
                                        // First looks for a catalog row for this product and
                                        // customer whose effective and expiration dates both cover
                                        // today, comparing dates only on the database side through
                                        // TruncateTime.
                                        SalesCatalogRow salesOrderCatalog = dc.SalesCatalogRows.Include(x => x.SalesCatalogRowLots)
                                                                                            .Where(x => !x.IsDeleted)
                                                                                            .Where(x => x.ProductId == salesOrderRowModel.Entity.ProductId)
                                                                                            .Where(x => x.CustomerId == order.CustomerId)
                                                                                            .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(DateTime.Today))
                                                                                            .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(DateTime.Today))
                                                                                            .FirstOrDefault();

                                        if (salesOrderCatalog == null)
                                        {
                                            // With no currently valid row, falls back to the row
                                            // with the latest expiration date, which is then
                                            // either expired or not yet effective.
                                            salesOrderCatalog = dc.SalesCatalogRows.Include(x => x.SalesCatalogRowLots)
                                                                                    .Where(x => !x.IsDeleted)
                                                                                    .Where(x => x.ProductId == salesOrderRowModel.Entity.ProductId)
                                                                                    .Where(x => x.CustomerId == order.CustomerId)
                                                                                    .OrderByDescending(x => x.ExpirationDate)
                                                                                    .FirstOrDefault();
                                        }

                                        // No catalog row at all for this product and customer
                                        // produces the not-found warning, numbered by the
                                        // one-based row number.
                                        if (salesOrderCatalog == null)
                                        {
                                            context.AddFailure((salesOrderRowModel.Entity.RowNumber + 1).ToString("00") + ": " + Resources.Validator_ValidationRules_Custom_SalesOrderRow_SalesCatalogNotFound_Text);
                                        }
                                        else
                                        {
                                            // A fallback row that started in the past and expired
                                            // before today is reported as expired; a fallback row
                                            // whose EffectiveDate is still in the future fails
                                            // this test and goes on to the lot check.
                                            if (salesOrderCatalog.EffectiveDate.Date <= DateTime.Today.Date && salesOrderCatalog.ExpirationDate < DateTime.Today.Date)
                                            {
                                                context.AddFailure((salesOrderRowModel.Entity.RowNumber + 1).ToString("00") + ": " + Resources.Validator_ValidationRules_Custom_SalesOrderRow_SalesCatalogExpired_Text);
                                            }
                                            else if (!salesOrderCatalog.SalesCatalogRowLots.OrderByDescending(x => x.Quantity).Any(x => salesOrderRowModel.Entity.Quantity <= x.Quantity))
                                            {
                                                context.AddFailure((salesOrderRowModel.Entity.RowNumber + 1).ToString("00") + ": " + Resources.Validator_ValidationRules_Custom_SalesOrderRow_SalesCatalogRowLotNotFound_Text);
                                            }
                                        }
                                    }
                                }


                                // The row model's own validation runs after the catalog checks,
                                // whether or not a catalog lookup was made.
                                salesOrderRowModel.Validate();

                                if (salesOrderRowModel.HasWarnings)
                                {
                                    // The header uses the zero-based RowNumber plus one, so the
                                    // first row prints as "01:", followed by one failure per
                                    // warning.
                                    context.AddFailure((salesOrderRowModel.Entity.RowNumber + 1).ToString("00") + ":");
                                    foreach (var warning in salesOrderRowModel.Warnings)
                                    {
                                        context.AddFailure(warning.ErrorMessage ?? "");
                                    }
                                }

                                salesOrderRowModel.Dispose();
                            }
                        });
                });

            // The cast gives access to Customer and SalesOrderRowModels, which the BaseModel type
            // does not expose.
            this.RuleFor(orderModel => orderModel as OrderModel)
                .Custom((orderModel, context) =>
                {
                    // The pallet check runs only when a customer is set, that customer requires
                    // bill of materials pallet quantities, and the order has sales rows.
                    if (!((int?)orderModel.Entity.CustomerId).IsNullOrZero() && orderModel.Customer.OnlyUseBomQuantityPerPallet && orderModel.Entity.SalesOrderRows.Any())
                    {
                        foreach (SalesOrderRowModel salesOrderRowModel in orderModel.SalesOrderRowModels)
                        {
                            using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // When the product has no non-deleted bill of materials, bomId
                                // stays 0, the next query finds no components, and the row is
                                // skipped.
                                int bomId = dc.Boms.Where(x => x.ProductId == salesOrderRowModel.Entity.ProductId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();

                                // Takes QuantityPerPallet from the routing with the highest
                                // Sequence among non-deleted components that have a routing; null
                                // or zero means no pallet constraint.
                                int? quantityPerPallet = dc.BomComponents.Include(x => x.BomRouting).Where(x => x.BomId == bomId && !x.IsDeleted && x.BomRoutingId != null).OrderByDescending(x => x.BomRouting.Sequence).Select(x => x.BomRouting.QuantityPerPallet).FirstOrDefault();
                                if (!quantityPerPallet.IsNullOrZero())
                                {
                                    IEnumerable<DeliveryModel> deliveryModels = salesOrderRowModel.Entity.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x));


                                    foreach (var deliveryModel in deliveryModels)
                                    {
                                        // With 250 per pallet, a shipping quantity of 600 leaves
                                        // 100 and raises the warning, while 750 leaves 0 and
                                        // passes.
                                        if (deliveryModel.Entity.ShippingQuantity % quantityPerPallet.Value != 0)
                                        {
                                            // Delivery Sequence is zero-based, so the first
                                            // delivery is labelled 1.
                                            string addFailureMessage = $"{Resources.Entities_PurchaseOrders_Properties_Delivery_Label} {deliveryModel.Entity.Sequence + 1}: ";
                                            // The resource text is a format string that receives
                                            // the pallet quantity as its first argument.
                                            string addFailureMessageExtended = string.Format(Resources.ResourceManager.GetString("Validator.ValidationRules.Custom.SalesOrderRowDelivery.CustomerOnlyUseBomQuantityPerPallet"), quantityPerPallet.Value);
                                            context.AddFailure(addFailureMessage + addFailureMessageExtended);
                                        }

                                        deliveryModel.Dispose();
                                    }
                                }
                            }
                        }
                    }
                }
            );

            this.RuleFor(orderModel => orderModel.Entity)
                .Custom((order, context) =>
                {
                    // Orders without a customer reference skip the duplicate lookup.
                    if (!string.IsNullOrEmpty(order.CustomerReference))
                    {
                        using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // The comparison below truncates both sides to dates and is strict, so
                            // on day D only orders dated D-6 or later count as recent.
                            DateTime lastWeek = DateTime.Now.AddDays(-7);
                            bool existsOrderWithSameCustomerReference = dc.Orders
                                                    .Where(x => x.Id != order.Id)
                                                    .Where(x => x.CustomerId == order.CustomerId)
                                                    .Where(x => x.CustomerReference == order.CustomerReference)
                                                    .Where(x => !x.IsDeleted)
                                                    .Where(x => DbFunctions.TruncateTime(x.Date) > DbFunctions.TruncateTime(lastWeek))
                                                    .Any();

                            if (existsOrderWithSameCustomerReference)
                            {
                                context.AddFailure(Resources.Orders_Warning_ExistsOrderWithSameReference_Label);
                            }
                        }
                    }
                }
            );

            this.RuleFor(order => order.Entity)
                .Custom((order, context) =>
                {
                    // This check applies only to the Draberia customization; all other
                    // installations skip it.
                    if(!CustomizedCode.IsDraberia())
                    {
                        // Installations other than Draberia register this rule but leave it
                        // without any effect.
                        return;
                    }

                    using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        foreach (ProductionOrderRow productionOrderRow in order.ProductionOrderRows.Where(x => !x.IsDeleted).ToList())
                        {
                            // Looks for any other open, non-deleted production row of the same
                            // customer and product in a non-deleted order; rows of this same order
                            // already stored under other Ids also match.
                            bool existsOpenProductionOrders = dc.ProductionOrderRows
                                                                .Where(x => !x.IsDeleted)
                                                                .Where(x => !x.IsClosed)
                                                                .Where(x => x.Id != productionOrderRow.Id)
                                                                .Where(x => !x.Order.IsDeleted)
                                                                .Where(x => x.Order.CustomerId == order.CustomerId)
                                                                .Where(x => x.ProductId == productionOrderRow.ProductId)
                                                                .Any();

                            if (existsOpenProductionOrders)
                            {
                                // The warning is prefixed with the job number of the row being
                                // checked, so a job can appear once for each of its matching rows.
                                context.AddFailure(productionOrderRow.JobNumber.ToString("00") + " " + Resources.ResourceManager.GetString("Requirements.Draberia.OpenProductionOrderExists.Warning"));
                            }
                        }
                    }
                });

            RuleFor(orderModel => orderModel)
                .Custom((orderModel, context) =>
                {
                    using (ErpDatabaseContainer dc = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int customerId = orderModel.Entity.CustomerId;
                        // The customer is loaded only when IsRiskBlockingsBypassActive is set;
                        // otherwise the query returns null and no block warnings are produced.
                        Customer customer = dc.Customers.Where(x => x.Id == customerId && x.IsRiskBlockingsBypassActive).FirstOrDefault();

                        if (customer != null)
                        {
                            // A manual block reports the general blocked message and returns, so
                            // the BlockId checks below cannot add a second message.
                            if (customer.IsBlockIdManual)
                            {
                                context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                return;
                            }

                            if (!customer.BlockId.IsNullOrZero())
                            {
                                // Both the full block and the orders block map to the same general
                                // blocked-customer message.
                                if (customer.BlockId == CustomerModel.BlockedId || customer.BlockId == CustomerModel.OrdersBlockId)
                                {
                                    context.AddFailure(Resources.Entities_Default_Properties_BlockedCustomer_Label);
                                }

                                if (customer.BlockId == CustomerModel.ProductionOrdersBlockId)
                                {
                                    // A production block matters only when the order adds new,
                                    // non-deleted production rows; existing rows do not trigger
                                    // it.
                                    if (orderModel.Entity.ProductionOrderRows.Where(x => !x.IsDeleted && x.IsNew).Any())
                                    {
                                        context.AddFailure(Resources.Entities_Default_Properties_ProductionBlockedCustomer_Label);
                                    }
                                }
                            }
                        }
                    }
                });

        }
    }
}
