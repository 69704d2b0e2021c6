/*
 * Turns back-in-stock pallets into inbound return documents, using one context and one save. It
 * loads the chosen pallets not yet managed and groups them by outbound document, transaction type
 * and deposit into new documents. Within each document it groups the pallets by product into rows,
 * then points every pallet at its new row and location. Because the pallets are marked managed, a
 * repeated call with the same ids does not return them twice.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Domain.Extensions
{
  public static class ProductTransactionExtensions
  {
    /// <summary>
    /// The return documents of pallets back in stock: one document per outbound document, transaction
    /// type and deposit chosen for its pallets, dated today, with the outbound document's holder; one
    /// row per product holding its pallets, which come in through it into the deposit's first
    /// location (by code). The pallets are marked managed.
    /// </summary>
    public static async Task BuildReturnsFrom(List<int> backInStockIds)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        // Ids that are deleted, already managed or unknown are dropped without notice. The
        // includes load the pallet's product and the outbound document used below.
        var backInStockPallets = await dbContext.BackInStockPallets
          .Where(x => backInStockIds.Contains(x.Id) && !x.IsDeleted && !x.Managed)
          .Include(x => x.Pallet.Product)
          .Include(x => x.OutboundProductTransactionRow.ProductTransaction)
          .ToListAsync();

        foreach (var group in backInStockPallets.GroupBy(x => new { x.OutboundProductTransactionRow.ProductTransactionId, x.TransactionTypeId, x.DepositId }))
        {
          var outbound = group.First().OutboundProductTransactionRow.ProductTransaction;
          // Null when the deposit has no active location; the pallets then get no location.
          int? depositLocationId = await dbContext.DepositLocations
            .Where(x => x.DepositId == group.Key.DepositId && !x.IsDeleted)
            .OrderBy(x => x.Code)
            .Select(x => (int?)x.Id)
            .FirstOrDefaultAsync();

          var productTransaction = new ProductTransaction
          {
            TransactionTypeId = group.Key.TransactionTypeId,
            DepositId = group.Key.DepositId,
            DocumentNumber = "#######",
            DocumentDate = DateTime.Today,
            CustomerId = outbound.CustomerId,
            SupplierId = outbound.SupplierId,
            MachineId = outbound.MachineId,
            HolderDepositId = outbound.HolderDepositId,
            CreatedAt = DateTime.Now,
            UpdatedAt = DateTime.Now
          };
          dbContext.ProductTransactions.Add(productTransaction);

          foreach (var productPallets in group.GroupBy(x => x.Pallet.ProductId))
          {
            var product = productPallets.First().Pallet.Product;
            // Rows are numbered from 1 in the order products are met, so a document's second
            // product gets row 2.
            var productTransactionRow = new ProductTransactionRow
            {
              ProductTransaction = productTransaction,
              RowNumber = productTransaction.ProductTransactionRows.Count + 1,
              ProductId = product.Id,
              MainMeasureUnitId = product.MainMeasureUnitId,
              AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
              VatId = product.VatId,
              ProductCategoryId = product.ProductCategoryId,
              CreatedAt = DateTime.Now,
              UpdatedAt = DateTime.Now
            };
            productTransaction.ProductTransactionRows.Add(productTransactionRow);

            foreach (var backInStockPallet in productPallets)
            {
              var pallet = backInStockPallet.Pallet;
              // Example: three pallets of 100 give a main quantity and an alternative quantity of
              // 300 each, and a UdcNumber of 3.
              productTransactionRow.MainQuantity += pallet.Quantity;
              productTransactionRow.AlternativeQuantity += pallet.Quantity;
              productTransactionRow.UdcNumber++;
              pallet.InboundProductTransactionRow = productTransactionRow;
              pallet.DepositLocationId = depositLocationId;
              backInStockPallet.Managed = true;
            }
          }
        }

        // Everything is written in one save, so documents, rows and pallet changes are stored
        // together.
        await dbContext.SaveChangesAsync();
      }
    }
  }
}
