/*
 * Turns a return into a copy of an earlier outbound transaction that the user picks, then saves
 * the copied rows. The user picks one outbound transaction from a filtered search list. Its header
 * values and rows are copied onto the transaction passed in, and the copies are linked back to
 * their originals. When the deposit handles UDCs, the pallets on those rows are copied too and
 * moved back to a location in the deposit. The return value holds the ids of the new rows, or null
 * if nothing is picked or the later-movements check stops the return.
 */
namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    using ERP.Core.Helpers;
    using ERP.Core.Models;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities.MathExtensions;
    using MahApps.Metro.Controls.Dialogs;

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Windows;

    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// sourceProductTransaction must already have its Id, because every copied row is given
        /// that Id as its parent. The rows and pallets are saved in one SaveChangesAsync call, and
        /// the pallet updates are saved afterwards in a second context.
        /// </summary>
        public async new Task<List<int>> Save(
            Window window,
            ErpDatabaseContainer dbContext,
            ProductTransaction sourceProductTransaction,
            bool isTransactionTypeUdcHandled)
        {
            var productTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(window as UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow);
            // Only transactions whose type has the outbound treatment can be picked as the origin
            // of a return.
            productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);
            // IssueDate wins over DocumentDate when it is set, and the time of day is dropped, so
            // the picker offers transactions dated up to that day.
            var documentDate = (sourceProductTransaction.IssueDate ?? sourceProductTransaction.DocumentDate).Date;
            productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.DocumentDate <= documentDate);
            // Customer takes precedence over supplier; when both are null or zero, the list is not
            // filtered by party at all.
            if (!sourceProductTransaction.CustomerId.IsNullOrZero())
            {
                productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId != null && x.CustomerId == sourceProductTransaction.CustomerId);
            }
            else if (!sourceProductTransaction.SupplierId.IsNullOrZero())
            {
                productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId != null && x.SupplierId == sourceProductTransaction.SupplierId);
            }

            var productTransactionId = await productTransactionsSearchListViewModel.SelectItem();
            // A null or zero result means nothing was picked, and control falls to the final
            // return null.
            if (!((int?)productTransactionId).IsNullOrZero())
            {
                // When this check reports true, the method returns null before any header or row
                // has been changed.
                if (await CheckReturnLaterMovements(productTransactionId, dbContext))
                {
                    return null;
                }

                var sourceProductTransaction2 =
                    await dbContext.ProductTransactions.AsNoTracking().FirstAsync(
                        x => x.Id == productTransactionId);
                // Link the return to the picked transaction, and take over its header values so
                // the return matches the original document.
                sourceProductTransaction.LinkedProductTransactionId = productTransactionId;
                sourceProductTransaction.DestinationId = sourceProductTransaction2.DestinationId;
                sourceProductTransaction.PlantId = sourceProductTransaction2.PlantId;
                sourceProductTransaction.CarriageTypeId = sourceProductTransaction2.CarriageTypeId;
                sourceProductTransaction.TransportTypeId = sourceProductTransaction2.TransportTypeId;
                sourceProductTransaction.PaymentMethodId = sourceProductTransaction2.PaymentMethodId;
                sourceProductTransaction.DeadlineId = sourceProductTransaction2.DeadlineId;
                sourceProductTransaction.CurrencyId = sourceProductTransaction2.CurrencyId;
                sourceProductTransaction.SalesAgentId = sourceProductTransaction2.SalesAgentId;
                sourceProductTransaction.SalesAgent2Id = sourceProductTransaction2.SalesAgent2Id;
                sourceProductTransaction.Discount1 = sourceProductTransaction2.Discount1;
                sourceProductTransaction.Discount2 = sourceProductTransaction2.Discount2;

                var productTransactionRows = new List<ProductTransactionRow>();
                var palletIds = new List<int>();
                // UDC handling needs both the transaction type flag and the deposit's own
                // IsUdcHandled. FirstAsync throws if DepositId matches no deposit.
                var isUdcHandled = isTransactionTypeUdcHandled;
                if (isUdcHandled)
                {
                    isUdcHandled = await dbContext.Deposits.Where(x => x.Id == sourceProductTransaction.DepositId).Select(x => x.IsUdcHandled).FirstAsync();
                }

                if (isUdcHandled)
                {
                    // Pallets are loaded only in the UDC case, because only that branch copies
                    // them.
                    productTransactionRows = await dbContext.ProductTransactionRows
                        .AsNoTracking()
                        .Include(x => x.ProductTransactionRowPallets)
                        .Where(
                            x =>
                                x.ProductTransactionId == productTransactionId
                                && !x.IsDeleted).ToListAsync();
                }
                else
                {
                    productTransactionRows = await dbContext.ProductTransactionRows
                        .AsNoTracking()
                        .Where(
                            x =>
                                x.ProductTransactionId == productTransactionId
                                && !x.IsDeleted).ToListAsync();
                }

                foreach (var sourceProductTransactionRow in productTransactionRows)
                {
                    // The rows were read with AsNoTracking, so each one can be reused as a new
                    // entity. For example, row 57 keeps 57 as its LinkedProductTransactionRowId,
                    // and Id 0 makes it an insert under the return.
                    var productTransactionRow = sourceProductTransactionRow;

                    productTransactionRow.LinkedProductTransactionRowId = productTransactionRow.Id;
                    productTransactionRow.Id = 0;
                    productTransactionRow.ProductTransactionId = sourceProductTransaction.Id;
                    productTransactionRow.ReturnType = ReturnType.NoneReturn;

                    // A production order row is only looked for when the row came from a delivery
                    // and has none yet.
                    if (!productTransactionRow.DeliveryId.IsNullOrZero() &&
                        productTransactionRow.ProductionOrderRowId.IsNullOrZero())
                    {
                        var delivery = await dbContext.Deliveries.AsNoTracking().Include(x => x.SalesOrderRow.Order)
                            .FirstAsync(x => x.Id == productTransactionRow.DeliveryId);
                        // The search runs only when the delivery's sales order is locked. It looks
                        // for a production order row whose ProductionOrderId equals the
                        // SalesOrderId and whose row number matches. DefaultIfEmpty yields 0 when
                        // there is no match, and the row is then left unchanged.
                        if (!delivery.SalesOrderRowId.IsNullOrZero() && delivery.SalesOrderRow.Order.IsLocked)
                        {
                            var productionOrderRowId = await dbContext.ProductionOrderRows.AsNoTracking()
                                .Where(
                                    x =>
                                        x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId &&
                                        x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted)
                                .Select(x => x.Id).DefaultIfEmpty().FirstAsync();
                            if (!((int?)productionOrderRowId).IsNullOrZero())
                            {
                                productTransactionRow.ProductionOrderRowId = productionOrderRowId;
                            }
                        }
                    }

                    // The row is added before its ReturnType is set to DetailedReturn. The change
                    // still reaches the insert, because it is made on the same object.
                    dbContext.ProductTransactionRows.Add(productTransactionRow);

                    if (isUdcHandled)
                    {
                        productTransactionRow.ReturnType = ReturnType.DetailedReturn;

                        foreach (var productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                        {
                            // Each non-deleted pallet becomes a new record. The zero foreign key
                            // is only a placeholder; the ProductTransactionRow navigation lets the
                            // save fill in the new row's key.
                            productTransactionRowPallet.Id = 0;
                            productTransactionRowPallet.ProductTransactionRowId = 0;
                            productTransactionRowPallet.ProductTransactionRow = productTransactionRow;

                            dbContext.ProductTransactionRowPallets.Add(productTransactionRowPallet);

                            // The PalletIds are collected so the pallets themselves can be updated
                            // after the save.
                            palletIds.Add(productTransactionRowPallet.PalletId);
                        }
                    }
                }

                // This one save inserts every row and pallet record and fills in their generated
                // Ids, which the final return then reports.
                await dbContext.SaveChangesAsync();

                if (isUdcHandled)
                {
                    // The deposit's default inbound location is used when it is set. Otherwise the
                    // first non-deleted location is used, and 0 when the deposit has none.
                    var depositLocationId = dbContext.Deposits.Include(x => x.DepositLocations)
                        .Where(x => x.Id == sourceProductTransaction.DepositId)
                        .AsNoTracking()
                        .First().DefaultInboundLocationId ?? 0;

                    if (depositLocationId == 0)
                    {
                        depositLocationId = dbContext.Deposits.Include(x => x.DepositLocations)
                            .Where(x => x.Id == sourceProductTransaction.DepositId)
                            .AsNoTracking()
                            .First().DepositLocations.Where(y => !y.IsDeleted).Select(x => x.Id)
                            .DefaultIfEmpty().First();
                    }

                    // The pallets are changed through a separate context, so that save is
                    // independent of the one above.
                    using (var dbContext2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var pallets = await dbContext2.Pallets
                            .Where(x => palletIds.Contains(x.Id)
                                        && !x.IsDeleted).ToListAsync();

                        foreach (var pallet in pallets)
                        {
                            // The pallets are made available again: they are detached from the
                            // outbound row, marked as not downloaded, and placed at the chosen
                            // location.
                            pallet.OutboundProductTransactionRowId = null;
                            pallet.HasBeenDownloaded = false;
                            pallet.DepositLocationId = depositLocationId;
                        }

                        await dbContext2.SaveChangesAsync();
                    }
                }

                // These are the Ids of the newly inserted rows, not the originals, because the
                // save replaced the zeroed Ids.
                return productTransactionRows.Select(x => x.Id).ToList();
            }

            return null;
        }
    }
}
