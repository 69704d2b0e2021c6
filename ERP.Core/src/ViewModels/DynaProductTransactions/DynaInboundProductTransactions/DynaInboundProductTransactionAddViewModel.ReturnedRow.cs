/*
 * Lets the user pick an earlier outbound transaction row and copies it into the given transaction
 * as a return row that links back to the original. The search list is filtered by outbound
 * treatment and document date, and also by customer or supplier when one is set. The chosen row is
 * checked for later movements, reloaded untracked and inserted as a new row. When the deposit
 * handles UDCs, the row's pallet rows are copied too, and its pallets are moved back into a
 * location of that deposit through a second context. The new row's id is returned, or null when
 * nothing is added.
 */
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using static ERP.Domain.DatabaseContextManager;
using System.Data.Entity.Migrations;
using ERP.Core.Helpers;
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;
using ERP.Core.ViewModels.Customers;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Core.ViewModels.Pallets;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Converters;
using System.Data.Entity.Core.Objects;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Data.Common;
using System.Security.Permissions;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.ViewModels.Dialogs;
using System.Drawing.Imaging;
using System.ComponentModel.DataAnnotations;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Domain.Extensions;
using Newtonsoft.Json;
using System.Net.Http;
using Humanizer;
using MongoDB.Bson.Serialization;
using System.Runtime.CompilerServices;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel,
        ProductTransaction>
    {
        /// <summary>
        /// Returns null when the user picks no row or when CheckRowReturnLaterMovements reports
        /// true. Otherwise it returns the id of the inserted copy, which exists only after
        /// SaveChangesAsync runs.
        /// </summary>
        public static async Task<int?> AddReturnedProductTransactionRow(ProductTransaction sourceProductTransaction, Window window,
            ErpDatabaseContainer dbContext, bool isTransactionTypeUdcHandled)
        {
            var dynaSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(window as UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow);
            dynaSearchListViewModel.DefaultWhereExpressions.Add(x =>
                x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
            );
            // IssueDate is preferred over DocumentDate, and .Date drops the time part, so an issue
            // at 15:30 is compared as midnight of that same day.
            var documentDate = (sourceProductTransaction!.IssueDate ?? sourceProductTransaction!.DocumentDate).Date;
            dynaSearchListViewModel.DefaultWhereExpressions.Add(x=> x.DocumentDate <= documentDate);
            // The customer filter wins; the supplier filter is used only when no customer is set,
            // and with neither set no counterparty filter is added.
            if (!MathExtensions.IsNullOrZero(sourceProductTransaction!.CustomerId))
            {
                dynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId != null && x.CustomerId == sourceProductTransaction!.CustomerId);
            }
            else if (!MathExtensions.IsNullOrZero(sourceProductTransaction!.SupplierId))
            {
                dynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId != null && x.SupplierId == sourceProductTransaction!.SupplierId);
            }
            // A zero result is treated as no selection and ends the method with null.
            int productTransactionRowId = await dynaSearchListViewModel.SelectItem();
            if (!MathExtensions.IsNullOrZero(productTransactionRowId))
            {
                // Nothing has been added or saved yet, so returning here leaves the database
                // unchanged.
                if (await CheckRowReturnLaterMovements(productTransactionRowId, dbContext) == true)
                    return null;
                ProductTransactionRow? productTransactionRow;
                // The deposit is queried only when the caller's flag is true, because &&
                // short-circuits; FirstAsync throws if the deposit id matches no record.
                bool isUdcHandled = isTransactionTypeUdcHandled &&
                                    await dbContext!.Deposits.Where(x => x.Id == sourceProductTransaction.DepositId)
                                                             .Select( x => x.IsUdcHandled).FirstAsync();
                // Pallet rows are loaded only in the UDC case, where they are copied below.
                if (isUdcHandled)
                    productTransactionRow = await dbContext!.ProductTransactionRows.Where(x => x.Id == productTransactionRowId && !x.IsDeleted)
                                                            .Include(x=> x.ProductTransactionRowPallets)
                                                            .AsNoTracking()
                                                            .FirstAsync();
                else
                    productTransactionRow = await dbContext!.ProductTransactionRows.Where(x => x.Id == productTransactionRowId && !x.IsDeleted)
                                                            .AsNoTracking()
                                                            .FirstAsync();
                // The row is untracked, so giving it Id 0 and adding it makes the context insert a
                // new record with the copied values. The original id must be stored in the link
                // before it is overwritten.
                productTransactionRow!.LinkedProductTransactionRowId = productTransactionRow.Id;
                productTransactionRow!.Id = 0;
                productTransactionRow!.ProductTransactionId = sourceProductTransaction.Id;
                productTransactionRow.ReturnType = ReturnType.LaterMovement;
                // Numbering counts the saved rows of the target transaction that match this row's
                // pallet-movement flag. For example, with 3 such rows the new row gets number 4.
                productTransactionRow.RowNumber = (await dbContext.ProductTransactionRows.CountAsync(x => x.ProductTransactionId == sourceProductTransaction.Id &&
                                                                                                          x.IsPalletMovement == productTransactionRow.IsPalletMovement)) + 1;
                dbContext.ProductTransactionRows.Add(productTransactionRow);
                // A production order row is looked up only for rows that have a delivery but no
                // production order row yet.
                if (!MathExtensions.IsNullOrZero(productTransactionRow.DeliveryId) &&
                    MathExtensions.IsNullOrZero(productTransactionRow.ProductionOrderRowId))
                {
                    var delivery = await dbContext!.Deliveries.Where(x => x.Id == productTransactionRow.DeliveryId)
                                                              .Include(x=>x.SalesOrderRow.Order)
                                                              .AsNoTracking()
                                                              .FirstAsync();
                    // For a locked sales order, the match is the production order row whose order
                    // id equals the sales order id and whose row number equals the sales order row
                    // number. DefaultIfEmpty(0) yields 0 when no row matches, and then nothing is
                    // assigned.
                    if (!MathExtensions.IsNullOrZero(delivery.SalesOrderRowId) && delivery.SalesOrderRow.Order.IsLocked)
                    {
                        var productionOrderRowId = await dbContext.ProductionOrderRows.Where(
                                x => x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId && x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted)
                            .Select(x => x.Id)
                            .DefaultIfEmpty(0)
                            .FirstAsync();
                        if (!MathExtensions.IsNullOrZero(productionOrderRowId))
                            productTransactionRow!.ProductionOrderRowId = productionOrderRowId;
                    }
                }

                if (isUdcHandled)
                {
                    // In the UDC case the return type set earlier is replaced with Return.
                    productTransactionRow.ReturnType = ReturnType.Return;
                    // Each pallet row is re-keyed and attached through the navigation property, so
                    // the new row's id is filled in on save.
                    foreach (ProductTransactionRowPallet productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x=>!x.IsDeleted))
                    {
                        productTransactionRowPallet.Id = 0;
                        productTransactionRowPallet.ProductTransactionRowId = 0;
                        productTransactionRowPallet.ProductTransactionRow = productTransactionRow;
                        dbContext.ProductTransactionRowPallets.Add(productTransactionRowPallet);
                    }
                    // Saving here writes the new row and its pallet rows before the pallets are
                    // moved.
                    await dbContext.SaveChangesAsync();
                    // The deposit's default inbound location is used first; when it is missing,
                    // the first non-deleted location is used, or 0 if there is none.
                    var depositLocationId = dbContext.Deposits
                        .Include(x => x.DepositLocations)
                        .Where(x => x.Id == sourceProductTransaction.DepositId)
                        .AsNoTracking()
                        .First()
                        .DefaultInboundLocationId ?? 0;
                    if (depositLocationId == 0)
                        depositLocationId = dbContext
                            .Deposits.Include(x => x.DepositLocations)
                            .Where(x => x.Id == sourceProductTransaction.DepositId)
                            .AsNoTracking()
                            .First()
                            .DepositLocations
                            .Where(x=> !x.IsDeleted)
                            .Select(x => x.Id)
                            .DefaultIfEmpty(0)
                            .First();
                    // Pallet ids come from the copied pallet rows, skipping deleted ones.
                    var palletIds = productTransactionRow.ProductTransactionRowPallets.Where(x=> !x.IsDeleted).Select(x => x.PalletId).ToList();
                    // Pallets are updated through a separate context with its own save, so this
                    // update is not part of the earlier save of the row.
                    var _entities= new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                    using (_entities)
                    {
                        var pallets = await _entities.Pallets.Where(x => palletIds.Contains(x.Id) && !x.IsDeleted).ToListAsync();
                        foreach (Pallet pallet in pallets)
                        {
                            // Each pallet is unlinked from its outbound row, marked as not
                            // downloaded and placed in the chosen location.
                            pallet.OutboundProductTransactionRowId = null;
                            pallet.HasBeenDownloaded = false;
                            pallet.DepositLocationId = depositLocationId;
                        }
                        await _entities.SaveChangesAsync();
                    }

                }
                else
                {
                    // Without UDC handling, only the copied row is saved.
                    await dbContext.SaveChangesAsync();
                }
                // The context fills in Id during the save, so this is the new row's key.
                return productTransactionRow!.Id;
            }
            // Reached when the user made no selection.
            return null;
        }
    }
}
