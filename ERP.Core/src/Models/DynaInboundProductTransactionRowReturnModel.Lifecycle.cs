/*
 * Saves, deletes and validates one inbound return row of a product transaction. Save tracks the
 * row, numbers it, records the product's last purchase cost and marks pallets for quality checks
 * on new rows, may push a new system status, then saves twice so pallet SSCC and barcode can be
 * built from the stored pallet ids. Delete soft-deletes the row and its pallets: pallets that came
 * from another inbound row go back to a location of the previous step's deposit, while pallets
 * created here are deleted too. Interfaces are synced only after a successful save.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.Reflection;
using FluentValidation;
using static ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowReturnModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        public override ProductTransactionRow Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is not tracked, so Add makes SaveChanges insert it; a row that is
            // already tracked is updated as it stands.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ProductTransactionRows.Add(Entity);
            }

            // At the initial save only
            // This situation will occur only if the user doesn't save for each step but for all (usefull when a procedure crashes)
            if (Entity.RowNumber == 0)
            {
                Entity.RowNumber = GetNextRowNumber(dbContext);
            }

            if (Entity.IsNew)
            {
                var product = dbContext.Products.First(x => x.Id == Entity.ProductId);
                // The invoice price wins unless it is null or zero: invoice 0 with value 12.5
                // stores 12.5, invoice 11 stores 11.
                product.LastPurchaseCost = Entity.InvoiceValuePerUnit.IsNullOrZero() ? Entity.ValuePerUnit : Entity.InvoiceValuePerUnit;

                // If the inbound is an automatic product transaction, pallet need to be check for CQ
                if (IsUdcHandled && ProductGroup.IsCQNeeded)
                {
                    foreach (var palletTR in Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted))
                    {
                        // Only rows handled by UDC in a product group that needs quality control
                        // set each non-deleted pallet to the "to check" control.
                        palletTR.Pallet.CQControlId = PalletModel.ToCheckCQControlId;
                    }
                }
            }

            // Handle system status updates
            if (!Entity.SystemStatusId.IsNullOrZero() && IsToolOrStereo)
            {
                // Finds the latest other transaction for this product, skipping deleted rows and
                // transactions, by document date and then transaction id, both descending.
                ProductTransaction prodTransLastRealWithStartDate = dbContext.ProductTransactionRows
                                                                              .Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted && !x.ProductTransaction.IsDeleted && x.ProductTransactionId != Entity.ProductTransactionId)
                                                                              .OrderByDescending(x => x.ProductTransaction.DocumentDate).ThenByDescending(x => x.ProductTransactionId)
                                                                              .Select(x => x.ProductTransaction)
                                                                              .FirstOrDefault();

                if (prodTransLastRealWithStartDate != null)
                {
                    // The status is pushed only when this transaction is newer; equal dates fall
                    // back to the id, so with the same day a previous id of 40 against 41 updates,
                    // but 42 does not.
                    if (prodTransLastRealWithStartDate.DocumentDate < Entity.ProductTransaction.DocumentDate || (prodTransLastRealWithStartDate.DocumentDate == Entity.ProductTransaction.DocumentDate && prodTransLastRealWithStartDate.Id < Entity.ProductTransactionId))
                    {
                        ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Entity.ProductId, dbContext, Entity.SystemStatusId.Value);
                    }
                }
                else
                {
                    // With no other transaction for the product, this one is the latest, so its
                    // status always applies.
                    ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Entity.ProductId, dbContext, Entity.SystemStatusId.Value);
                }
            }

            var rowsSaved = dbContext.SaveChanges();

            // Sth went wrong
            if (rowsSaved == -1)
            {
                // A failed first save returns before any SSCC is built.
                return null;
            }

            // Only pallets whose Sscc equals the empty string are filled; a null Sscc does not
            // match this filter.
            foreach (var palletTR in Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted && x.Pallet.Sscc == string.Empty))
            {
                palletTR.Pallet.Sscc = Utility.BuildSscc(palletTR.PalletId);
                // The barcode is kept equal to the SSCC.
                palletTR.Pallet.Barcode = palletTR.Pallet.Sscc;
            }

            // The second save stores the SSCC and barcode set in the loop above.
            rowsSaved = dbContext.SaveChanges();
            // Sth went wrong
            if (rowsSaved == -1)
            {
                return null;
            }

            return Entity;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's id, so the same path runs as for a delete by id.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The includes load the transaction with its type and each pallet link with its
            // pallet, which the loops below read; First throws if no row has this id.
            var productTransactionRow = dbContext.ProductTransactionRows.Include(nameof(ProductTransaction) + "." + nameof(TransactionType))
                                                                        .Include(nameof(ProductTransactionRow.ProductTransactionRowPallets))
                                                                        .Include(nameof(ProductTransactionRow.ProductTransactionRowPallets) + "." + nameof(ProductTransactionRowPallet.Pallet))
                                                                        .First(x => x.Id == id);

            // Pallet to return in stock (if it is a finished product, ...) and not from this inbound process (if it is a tool, hr, ...)
            foreach (var productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => x.Pallet.InboundProductTransactionRowId.HasValue && x.Pallet.InboundProductTransactionRowId != id && !x.IsDeleted).ToList())
            {
                productTransactionRowPallet.IsDeleted = true;
                // The id of this pallet's previous step is used to find where the pallet was
                // before this row.
                var previousProductTransactionRowPalletId = DynaInboundProductTransactionRowPalletModel.GetPreviousProductTransactionRowPalletStep(productTransactionRowPallet.PalletId, productTransactionRowPallet.Id);
                // The previous step is read without tracking, so it is only a source of ids and is
                // not changed by the save.
                var previousProductTransactionRowPallet = dbContext.ProductTransactionRowPallets.Include(nameof(ProductTransactionRowPallet.ProductTransactionRow) + ".ProductTransaction").Where(x => x.Id == previousProductTransactionRowPalletId).AsNoTracking().First();

                // Update out-of stock pallet
                productTransactionRowPallet.Pallet.OutboundProductTransactionRowId = previousProductTransactionRowPallet.ProductTransactionRowId;
                // The pallet is marked as downloaded and its outbound row points to the previous
                // step's row.
                productTransactionRowPallet.Pallet.HasBeenDownloaded = true;

                var deposit = dbContext.Deposits.Where(x => x.Id == previousProductTransactionRowPallet.ProductTransactionRow.ProductTransaction.DepositId).AsNoTracking().FirstOrDefault();
                // The deposit's default inbound location is used when set, otherwise the first
                // non-deleted location of that deposit.
                if (!deposit.DefaultInboundLocationId.IsNullOrZero())
                {
                    productTransactionRowPallet.Pallet.DepositLocationId = deposit.DefaultInboundLocationId.GetValueOrDefault();
                }
                else
                {
                    productTransactionRowPallet.Pallet.DepositLocationId = dbContext.DepositLocations.Where(x => x.DepositId == deposit.Id && !x.IsDeleted).First().Id;
                }
            }

            // Pallet coming from this inbound process (if it is a tool, hr, ...)
            foreach (var productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.Pallet.InboundProductTransactionRowId.HasValue || (x.Pallet.InboundProductTransactionRowId == id && !x.IsDeleted)).ToList())
            {
                // Both the link and the pallet are soft-deleted, since the pallet has no life
                // outside this row.
                productTransactionRowPallet.IsDeleted = true;
                productTransactionRowPallet.Pallet.IsDeleted = true;
            }
            // The row is only flagged deleted, not removed, so the same SaveChanges stores it with
            // the pallet changes.
            productTransactionRow.IsDeleted = true;

            var rowsSaved = dbContext.SaveChanges();

            // Sth went wrong
            if (rowsSaved == -1)
            {
                return false;
            }

            // Interfaces are synced only after the save has succeeded.
            InboundProductTransactionInterfacesHelper.SyncInboundProductTransactionRow(dbContext, productTransactionRow, true);
            return true;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // The validator is created on first use and reused by later calls.
                Validator = new DynaInboundProductTransactionRowReturnValidator();
            }

            return base.Validate();
        }
    }
}
