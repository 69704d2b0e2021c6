/*
 * Before the order row list is rebuilt, works out for each row in Items how many of its units are
 * covered and how many remain pending, and notes its latest supplier purchase order. A product
 * summary view, loaded once for all item ids, holds pending units per product. Its entries are
 * reduced in memory as rows are covered, so rows earlier in Items use up coverage before later
 * rows of the same product. Every processed row is then removed from Items on the UI thread, and
 * base.CreateList builds the result.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.OrderRowsViews
{
    public partial class OrderRowsViewListViewModel : BaseViewListViewModel<OrderRowItem>
    {
        public override async Task<IQueryable<OrderRowItem>> CreateList()
        {
            IOutgoingSummaryView defaultGroupByProductSummaryView = new DefaultGroupByProductSummaryView();
            // The summary is built from the ids of the rows now in Items, so it has to be loaded
            // before any of them are removed.
            defaultGroupByProductSummaryView.FromProductionOrderRowsIds = Items.Select(x => x.Id).ToList();
            var _defaultProductionOrderRowsSummaryViews = defaultGroupByProductSummaryView.Entities.ToList();

            var includeProcessingInRequirements = false;
            var availableQuantity = 0.00M;
            var requirements = 0.00M;

            var itemsToRemove = new List<OrderRowItem>();
            var mostRecentPurchaseOrder = default(PurchaseOrderRow);

            foreach (var productionOrderRow in Items)
            {
                // When there is invoice quantity to transfer and the row is transferable, that
                // quantity is recorded as delayed.
                if (productionOrderRow.InvoiceToTransfer > 0 && productionOrderRow.Transferable > 0)
                {
                    productionOrderRow.DelayedQuantity = productionOrderRow.InvoiceToTransfer;
                }

                // Finds the latest non-deleted purchase order row for the product at the row's
                // destination deposit, by newest order date and then highest row number, leaving
                // out orders in the listed statuses. If none is found, the next query repeats the
                // search across all deposits.
                mostRecentPurchaseOrder = DbContext.PurchaseOrderRows
                    .Where(x => x.ProductId == productionOrderRow.ProductId && x.DestinationDepositId == productionOrderRow.DestinationDepositId && !new int[] { 18, 25, 29, 31, 32, 36 }.Contains(x.PurchaseOrder.StatusId) && !x.IsDeleted)
                    .OrderByDescending(x => x.PurchaseOrder.PurchaseOrderDate).ThenByDescending(x => x.RowNumber)
                    .FirstOrDefault();
                mostRecentPurchaseOrder = mostRecentPurchaseOrder == null ? DbContext.PurchaseOrderRows
                    .Where(x => x.ProductId == productionOrderRow.ProductId && !new int[] { 18, 25, 29, 31, 32, 36 }.Contains(x.PurchaseOrder.StatusId) && !x.IsDeleted)
                    .OrderByDescending(x => x.PurchaseOrder.PurchaseOrderDate).ThenByDescending(x => x.RowNumber)
                    .FirstOrDefault() : mostRecentPurchaseOrder;

                // Existing notes are kept; the purchase order notes only fill an empty field.
                productionOrderRow.Notes = string.IsNullOrEmpty(productionOrderRow.Notes) ? mostRecentPurchaseOrder?.Notes : productionOrderRow.Notes;
                // A line break is added only when OrderInfo already has text, and the customer
                // order number part only when that number is set.
                productionOrderRow.OrderInfo += $"{(string.IsNullOrEmpty(productionOrderRow.OrderInfo) ? "" : Environment.NewLine)}{(mostRecentPurchaseOrder != null ? $"Últ. OA{(mostRecentPurchaseOrder.PurchaseOrder.CustomerOrderNumber != null ? $" cli. número {mostRecentPurchaseOrder.PurchaseOrder.CustomerOrderNumber} y" : "")} fecha {((DateTime)mostRecentPurchaseOrder.PurchaseOrder.PurchaseOrderDate).ToShortDateString()}" : "Sin pedido de compra a proveedor")}";

                includeProcessingInRequirements = !productionOrderRow.Entity.MountAutomatically;
                // First positive pending quantity for the same product in the summary, or zero
                // when there is none; it counts only for rows not mounted automatically.
                requirements = _defaultProductionOrderRowsSummaryViews.Where(x => x.ProductId == productionOrderRow.ProductId && x.PendingUnits > 0).Select(x => x.PendingUnits).FirstOrDefault();
                // Confirmed purchases and sales offers count only once the desired production date
                // has passed.
                var auxdispo = productionOrderRow.Stock +
                   productionOrderRow.Requirements +
                  (DateTime.Now >= productionOrderRow.ProductionDesiredDate ? productionOrderRow.ConfirmedPurchasesOrder + productionOrderRow.SalesOffer : 0) +
                   productionOrderRow.RawMaterial +
                   productionOrderRow.Outpatient +
                   productionOrderRow.Processing +
                   productionOrderRow.OrderedReservations +
                   (includeProcessingInRequirements ? requirements : 0);
                // Example: Units 10 and Stock 12 give 10. Units 10, Stock 4 and a total of 7 give
                // 7, so PendingPIR is 3. If the total is not positive, the stock is used, and a
                // negative stock is clamped to 0 below.
                availableQuantity = productionOrderRow.Stock >= productionOrderRow.Units ? productionOrderRow.Units :
                    auxdispo > 0 ? auxdispo :
                    productionOrderRow.Stock;

                productionOrderRow.AvailableQuantity = availableQuantity < 0 ? 0 : availableQuantity;
                productionOrderRow.PendingPIR = productionOrderRow.Units - productionOrderRow.AvailableQuantity <= 0 ? 0 : productionOrderRow.Units - productionOrderRow.AvailableQuantity;

                // Queued before the check below, so fully covered rows are removed too; removal
                // waits until after the loop because Items is being enumerated.
                itemsToRemove.Add(productionOrderRow);

                if (productionOrderRow.AvailableQuantity == productionOrderRow.Units) continue;

                requirements -= productionOrderRow.PendingUnits;
                foreach (var productionOrderRowSummaryView in _defaultProductionOrderRowsSummaryViews.Where(x => x.ProductId == productionOrderRow.ProductId))
                {
                    // Subtracts the smaller of the available quantity and the entry's pending
                    // units, so the entry never goes below zero here: 5 pending and 7 available
                    // leave 0, while 9 pending leave 2.
                    productionOrderRowSummaryView.PendingUnits -= availableQuantity > productionOrderRowSummaryView.PendingUnits ? productionOrderRowSummaryView.PendingUnits : availableQuantity;

                    if (productionOrderRowSummaryView.PendingUnits != 0 || productionOrderRowSummaryView.SubProductId == null) continue;

                    // Only an exhausted entry with a sub-product reaches this point. That
                    // sub-product's mount flag and pending units decide whether requirements
                    // count, and its positive coverage total is subtracted before the result is
                    // clamped at 0.
                    includeProcessingInRequirements = !DbContext.Products.Where(x => x.Id == productionOrderRowSummaryView.SubProductId).Select(x => x.MountAutomatically).FirstOrDefault();
                    requirements = _defaultProductionOrderRowsSummaryViews.Where(x => x.ProductId == productionOrderRowSummaryView.SubProductId && x.PendingUnits > 0).Select(x => x.PendingUnits).FirstOrDefault();
                    productionOrderRowSummaryView.PendingUnits -= productionOrderRowSummaryView.Stock + productionOrderRowSummaryView.RawMaterial + productionOrderRowSummaryView.Outpatient + productionOrderRowSummaryView.OrderedReservations + (includeProcessingInRequirements ? requirements : 0) > 0
                        ? productionOrderRowSummaryView.Stock + productionOrderRowSummaryView.RawMaterial + productionOrderRowSummaryView.Outpatient + productionOrderRowSummaryView.OrderedReservations + (includeProcessingInRequirements ? requirements : 0)
                        : 0;
                    productionOrderRowSummaryView.PendingUnits = productionOrderRowSummaryView.PendingUnits < 0 ? 0 : productionOrderRowSummaryView.PendingUnits;
                }
            }

            foreach (var itemToRemove in itemsToRemove)
            {
                // Each removal is dispatched to the UI thread one at a time.
                Execute.OnUIThread(() => Items.Remove(itemToRemove));
            }

            return await base.CreateList();
        }
    }
}
