/*
 * Builds a customer email for an order and turns a multi-BOM into a new locked order of paired
 * production and sales rows. CreateOrderFromMultiBom first adds one production row and one sales
 * row for each live component, numbered per job. For multi-component types it then adds either one
 * final row for the multi-BOM product or one row per live assembly, and links earlier production
 * rows to it as their successor. GetMultiBomQuantities repeats the component quantity calculation
 * without building rows. The two private builders look up each product's BOM and hand row
 * construction to BomModel.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;
using System.Threading.Tasks;
using ERP.Core.Components;
using System.Data.Entity;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Domain.ComboBoxItems;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        public EmailModel BuildEmail(string attachmentPath, string type, List<int> deliveryIds = null)
        {
            // A non-blank dynamic subject wins. Otherwise the resource template for the type gets
            // the confirmation number, falling back to the document number, and the long
            // confirmation print date, falling back to the order date.
            var subject = EmailHelper.BuildDynamicMailSubject(this, type);
            if (string.IsNullOrWhiteSpace(subject))
            {
                subject = string.Format(App.Resources.GetByKey($"Orders.OrderAdd.Email.{type}.Subject"), Entity.ConfirmationNumber ?? Entity.DocumentNumber,
                    Entity.ConfirmationPrintDateTime?.ToLongDateString() ?? Entity.Date.ToLongDateString());
            }
            // A body configured for this email type replaces the resource text. An empty setting
            // falls back to the resource.
            var settingBody = AppSettings.GetValue($"MailSettings.{type}:Body");
            var body = string.IsNullOrEmpty(settingBody) ? App.Resources.GetByKey($"Orders.OrderAdd.Email.{type}.Body") : settingBody; ;
            var attachments = new List<Attachment>{
                new Attachment(attachmentPath)
            };
            var email = new Email(subject, body, attachments);
            // Only under this customized-code check is a fixed blind-copy recipient added.
            if (CustomizedCode.IsIxvilix())
            {
                email.BccRecipients.Add("orderconfirmations@customer.example");
            }
            // The order's customer, through the order-confirmation address type, receives the
            // email. The order id and entity name are passed so the email can be traced back to
            // this order.
            return new EmailModel(RecipientType.Customer, Entity.CustomerId, AddressBookModel.CustomerOrderConfirmationTypeId, email,
                deliveryIds, null, type, fromEntityName: "Order", fromTableRecordId: Entity.Id);
        }

        public static Order CreateOrderFromMultiBom(MultiBomAssemblyType multiBomAssemblyType, MultiBomModel multiBomModel, decimal quantity, Customer customer, int? destinationId,
            DynaWindow window, ErpDatabaseContainer dbContext)
        {
            // The order starts locked and dated today. Without a session its user id is 0.
            var order = new Order
            {
                CustomerId = customer.Id,
                Date = DateTime.Today,
                IsLocked = true,
                UserId = SessionHandler.CurrentSession?.UserId ?? 0,
                MultiBomId = multiBomModel.Entity.Id
            };

            // jobNumber starts at 1 and goes up once per job group. sequence is the order-wide row
            // number. juniorSequence restarts at 0 in each job.
            int jobNumber = 1;
            int sequence = 0;
            // Closing component sales rows is possible only for multi-component types, and only
            // when the setting is on. It is turned off when any live assembly exists, because
            // assemblies close their own input rows below.
            var shouldCloseSalesFromMultiComponent = multiBomAssemblyType == MultiBomAssemblyType.MultiComponent ? AppSettings.GetValue<bool>("ManufacturingInformations.ShouldCloseSalesFromMultiComponent") : false;
            if (multiBomModel.Entity.MultiBomAssemblies.Where(x => !x.IsDeleted).Any())
            {
                shouldCloseSalesFromMultiComponent = false;
            }
            // Groups are taken from all components, deleted ones included. A job number whose
            // components are all deleted still advances jobNumber without adding rows.
            foreach (var multiBomJobNumber in multiBomModel.Entity.MultiBomComponents.GroupBy(x => x.JobNumber).Select(x => x.Key).ToList())
            {
                int juniorSequence = 0;
                // The BOM looked up is that of the multi-BOM's own product, not of the component.
                // Its base quantity for the order quantity is then scaled by each component's
                // ratio.
                Bom bom = dbContext.Boms.Include("BomDetail").Include("BomComponents").Include("BomComponents.BomRouting").Include("BomComponents.BomRouting.Machine")
                                                                    .Where(x => x.ProductId == multiBomModel.Entity.ProductId && !x.IsDeleted)
                                                                    .FirstOrDefault();
                var quantityTuple = BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bom, quantity, false, customerId: order.CustomerId);
                // Example with jobs holding two components and one component: rows get (job 1,
                // junior 0, sequence 0), (job 1, junior 1, sequence 1), (job 2, junior 0, sequence
                // 2).
                foreach (var multiBomComponent in multiBomModel.Entity.MultiBomComponents.Where(x => x.JobNumber == multiBomJobNumber && !x.IsDeleted).ToList().Select(x => new MultiBomComponentModel(x)))
                {
                    // Component routings are locked unless this customized-code check holds.
                    bool shouldLockRoutings = !CustomizedCode.IsFentenia();
                    // Example: a base quantity of 10 and a ratio of 2 give a production row, and a
                    // matching sales row, of 20.
                    var productionOrderRow = _buildProductionOrderRow(order, jobNumber, juniorSequence, sequence, multiBomComponent.BomModel.Entity.ProductId, quantityTuple * multiBomComponent.Entity.Ratio, dbContext, shouldLockRoutings: shouldLockRoutings);
                    productionOrderRow.AppliedRatio = multiBomComponent.Entity.Ratio;
                    // A component that is not produced is taken from finished-goods stock and
                    // excluded from sync.
                    if (!multiBomComponent.Entity.ShouldProduce)
                    {
                        productionOrderRow.ShouldSync = false;
                        productionOrderRow.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingsModes.StockFinishedGoodId;
                    }
                    // The sales row shares the production row's sequence number and ships on its
                    // production date.
                    var salesOrderRow = _buildSalesOrderRow(productionOrderRow.ProductionDate, order, sequence, multiBomComponent.BomModel.Entity.ProductId, customer, destinationId,
                                                            quantityTuple * multiBomComponent.Entity.Ratio);
                    // A closed sales row has its deliveries removed, so nothing remains to deliver
                    // for it.
                    if (shouldCloseSalesFromMultiComponent)
                    {
                        salesOrderRow.IsClosed = true;
                        if (salesOrderRow.Deliveries.Count > 0)
                        {
                            salesOrderRow.Deliveries.Clear();
                        }
                    }
                    order.ProductionOrderRows.Add(productionOrderRow);
                    order.SalesOrderRows.Add(salesOrderRow);
                    sequence++;
                    juniorSequence++;
                }
                jobNumber++;
            }

            if (multiBomAssemblyType == MultiBomAssemblyType.MultiComponent)
            {
                // With no live assemblies, one final row for the multi-BOM product at the full
                // order quantity collects all component rows. The Max below needs at least one
                // component row, since Max over an empty sequence throws.
                if (!multiBomModel.Entity.MultiBomAssemblies.Where(x => !x.IsDeleted).Any())
                {
                    var shouldLockRoutings = CustomizedCode.IsFENLELIO() || CustomizedCode.IsLandebex();
                    var productionOrderRow = _buildProductionOrderRow(order, jobNumber, 0, sequence, multiBomModel.Entity.ProductId, quantity, dbContext, shouldLockRoutings: shouldLockRoutings);
                    // The final row can't be planned before its latest component. Example:
                    // components due on the 3rd and the 7th move a final row dated the 5th to the
                    // 7th.
                    var maxProductionDate = order.ProductionOrderRows.Select(x => x.ProductionDate).Max();
                    if (productionOrderRow.ProductionDate < maxProductionDate)
                    {
                        productionOrderRow.ProductionDate = maxProductionDate;
                    }
                    var salesOrderRow = _buildSalesOrderRow(productionOrderRow.ProductionDate, order, sequence, multiBomModel.Entity.ProductId, customer, destinationId, quantity);
                    var shouldDisableIsVisibleInOrderConfirmation = AppSettings.GetValue<bool>("Advanced.Orders.ShouldDisableIsVisibleInOrderConfirmation");
                    // This runs before the final sales row is added, so only component rows are
                    // hidden and the final row stays visible in the confirmation.
                    foreach (var row in order.SalesOrderRows)
                    {
                        if (shouldDisableIsVisibleInOrderConfirmation)
                        {
                            row.IsVisibleInOrderConfirmation = false;
                        }
                    }
                    // Every component production row feeds into the final row as its successor.
                    foreach (var row in order.ProductionOrderRows)
                    {
                        row.SuccessorProductionOrderRow = productionOrderRow;
                    }
                    order.ProductionOrderRows.Add(productionOrderRow);
                    order.SalesOrderRows.Add(salesOrderRow);
                    sequence++;
                    jobNumber++;
                }
                else
                {
                    // Each live assembly gets its own production and sales row at the order
                    // quantity times the assembly ratio. Its inputs may be component rows or rows
                    // of assemblies added earlier in this loop.
                    foreach (var multiBomAssembly in multiBomModel.Entity.MultiBomAssemblies.Where(x => !x.IsDeleted))
                    {
                        // A BOM id that matches nothing yields product id 0.
                        var subassemblyProductId = dbContext.Boms.Where(x => x.Id == multiBomAssembly.BomId).Select(x => x.ProductId).FirstOrDefault();
                        // Assembly routings are always locked here, whatever the customized-code
                        // checks.
                        var productionOrderRow = _buildProductionOrderRow(order, jobNumber, 0, sequence, subassemblyProductId, quantity * multiBomAssembly.Ratio, dbContext, shouldLockRoutings: true);
                        var maxProductionDate = order.ProductionOrderRows.Select(x => x.ProductionDate).Max();
                        if (productionOrderRow.ProductionDate < maxProductionDate)
                        {
                            productionOrderRow.ProductionDate = maxProductionDate;
                        }
                        var salesOrderRow = _buildSalesOrderRow(productionOrderRow.ProductionDate, order, sequence, subassemblyProductId, customer, destinationId, quantity * multiBomAssembly.Ratio);
                        foreach (var multiBomAssemblyRow in multiBomAssembly.MultiBomAssemblyRows.Where(x => !x.IsDeleted))
                        {
                            // Only the first production row with the input's product is linked.
                            // With several inputs, the assembly row's AppliedRatio ends up as the
                            // ratio of the last input that matched.
                            var previousProductionOrderRow = order.ProductionOrderRows.Where(x => x.ProductId == multiBomAssemblyRow.ProductId).FirstOrDefault();
                            if (previousProductionOrderRow != null)
                            {
                                previousProductionOrderRow.SuccessorProductionOrderRow = productionOrderRow;
                                productionOrderRow.AppliedRatio = multiBomAssemblyRow.Ratio;
                            }

                            // An assembly input is consumed, not sold. So the first sales row for
                            // that product is closed, its deliveries are cleared, and it may also
                            // be hidden in the confirmation.
                            var previousSalesOrderRow = order.SalesOrderRows.Where(x => x.ProductId == multiBomAssemblyRow.ProductId).FirstOrDefault();
                            if (previousSalesOrderRow != null)
                            {
                                previousSalesOrderRow.IsClosed = true;
                                var shouldDisableIsVisibleInOrderConfirmation = AppSettings.GetValue<bool>("Advanced.Orders.ShouldDisableIsVisibleInOrderConfirmation");
                                if (shouldDisableIsVisibleInOrderConfirmation)
                                {
                                    previousSalesOrderRow.IsVisibleInOrderConfirmation = false;
                                }
                                if (previousSalesOrderRow.Deliveries.Count > 0)
                                {
                                    previousSalesOrderRow.Deliveries.Clear();
                                }
                            }
                        }

                        order.ProductionOrderRows.Add(productionOrderRow);
                        order.SalesOrderRows.Add(salesOrderRow);
                        sequence++;
                        jobNumber++;
                    }
                }
            }
            return order;
        }

        /// <summary>
        /// Gives, per live component in job order, the product id and the base quantity of the
        /// multi-BOM product's BOM for the delivery quantity, scaled by the component ratio. These
        /// are the same quantities CreateOrderFromMultiBom uses, but nothing is built.
        /// </summary>
        public static async Task<List<(int ProductId, decimal Quantity)>> GetMultiBomQuantities(MultiBom multiBom, decimal deliveryQuantity, int customerId,
           ErpDatabaseContainer dbContext, bool forEstimates)
        {
            var result = new List<(int, decimal)>();
            foreach (var multiBomJobNumber in multiBom.MultiBomComponents.GroupBy(x => x.JobNumber).Select(x => x.Key).ToList())
            {
                Bom bom = dbContext.Boms.Include("BomDetail").Include("BomComponents").Include("BomComponents.BomRouting").Include("BomComponents.BomRouting.Machine")
                                                                    .Where(x => x.ProductId == multiBom.ProductId && !x.IsDeleted)
                                                                    .FirstOrDefault();
                // forEstimates is passed through to the quantity calculation.
                // CreateOrderFromMultiBom always passes false here.
                var quantityTuple = BomComponentModel.IterateBomComponentsAndGetQuantities(dbContext, bom, deliveryQuantity, forEstimates, customerId: customerId);
                foreach (var multiBomComponent in multiBom.MultiBomComponents.Where(x => x.JobNumber == multiBomJobNumber && !x.IsDeleted).ToList())
                {
                    result.Add((multiBomComponent.Bom.ProductId, quantityTuple * multiBomComponent.Ratio));
                }
            }
            return result;
        }

        /// <summary>
        /// A production row of the order for the product, made after its BOM (a product without
        /// one gets a plain produced row), planned for today.
        /// </summary>
        private static ProductionOrderRow _buildProductionOrderRow(Order order, int jobNumber, int jobRowNumber, int rowNumber, int productId, decimal quantity,
            ErpDatabaseContainer dbContext, bool shouldLockRoutings = true)
        {
            // FirstOrDefault on an id gives 0 when the product has no live BOM. That case takes
            // the plain branch.
            var bomId = dbContext.Boms.Where(x => x.ProductId == productId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            if (bomId == 0)
            {
                // Without a BOM, quantity, production quantity and requirement quantity are all
                // the requested quantity, and the row is marked as produced.
                return new ProductionOrderRow
                {
                    RowNumber = rowNumber,
                    JobNumber = jobNumber,
                    JobRowNumber = jobRowNumber,
                    ProductId = productId,
                    Quantity = quantity,
                    ProductionQuantity = quantity,
                    RequirementQuantity = quantity,
                    ProductionDate = DateTime.Today,
                    ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingModel.ProducedId,
                };
            }

            // The BOM model is disposed as soon as the row is built, so the returned row must not
            // depend on it staying open.
            using (var bomModel = new BomModel(bomId, dbContext, BomModel.DefaultEditIncludes))
            {
                return BomModel.BuildProductionOrderRow(bomModel, dbContext, rowNumber, jobNumber, jobRowNumber, quantity, DateTime.Today, shouldLockRoutings);
            }
        }

        /// <summary>
        /// The sales row paired with a production row: same row number and product, shipped on
        /// the production date, delivered to the destination given.
        /// </summary>
        private static SalesOrderRow _buildSalesOrderRow(DateTime productionDate, Order order, int rowNumber, int productId, Customer customer, int? destinationId, decimal quantity)
        {
            // The customer argument is not used. The order, row number, product, quantity, date
            // and destination are passed on to BomModel.
            return BomModel.BuildSalesOrderRow(order, rowNumber, productId, quantity, productionDate, destinationId);
        }
    }
}
