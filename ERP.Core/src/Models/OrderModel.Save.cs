/*
 * Persists an order with its sales and production rows through one database context and runs the
 * bookkeeping around that save. A new order whose production rows span several job numbers may
 * first be split into one order per job, and each of those runs SaveMany again on a fresh context.
 * Otherwise SaveMany stamps original quantities, links predecessor and laminator rows on new
 * orders, closes source quote rows, optionally builds estimates, assigns a document number and
 * calls SaveChanges. Only a save that affects rows starts the after-save chain: price history and
 * charges, custom code, stock routings, requirements, sync, notifications and customer blocking.
 * Several of these helpers call SaveChanges again on the same context, so their changes are
 * written in later saves.
 */
namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Documents;
    using ERP.Core.Components;
    using ERP.Core.Exceptions;
    using ERP.Core.Helpers;
    using ERP.Core.Interfaces;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.ComboBoxItems;
    using ERP.Domain.Components;
    using ERP.Domain.Components.Notification;
    using ERP.Domain.Estimates;
    using ERP.Domain.Estimates.Classes;
    using ERP.Domain.Interfaces;
    using ERP.Domain.Utilities.MathExtensions;
    using LinqKit;

    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Saves the Order, SalesOrderRows, ProductionOrderRows, LaminatorRows associated with the Order entity.
        /// </summary>
        /// <param name="dbContext">Database context that owns the entity.</param>
        /// <param name="overrideEditedRequirements">Requirements for accessories added/edited manually or due to special componentes, must not be overwritten when changing partial quantities of the order, except when the customer requirement is unlocked and the order is being resaved with full quantity.</param>
        /// <param name="_callback">Invokes a callback.</param>
        /// <param name="excludeAfterSave">Set if actions should not be performed after save, such as build estimates, build document numbers and set synchronize status.</param>
        /// <returns>Returns the order being saved and other associated information.</returns>
        new public (List<Database.Order> Saved, List<Database.Order> Failed) SaveMany(ErpDatabaseContainer dbContext, bool overrideEditedRequirements = true, Action _callback = null, bool excludeAfterSave = false)
        {
            // Splitting is considered only when this setting is on; with it off every order goes
            // down the single-order path below.
            if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldOrderSplitJobs"))
            {
                // The job count groups all production rows, deleted ones included, and an order
                // with a multi-BOM id is never split.
                if (Entity.ProductionOrderRows.GroupBy(x => x.JobNumber).Count() > 1 && Entity.MultiBomId.IsNullOrZero())
                {
                    // This reduces to: the order is locked, or it is unlocked and has no sales
                    // rows at all, deleted ones included.
                    if (Entity.IsLocked || (!Entity.IsLocked && !Entity.SalesOrderRows.Any()))
                    {
                        if (Entity.IsNew)
                        {
                            // The split path returns at once, so this entity is not saved here;
                            // its rows are moved onto the new per-job orders.
                            return _buildOrdersFromJobs();
                        }
                    }
                }
            }

            if (Entity.IsNew)
            {
                // Original quantities are stamped only on the first save, so later saves keep the
                // quantity the row was created with.
                foreach (SalesOrderRow salesOrderRow in Entity.SalesOrderRows.Where(x => !x.IsDeleted))
                {
                    salesOrderRow.OriginalQuantity = salesOrderRow.Quantity;
                }

                // The counts before and after the loop are compared because _manageLaminatorRows
                // can add rows; for example 2 rows before and 3 after fires the callback.
                int initialProductionOrderRowsCount = Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Count();
                // The snapshot is needed because the loop body adds laminator rows to this same
                // collection; rows added that way are not visited by this loop.
                foreach (ProductionOrderRow productionOrderRow in Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList())
                {
                    productionOrderRow.OriginalQuantity = productionOrderRow.Quantity;
                    if (!productionOrderRow.RequirementId.IsNullOrZero())
                    {
                        // First throws when the requirement id matches no row; a found requirement
                        // is granted by the order's user and set to the accepted status id from
                        // settings.
                        Requirement requirement = dbContext.Requirements.Where(x => x.Id == productionOrderRow.RequirementId).First();
                        requirement.GrantingUserId = Entity.UserId;
                        requirement.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest");
                    }

                    // This runs with the whole order on each iteration, so each call relinks the
                    // predecessor rows present at that moment to the same successor.
                    _managePredecessors(dbContext, Entity);
                    // Laminator rows are added to the job of the current row, taking its quantity
                    // and production date.
                    _manageLaminatorRows(dbContext, Entity, productionOrderRow);
                }

                int finalProductionOrderRowsCount = Entity.ProductionOrderRows.Where(x => !x.IsDeleted).Count();
                // The callback fires only on a new order that gained rows here, never on an
                // existing one.
                if (initialProductionOrderRowsCount != finalProductionOrderRowsCount && _callback != null)
                {
                    _callback();
                }
            }
            else
            {
                // On existing orders each live row's lot quantity is recomputed and its current
                // IsClosed value is applied again through the row model.
                foreach (ProductionOrderRow productionOrderRow in Entity.ProductionOrderRows.Where(x => !x.IsDeleted))
                {
                    ProductionOrderRowModel.UpdateProductionOrderRowLotsQuantity(productionOrderRow);
                    ProductionOrderRowModel.SetProductionOrderRowIsClosed(dbContext, productionOrderRow, productionOrderRow.IsClosed);
                }
            }

            // This runs on every save, new or existing, so each quote row linked to a sales row is
            // closed again with the positive closing code.
            foreach (SalesOrderRow item in Entity.SalesOrderRows.Where(x => !x.IsDeleted))
            {
                if (!item.QuoteRowId.IsNullOrZero())
                {
                    // The Include loads the quote's other rows for the loop below; First throws if
                    // the quote row id has no match.
                    var quoteRow = dbContext.QuoteRows.Include("Quote.QuoteRows").Where(x => x.Id == item.QuoteRowId).First();
                    quoteRow.IsClosed = true;
                    quoteRow.ClosingCodeId = QuoteRowModel.NewOrderPositiveClosingCodeId;

                    // Example: quote rows A (source, product 5), B (open, product 5) and C
                    // (product 7) leave B closed with the neutral code and C untouched.
                    foreach (var qr in quoteRow.Quote.QuoteRows.Where(x => !x.IsDeleted && !x.IsClosed && x.Id != quoteRow.Id && x.ProductId == quoteRow.ProductId))
                    {
                        qr.IsClosed = true;
                        qr.ClosingCodeId = QuoteRowModel.NewOrderNeutralClosingCodeId;
                    }

                    // Advance invoice rows of the quote row are moved onto this sales row before
                    // the save.
                    UpdateQuoteRowAdvanceInvoice(item.QuoteRowId.Value, item, dbContext);
                }
            }

            // Estimates are built before the entity is attached and saved, and excludeAfterSave
            // skips them together with the after-save chain.
            if (AppSettings.GetValue<bool>("Advanced.Orders.ShouldSaveEstimatesInOrderSave") && !excludeAfterSave)
            {
                _buildEstimates(dbContext);
            }

            // A detached order is added so SaveChanges inserts it; an order already tracked keeps
            // its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Orders.Add(Entity);
            }

            // A number is assigned only when the order has none. An explicit CounterId is used for
            // new orders only; every other case takes the table's counter for the order's series.
            if (string.IsNullOrEmpty(Entity.DocumentNumber))
            {
                if (Entity.IsNew)
                {
                    if (!CounterId.IsNullOrZero())
                    {
                        using (var counterModel = new CounterModel(CounterId.Value, dbContext))
                        {
                            Entity.DocumentNumber = _getFirstFreeDocumentNumber(() => counterModel.GetNextAvailableCode(), dbContext);
                        }
                    }
                    else
                    {
                        using (var counterModel = CountersViewModel.GetCounter(Table.Id, dbContext, Entity.SeriesId))
                        {
                            Entity.DocumentNumber = _getFirstFreeDocumentNumber(() => counterModel.GetNextAvailableCode(), dbContext);
                        }
                    }
                }
                else
                {
                    using (var counterModel = CountersViewModel.GetCounter(Table.Id, dbContext, Entity.SeriesId))
                    {
                        Entity.DocumentNumber = _getFirstFreeDocumentNumber(() => counterModel.GetNextAvailableCode(), dbContext);
                    }
                }
            }

            // These sets are taken before SaveChanges so they describe the rows as they stood
            // before this save; the sync and the insertion notice use them afterwards.
            bool shouldSendNotification = _shouldSendAdvancedInvoiceNotifications(Entity, out List<SalesOrderRow> salesOrderRows);
            List<int> productionOrderRowIds = Entity.ProductionOrderRows.Where(x => !x.IsNew).Select(x => x.Id).ToList();
            List<int> salesOrderRowIds = Entity.SalesOrderRows.Where(x => !x.IsNew).Select(x => x.Id).ToList();
            List<ProductionOrderRow> productionOrderRows = Entity.ProductionOrderRows.Where(x => x.IsNew).ToList();

            // SaveChanges returns the number of entries written to the database, and that number
            // decides whether the after-save work runs.
            var rowsAffected = dbContext.SaveChanges();
            // After-save work runs when SaveChanges reports at least one affected row, including
            // several rows for the order and its child rows. A count of zero returns a pair of
            // nulls and skips requirements, sync, notifications and customer blocking.
            if (rowsAffected > 0)
            {
                // With excludeAfterSave the order is still reported as saved, but none of the
                // steps below run.
                if (!excludeAfterSave)
                {
                    // This runs after the save so that the Id written onto each charge belongs to
                    // the saved sales row.
                    _populateSalesOrderRowsPriceHistoryAndManageCharges(dbContext);
                    CustomizedCode.OrderSaveAction(this, dbContext);
                    _manageCycleAfterStockRawMaterial(dbContext);
                    // Requirements are cleared and rebuilt from the saved production rows;
                    // overrideEditedRequirements decides whether edited ones may be replaced.
                    _buildOrderRequirement(overrideEditedRequirements);
                    OrderInterfacesHelper.SyncOrder(Entity, productionOrderRowIds, salesOrderRowIds, true);

                    if (shouldSendNotification)
                    {
                        _sendAdvancedInvoiceNotifications(salesOrderRows);
                    }

                    // When enabled, a customer whose computed risk is below zero is blocked
                    // straight after the order is saved.
                    bool shouldBlockCustomersWithRiskAfterOrderSave = AppSettings.GetValue<bool>("Advanced.Orders.ShouldBlockCustomersWithRiskAfterOrderSave");
                    if (shouldBlockCustomersWithRiskAfterOrderSave)
                    {
                        using (CustomerModel customerModel = new CustomerModel(Entity.CustomerId, dbContext))
                        {
                            // Example: a risk of -150 sets BlockId to the configured block type,
                            // while a risk of 0 leaves the customer as it is.
                            if (customerModel.Risk < 0)
                            {
                                var typeOfBlock = AppSettings.GetValue<int>("Advanced.Orders.TypeOfBlockForCustomerWithRiskAfterOrderSave");
                                customerModel.Entity.BlockId = typeOfBlock;
                                // The block is written in its own SaveChanges, after the main save
                                // has already succeeded.
                                dbContext.SaveChanges();
                            }
                        }
                    }

                    // The insertion notice needs a non-blank list of user ids in this setting; the
                    // helper parses that list.
                    if (!string.IsNullOrWhiteSpace(AppSettings.GetValue("Orders.UserIdsToNotifyOrderInsertion")))
                    {
                        _checkAndNotifyOrderInsertion(dbContext, productionOrderRows);
                    }
                }

                // Failed stays null on this path, while the split path returns empty lists
                // instead.
                return (Saved: new List<Database.Order>() { Entity }, Failed: null);
            }

            // _buildOrdersFromJobs counts a result with a null Saved list as a failed order.
            return (Saved: null, Failed: null);
        }

        /// <summary>
        /// Draws up to 10 codes and returns the first one that no other order uses, comparing
        /// trimmed values; a blank code is returned at once. After 10 collisions an eleventh code
        /// is drawn and returned without checking it. The code is returned as drawn, untrimmed.
        /// </summary>
        private string _getFirstFreeDocumentNumber(Func<string> getNextCode, ErpDatabaseContainer dbContext)
        {
            for (int attempt = 0; attempt < 10; attempt++)
            {
                string code = getNextCode();
                if (string.IsNullOrWhiteSpace(code)) return code;

                var trimmedCode = code.Trim();
                // Both sides are trimmed, so "100 " collides with an existing "100", and the
                // order's own row is excluded by its Id.
                bool hasOrder = dbContext.Orders.Any(x => x.Id != Entity.Id && x.DocumentNumber.Trim() == trimmedCode);
                if (!hasOrder) return code;
            }

            return getNextCode();
        }

        /// <summary>
        /// Checks if the estimate production row has a stock raw material machine and, if so, adds the stock raw material routings to the production order rows of the job.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        private void _manageCycleAfterStockRawMaterial(ErpDatabaseContainer dbContext)
        {
            // Adds stock raw material routings to the production rows of each job whose estimate
            // calls for them, and saves after each job.
            string corrugatedSheetMachineCode = AppSettings.GetValue("Estimates.CorrugatedSheetStockCuttingMachineCode");
            string foldingCartonMachineCode = AppSettings.GetValue("Estimates.FoldingCartonStockCuttingMachineCode");

            // When neither machine code is configured there is nothing to look for, so the method
            // returns before any query.
            if (string.IsNullOrEmpty(corrugatedSheetMachineCode) && string.IsNullOrEmpty(foldingCartonMachineCode))
            {
                return;
            }

            // FirstOrDefault gives 0 for a code that is missing or unknown, so the list below can
            // contain 0.
            int idStockCorrugatedSheetMachine = dbContext.Machines.Where(x => x.Code == corrugatedSheetMachineCode).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            int idStockFoldingCartonMachine = dbContext.Machines.Where(x => x.Code == foldingCartonMachineCode).Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
            List<int> stockMachines = new List<int>() { idStockCorrugatedSheetMachine, idStockFoldingCartonMachine };

            // Within each job, only the row with the lowest RowNumber decides whether the job gets
            // stock routings.
            foreach (var item in Entity.ProductionOrderRows.Where(x => !x.IsDeleted).GroupBy(x => x.JobNumber))
            {
                var productionOrderRow = item.OrderBy(x => x.RowNumber).First();

                // A job that already has a routing on a stock machine is skipped, which keeps a
                // later save from adding the routings a second time.
                if (productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Any(x => stockMachines.Contains((int)x.MachineId)))
                {
                    continue;
                }

                if (productionOrderRow.EstimateId.IsNullOrZero())
                {
                    continue;
                }

                EstimateParams estimateParams = null;

                if (!productionOrderRow.EstimateId.IsNullOrZero())
                {
                    // First throws when the estimate id matches no estimate; estimates with empty
                    // Params yield no parameters and the job is skipped.
                    var estimate = dbContext.Estimates.Where(x => x.Id == productionOrderRow.EstimateId).First();
                    if (!string.IsNullOrEmpty(estimate.Params))
                    {
                        estimateParams = EstimateHelper.ParseParamsToDTO(estimate.Params);
                    }
                }

                if (estimateParams is null)
                {
                    continue;
                }

                // The job is skipped unless at least one machine parameter is marked as a stock
                // raw material machine.
                if (!estimateParams.MachineParams.Any(x => x.IsStockRawMaterialMachine) == true)
                {
                    continue;
                }

                // All rows of the job get the routings, although only the first row's estimate was
                // checked.
                foreach (var i in item)
                {
                    _parseBomForStockRawMaterialMachine(estimateParams, i);
                }

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Adds one routing for each stock machine parameter, in Sequence order, then renumbers the
        /// row's live routings 1..n by RoutingSequence and then Sequence.
        /// </summary>
        private static void _parseBomForStockRawMaterialMachine(EstimateParams estimateParams, ProductionOrderRow productionOrderRow)
        {
            foreach (var item in estimateParams.MachineParams.OrderBy(x => x.Sequence).Where(x => x.IsStockRawMaterialMachine))
            {
                // A stock machine parameter that carries no folding-carton parameter switches the
                // row to the stock routings mode.
                if (item.EstimateFoldingCartonParam is null)
                {
                    productionOrderRow.ProductionOrderRowRoutingsModeId = ProductionOrderRowRoutingsModes.StockId;
                }

                productionOrderRow.ProductionOrderRowRoutings.Add(_getStockRawMaterialMachineProductionOrderRowRouting(item, productionOrderRow));
            }

            // Example: routings RS1/Seq1, RS2/Seq1 and a new RS1/Seq2 sort to RS1/1, RS1/2, RS2/1
            // and become Sequences 1, 2 and 3.
            int newSequence = 1;
            foreach (var item in productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).OrderBy(x => x.RoutingSequence).ThenBy(x => x.Sequence))
            {
                item.Sequence = newSequence;
                newSequence++;
            }
        }

        /// <summary>
        /// The new routing takes its machine, in and out numbers and both sequences from the
        /// parameter.
        /// </summary>
        private static ProductionOrderRowRouting _getStockRawMaterialMachineProductionOrderRowRouting(EstimateMachineParam estimateMachineParam, ProductionOrderRow productionOrderRow)
        {
            // Product groups are copied from the live routing with the lowest Sequence in the same
            // routing step; First throws when that step has no routing.
            var aux = productionOrderRow.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).Where(x => x.RoutingSequence == estimateMachineParam.RoutingSequence).OrderBy(x => x.Sequence).First();

            return new ProductionOrderRowRouting()
            {
                MachineId = estimateMachineParam.MachineId,
                NumberIn = estimateMachineParam.NumberIn,
                NumberOut = estimateMachineParam.NumberOut,
                ProductGroupIdIn = aux.ProductGroupIdIn,
                ProductGroupIdOut = aux.ProductGroupIdIn,
                RoutingSequence = estimateMachineParam.RoutingSequence,
                Sequence = estimateMachineParam.Sequence,
            };
        }

        /// <summary>
        /// Links the predecessor production order rows of a multi-bom order to their successor production order row.
        /// </summary>
        /// <param name="order">The saved order with multi-bom.</param>
        private void _managePredecessors(ErpDatabaseContainer dbContext, Order order)
        {
            // Orders without a multi-BOM id are left unchanged.
            if (!order.MultiBomId.IsNullOrZero())
            {
                // FirstOrDefault yields 0 when the multi-BOM is not found; wrapping it in int?
                // lets IsNullOrZero skip that case.
                int multiBomProductId = dbContext.MultiBoms.Where(x => x.Id == order.MultiBomId).Select(x => x.ProductId).FirstOrDefault();

                if (!new int?(multiBomProductId).IsNullOrZero())
                {
                    // The successor is the first live row that makes the multi-BOM's own product;
                    // with no such row nothing is linked.
                    var successorProductionOrderRow = order.ProductionOrderRows.Where(x => x.ProductId == multiBomProductId && !x.IsDeleted).FirstOrDefault();

                    if (successorProductionOrderRow != null)
                    {
                        List<int> productIds = dbContext.MultiBomComponents.Where(x => !x.IsDeleted).Where(x => x.MultiBomId == order.MultiBomId).Select(x => x.Bom.ProductId).ToList();
                        // Example: with component products 11 and 12 and successor product 10,
                        // live rows of products 11 and 12 that have an AppliedRatio are linked to
                        // the product 10 row.
                        var predecessorProductionOrderRows = order.ProductionOrderRows.Where(x => x.AppliedRatio.HasValue && x.ProductId != multiBomProductId && !x.IsDeleted && productIds.Contains(x.ProductId));

                        foreach (var predecessorProductionOrderRow in predecessorProductionOrderRows)
                        {
                            predecessorProductionOrderRow.SuccessorProductionOrderRow = successorProductionOrderRow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits a new order with several job numbers into one order per job: each takes the
        /// header of this order, the production rows of its job and the sales rows of the same row
        /// numbers, and is saved on its own.
        /// </summary>
        private (List<Database.Order> Saved, List<Database.Order> Failed) _buildOrdersFromJobs()
        {
            var saved = new List<Database.Order>();
            var failed = new List<Database.Order>();

            // Jobs are handled in JobNumber order; deleted rows are not grouped and stay on this
            // entity.
            foreach (var job in Entity.ProductionOrderRows.Where(x => !x.IsDeleted).GroupBy(x => x.JobNumber).OrderBy(x => x.Key).ToList())
            {
                // Only these header fields are copied onto each new order, including the Series
                // navigation next to its id.
                var order = new Order
                {
                    CustomerId = Entity.CustomerId,
                    InvoiceCustomerId = Entity.InvoiceCustomerId,
                    Date = Entity.Date,
                    UserId = Entity.UserId,
                    IsLocked = Entity.IsLocked,
                    SeriesId = Entity.SeriesId,
                    Series = Entity.Series,
                    TypeId = Entity.TypeId,
                    CustomerReference = Entity.CustomerReference,
                    CustomerReferenceDate = Entity.CustomerReferenceDate,
                    CustomerReferenceRow = Entity.CustomerReferenceRow,
                };

                // Sales rows follow a job when their RowNumber matches one of its production rows;
                // sales rows with no match stay on this entity.
                var rowNumbers = job.Select(x => x.RowNumber).ToList();
                foreach (var productionOrderRow in job.ToList())
                {
                    // Each row is removed from this order before it is attached to the new one, so
                    // it ends up in exactly one order's collection.
                    Entity.ProductionOrderRows.Remove(productionOrderRow);
                    productionOrderRow.Order = order;
                    order.ProductionOrderRows.Add(productionOrderRow);
                }
                foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => !x.IsDeleted && rowNumbers.Contains(x.RowNumber)).ToList())
                {
                    Entity.SalesOrderRows.Remove(salesOrderRow);
                    salesOrderRow.Order = order;
                    order.SalesOrderRows.Add(salesOrderRow);
                }

                // Each split order is saved in its own new context with this model's counter id;
                // an exception from a save ends the loop.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                using (var orderModel = new OrderModel(order))
                {
                    orderModel.CounterId = CounterId;
                    // The new order holds a single job number, so the recursive SaveMany does not
                    // split it again.
                    var result = orderModel.SaveMany(dbContext);
                    if (result.Saved != null)
                    {
                        saved.AddRange(result.Saved);
                    }
                    else
                    {
                        failed.Add(order);
                    }
                }
            }

            return (Saved: saved, Failed: failed);
        }

        /// <summary>
        /// A production row that a laminating machine makes from pre-printed sheets: the rows of
        /// the pre-printed products (the folding-carton materials of the laminating step of the
        /// row's BOM) that the order lacks are added to the row's job, for the row's quantity.
        /// </summary>
        private static void _manageLaminatorRows(ErpDatabaseContainer dbContext, Order order, ProductionOrderRow productionOrderRow)
        {
            // The setting gives the material type id that marks folding-carton materials.
            var foldingCartonMaterialId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton");
            // Collects the distinct folding-carton material products used by laminating-machine
            // steps of the row product's live BOM components.
            var prePrintedProductIds = dbContext.BomComponents
                .Where(x => !x.IsDeleted && x.Bom.ProductId == productionOrderRow.ProductId && !x.Bom.IsDeleted && x.BomRoutingId.HasValue && x.BomRouting.Machine.CanLaminate)
                .SelectMany(x => x.BomRouting.BomRoutingMaterials)
                .Where(x => !x.IsDeleted && x.MaterialTypeId == foldingCartonMaterialId)
                .Select(x => x.ProductId)
                .Distinct()
                .ToList();

            foreach (var productId in prePrintedProductIds)
            {
                // A product already present in the row's job is skipped, so repeated calls add no
                // duplicates.
                if (order.ProductionOrderRows.Any(x => !x.IsDeleted && x.JobNumber == productionOrderRow.JobNumber && x.ProductId == productId))
                {
                    continue;
                }

                // FirstOrDefault gives 0 when the product has no live BOM, and such a product gets
                // no row.
                var bomId = dbContext.Boms.Where(x => x.ProductId == productId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                if (bomId == 0)
                {
                    continue;
                }

                using (var bomModel = new BomModel(bomId, dbContext, BomModel.DefaultEditIncludes))
                {
                    // The row number is the highest in the order plus one, and the job row number
                    // is the highest in the job plus one; with 0, 1, 2 in use the next is 3, and
                    // an empty set gives 0.
                    var laminatorRow = BomModel.BuildProductionOrderRow(bomModel, dbContext,
                        order.ProductionOrderRows.Select(x => x.RowNumber).DefaultIfEmpty(-1).Max() + 1,
                        productionOrderRow.JobNumber,
                        order.ProductionOrderRows.Where(x => x.JobNumber == productionOrderRow.JobNumber).Select(x => x.JobRowNumber).DefaultIfEmpty(-1).Max() + 1,
                        productionOrderRow.Quantity, productionOrderRow.ProductionDate, true);
                    laminatorRow.OriginalQuantity = laminatorRow.Quantity;
                    // The new row is linked as a predecessor of the row that triggered it and
                    // keeps its quantity as the original quantity.
                    laminatorRow.SuccessorProductionOrderRow = productionOrderRow;
                    order.ProductionOrderRows.Add(laminatorRow);
                }
            }
        }

        /// <summary>
        /// The advance invoices made on a quote row follow it to the order: their rows are linked
        /// to the sales row that the quote row became.
        /// </summary>
        public static void UpdateQuoteRowAdvanceInvoice(int quoteRowId, SalesOrderRow salesOrderRow, ErpDatabaseContainer dbContext)
        {
            // Only rows not yet tied to a sales row are moved, so rows already linked keep their
            // link.
            var advanceInvoiceRows = dbContext.ProductTransactionRows
                .Where(x => !x.IsDeleted && x.QuoteRowId == quoteRowId && x.SalesOrderRowId == null && x.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument)
                .ToList();

            foreach (var advanceInvoiceRow in advanceInvoiceRows)
            {
                advanceInvoiceRow.SalesOrderRow = salesOrderRow;
            }
        }

        /// <summary>
        /// The sales rows of the order that move to on-order advance invoicing (the sheets order
        /// row's rule); true when there is any.
        /// </summary>
        private static bool _shouldSendAdvancedInvoiceNotifications(Order order, out List<SalesOrderRow> salesOrderRows)
        {
            // The rule on each live sales row comes from the sheets order row model.
            salesOrderRows = order.SalesOrderRows.Where(x => !x.IsDeleted).Where(DynaSheetsOrderRowModel._shouldSendAdvancedInvoiceNotifications).ToList();
            return salesOrderRows.Any();
        }

        private static void _sendAdvancedInvoiceNotifications(List<SalesOrderRow> salesOrderRows)
        {
            foreach (var salesOrderRow in salesOrderRows)
            {
                DynaSheetsOrderRowModel.SendAdvancedInvoiceNotifications(salesOrderRow);
            }
        }

        /// <summary>
        /// After the save: each sales row's price goes into its price history (as the sheets order
        /// row does), and the charges made on the quote row it comes from are linked to it.
        /// </summary>
        private void _populateSalesOrderRowsPriceHistoryAndManageCharges(ErpDatabaseContainer dbContext)
        {
            // The rows are copied to a list before any history or charges are written.
            foreach (var salesOrderRow in Entity.SalesOrderRows.Where(x => !x.IsDeleted).ToList())
            {
                DynaSheetsOrderRowModel.UpdatePriceHistory(dbContext, salesOrderRow, salesOrderRow.Price);

                if (!salesOrderRow.QuoteRowId.IsNullOrZero())
                {
                    // Only charges of the same quote row that are still without a sales row are
                    // moved onto this one.
                    var charges = dbContext.Charges.Where(x => !x.IsDeleted && x.QuoteRowId == salesOrderRow.QuoteRowId && x.SalesOrderRowId == null).ToList();
                    foreach (var charge in charges)
                    {
                        charge.SalesOrderRowId = salesOrderRow.Id;
                    }
                }
            }

            // One SaveChanges writes the price history and charge links after the main save.
            dbContext.SaveChanges();
        }

        /// <summary>
        /// The requirements of the order's production rows are made again: the old ones are
        /// cleared (edited ones only when they may be overridden) and, when that is allowed, built
        /// anew.
        /// </summary>
        private void _buildOrderRequirement(bool overrideEditedRequirements)
        {
            var productionOrderRows = Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList();
            // An order without live production rows keeps its requirements unchanged.
            if (!productionOrderRows.Any())
            {
                return;
            }

            // Building runs only when clearing reports true; otherwise the existing requirements
            // stay in place.
            if (RequirementModel.ClearRequirements(productionOrderRows, overrideEditedRequirements))
            {
                RequirementModel.BuildRequirements(productionOrderRows);
            }
        }

        /// <summary>
        /// Tells the users of the setting "Orders.UserIdsToNotifyOrderInsertion" (ids separated by
        /// ';' or ',') that the order got new production rows.
        /// </summary>
        private void _checkAndNotifyOrderInsertion(ErpDatabaseContainer dbContext, List<ProductionOrderRow> productionOrderRows)
        {
            // Only production rows that were new before the save trigger the notice.
            if (!productionOrderRows.Any())
            {
                return;
            }

            // Example: "3; 7,x,3" gives 3 and 7, because ids that do not parse become 0, which is
            // dropped, and duplicates are removed.
            var userIds = AppSettings.GetValue("Orders.UserIdsToNotifyOrderInsertion")
                .Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(x => int.TryParse(x.Trim(), out int id) ? id : 0)
                .Where(x => x != 0)
                .Distinct()
                .ToList();

            // Only users that are not deleted receive the notice, one notification each.
            using (UserModel userModel = new UserModel())
            foreach (var user in userModel.GetEntities(x => !x.isDeleted && userIds.Contains(x.Id)))
            {
                NotificationManager.SendNotification(
                    1,
                    user.Id,
                    Properties.Resources.Orders_NotifyOrderInsertion_Subject,
                    $"{Entity.DocumentNumber}: {Properties.Resources.Orders_NotifyOrderInsertion_Text}",
                    false);
            }
        }

        /// <summary>
        /// An estimate of the product's BOM for the order's customer and date (as the sheets order
        /// row builds it); null when the product has no BOM.
        /// </summary>
        private int? _buildEstimateAndGetId(ErpDatabaseContainer dbContext, bool isMarketed, int productId, decimal quantity, decimal? price, int? measureUnitId, int? destinationId, int? trayAssemblySupplierId)
        {
            // FirstOrDefault yields 0 when the product has no BOM, and the int? cast lets
            // IsNullOrZero return null for that case.
            var bomId = dbContext.Boms.Where(x => x.ProductId == productId).Select(x => x.Id).FirstOrDefault();
            if (((int?)bomId).IsNullOrZero())
            {
                return null;
            }

            // The estimate uses the order's customer and date together with the quantity, price
            // and unit passed in.
            return EstimateModel.BuildEstimateAndGetId(isMarketed, bomId, quantity, Entity.CustomerId, Entity.Date, price, measureUnitId, destinationId, trayAssemblySupplierId);
        }
    }
}
