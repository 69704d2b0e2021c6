/*
 * Builds the stock-alert list for one product. It reads every stock row that the
 * GetProductionOrderRowStock database function returns for the product and drops the row passed
 * in. It then runs separate lookups, keyed by production order row id, for the matching locked
 * sales order row, the closed flags and the pallet quantity shipped through transformation
 * treatment. These are joined in memory into view-model items, which are filtered to positive
 * stock and sorted. The first overload opens its own context and delegates to the second.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.ProductionOrderRowsStockAlert
{
    public static class ProductionOrderRowsStockAlertUtilsViewModel
    {
        public static async Task<List<ProductionOrderRowsStockAlertItemViewModel>> GetProductProductionOrderRowsWithStock(
            int? productionOrderRowId,
            int productId,
            CancellationToken _currentCancellationToken)
        {
            // The context is disposed only after the awaited query has finished, so every lookup
            // runs against an open connection.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = await GetProductProductionOrderRowsWithStock(productionOrderRowId, productId, dbContext, _currentCancellationToken);
                return result;
            }
        }

        /// <summary>
        /// Uses the caller's context and leaves disposing it to the caller.
        /// </summary>
        public static async Task<List<ProductionOrderRowsStockAlertItemViewModel>> GetProductProductionOrderRowsWithStock(
            int? productionOrderRowId,
            int productId,
            ErpDatabaseContainer dbContext,
            CancellationToken _currentCancellationToken)
        {
            // The function result is materialized here, so the row exclusion and id projection
            // below run in memory.
            var funcResult = await dbContext.GetProductionOrderRowStock(null, productId, null, null, false, true, null, null).ToListAsync(_currentCancellationToken);
            // Removes the row being edited. When productionOrderRowId is null, only rows with a
            // null id are removed, because null != null is false.
            funcResult = funcResult.Where(x => x.ProductionOrderRowId != productionOrderRowId).ToList();
            // GetValueOrDefault maps a null id to 0.
            var funcResultIds = funcResult.Select(item => item.ProductionOrderRowId.GetValueOrDefault()).ToList();

            // Maps each row id to the first non-deleted sales order row on the same order, with
            // the same row number, whose order is locked. DefaultIfEmpty(0) yields 0 when there is
            // no match, and that 0 later means not locked.
            var isSalesOrderRowIdsList = await dbContext.ProductionOrderRows.
                Where(x => funcResultIds.Contains(x.Id)).
                Select(x => new { x.Id, SalesOrderRowId = x.Order.SalesOrderRows.Where(sor => !sor.IsDeleted && sor.RowNumber == x.RowNumber && sor.Order.IsLocked).Select(sor => sor.Id).DefaultIfEmpty(0).FirstOrDefault() }).
                ToDictionaryAsync(x => x.Id, x => x.SalesOrderRowId, _currentCancellationToken);

            var isProductionOrderRowClosedList = await dbContext.ProductionOrderRows.
                Where(x => funcResultIds.Contains(x.Id)).
                Select(x => new { x.Id, x.IsClosed }).
                ToDictionaryAsync(x => x.Id, y => y.IsClosed, _currentCancellationToken);

            // Uses the same match as above, but defaults to true. A row with no locked sales order
            // row therefore counts as sales-closed.
            var isSalesOrderRowClosedList = await dbContext.ProductionOrderRows.
                Where(x => funcResultIds.Contains(x.Id)).
                Select(x => new { x.Id, IsClosed = x.Order.SalesOrderRows.Where(sor => !sor.IsDeleted && sor.RowNumber == x.RowNumber && sor.Order.IsLocked).Select(sor => sor.IsClosed).DefaultIfEmpty(true).FirstOrDefault() }).
                ToDictionaryAsync(x => x.Id, y => y.IsClosed, _currentCancellationToken);

            // Sums Quantity per row over downloaded, non-deleted pallets whose outbound
            // transaction has the transformation treatment type. Key.Value cannot fail because
            // null row ids are filtered out.
            var shippedPalletQuantityList = await dbContext.Pallets.Where(x => x.ProductionOrderRowId != null && funcResultIds.Contains(x.ProductionOrderRowId.Value) &&
                                                                       x.OutboundProductTransactionRowId != null && x.OutboundProductTransactionRow.ProductTransaction.TransactionTypeId == ERP.Core.Models.DynaTransactionTypeModel.TransformationTreatmentId &&
                                                                       x.HasBeenDownloaded && !x.IsDeleted).
                Select(x => new { x.ProductionOrderRowId, x.Quantity }).
                GroupBy(x => x.ProductionOrderRowId).
                ToDictionaryAsync(x => x.Key.Value, group => group.Select(x => x.Quantity).ToList().Sum(), _currentCancellationToken);

            // Rows without such pallets get 0, so the indexer lookup below finds a key for every
            // id.
            var funcResultIdsNotIntoDictionary = funcResultIds.Where(x => !shippedPalletQuantityList.Any(sprp => sprp.Key == x)).ToList();
            foreach (var item in funcResultIdsNotIntoDictionary)
                shippedPalletQuantityList.Add(item, 0);

            // Every indexer assumes the id is present in each dictionary, because all of them were
            // built from funcResultIds.
            var orderedResult = funcResult.Select(x => new
            {
                productionOrderRowId = x.ProductionOrderRowId.Value,
                salesOrderRowId = isSalesOrderRowIdsList[x.ProductionOrderRowId.Value],
                item = x,
                isLocked = isSalesOrderRowIdsList[x.ProductionOrderRowId.Value] != 0,
                isProductionOrderRowClosed = isProductionOrderRowClosedList[x.ProductionOrderRowId.Value],
                isSalesOrderRowClosed = isSalesOrderRowClosedList[x.ProductionOrderRowId.Value],
                shippedPalletQuantityList = shippedPalletQuantityList[x.ProductionOrderRowId.Value]
            }).
            Select(x => new ProductionOrderRowsStockAlertItemViewModel(x.productionOrderRowId, x.salesOrderRowId, x.item, x.isLocked, x.isProductionOrderRowClosed, x.isSalesOrderRowClosed, x.shippedPalletQuantityList)).ToList();

            // The sort key is true for a closed production row that is either unlocked or has a
            // closed sales row. For example, a closed row with no locked sales row sorts first,
            // while a closed row whose locked sales row is open sorts later. The sort is stable,
            // so ties keep the function's order.
            var result = orderedResult.Where(x => x.Stock > 0).OrderByDescending(x => x.IsProductionOrderRowClosed && (!x.IsLocked || (x.IsLocked && x.IsSalesOrderRowClosed))).ToList();

            return result;
        }

    }
}
