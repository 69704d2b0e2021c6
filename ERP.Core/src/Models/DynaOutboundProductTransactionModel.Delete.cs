/*
 * Soft-deletes an outbound product transaction and undoes what its rows tied to other records, by
 * setting IsDeleted or IsClosed flags instead of removing entities. The transaction is loaded with
 * its rows, pallets, deliveries and links in one query; each live row is then processed in turn:
 * pallets unloaded, sales order rows and charges reopened, links and dependent rows flagged, and
 * an advance invoice type cleared when no other link needs it. All edits stay tracked on the one
 * context passed in and are committed by a single SaveChanges call. Production records are synced
 * only after that save succeeds.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using System.Data.Entity;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        /// <summary>
        /// The caller must pass the context, since every step reads and tracks entities through it.
        /// Returns false only when SaveChanges reports -1; First throws when no transaction has the
        /// given id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The eager includes load the row graph that the loop walks, so navigation such as
            // link.LinkedProductTransactionRow or Delivery.SalesOrderRow is already populated.
            var productTransaction = dbContext.ProductTransactions
                .Include(x => x.TransactionType)
                .Include(x => x.Deposit)
                .Include(x => x.ProductTransactionRows)
                .Include(x => x.PalletMovements)
                .Include(x => x.ProductTransactionRows.Select(y => y.ProductTransactionRowPallets))
                .Include(x => x.ProductTransactionRows.Select(y => y.ProductTransactionRowPallets.Select(z => z.Pallet)))
                .Include(x => x.ProductTransactionRows.Select(y => y.Delivery.SalesOrderRow))
                .Include(x => x.ProductTransactionRows.Select(y => y.ProductTransactionRowLinks.Select(z => z.LinkedProductTransactionRow)))
                .Include(x => x.ProductTransactionRows.Select(y => y.ProductTransactionRowChildrenLinks.Select(z => z.ProductTransactionRow)))
                .First(x => x.Id == id);

            #region DRCorr ProdRecords Delete
            // For a number without a leading asterisk, the first character is replaced by "*"
            // (e.g. "A123" is checked as "*123"), and DeleteDecker runs only if such a live
            // transaction exists.
            if (!productTransaction.DocumentNumber.StartsWith("*"))
                if (dbContext.ProductTransactions.Any(x => !x.IsDeleted && x.DocumentNumber == "*" + productTransaction.DocumentNumber.Remove(0, 1)))
                    this.DeleteDecker(productTransaction, dbContext);
            #endregion

            // Rows already flagged deleted are skipped, so their links and reopen logic are not
            // applied a second time.
            foreach (var productTransactionRow in productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted))
            {
                #region RowPallet Unload
                // ToList builds all row pallet models before the first unload runs, so the loop
                // does not enumerate the collection while unloading.
                foreach (var rowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => new DynaOutboundProductTransactionRowPalletModel(x)).ToList())
                {
                    rowPallet.RowPalletUnload(dbContext, productTransactionRow);
                }
                #endregion

                #region SalesOrderRow

                if (!productTransactionRow.DeliveryId.IsNullOrZero())
                {
                    var delivery = dbContext.Deliveries
                        .Include(x => x.SalesOrderRow.Charges.Select(y => y.Product.ProductGroup.Material))
                        .Include(x => x.SalesOrderRow.Deliveries.Select(y => y.ProductTransactionRows))
                        .First(x => x.Id == productTransactionRow.DeliveryId);

                    // For an advance invoice document the delivery itself is flagged deleted;
                    // otherwise the sales order row is reopened only when no other closed, live
                    // row points at the same sales order row.
                    if (productTransactionRow.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument)
                        delivery.IsDeleted = true;
                    else
                        if (!delivery.SalesOrderRowId.IsNullOrZero() && delivery.SalesOrderRow.IsClosed)
                        if (!dbContext.ProductTransactionRows.Any(x =>
                                x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId && x.Id != productTransactionRow.Id && x.IsClosed && !x.IsDeleted))
                        {
                            delivery.SalesOrderRow.IsClosed = false;
                            // Charges whose product material is a component stay closed; only the
                            // other charges of the sales order row are reopened.
                            foreach (var charge in delivery.SalesOrderRow.Charges.Where(x => !x.Product.ProductGroup.Material.IsComponent))
                            {
                                charge.IsClosed = false;
                            }
                        }
                }
                #endregion

                #region Charge
                // A row's own charge is reopened whether or not the row came through a delivery.
                if (!productTransactionRow.ChargeId.IsNullOrZero())
                {
                    var charge = dbContext.Charges.First(x => x.Id == productTransactionRow.ChargeId);
                    charge.IsClosed = false;
                }
                #endregion

                #region ProductTransactionRowLinks
                if (productTransactionRow.ProductTransactionRowLinks.Any(x => !x.IsDeleted))
                {
                    // Return, Production and AdvanceInvoice links from this row are dropped, and
                    // for Production links the target row is reopened as well.
                    foreach (var link in productTransactionRow.ProductTransactionRowLinks.Where(x => !x.IsDeleted && (x.LinkType == LinkType.Return || x.LinkType == LinkType.Production || x.LinkType == LinkType.AdvanceInvoice)))
                    {
                        link.IsDeleted = true;

                        if (link.LinkedProductTransactionRow.IsClosed
                            && link.LinkType == LinkType.Production)
                        {
                            link.LinkedProductTransactionRow.IsClosed = false;
                        }
                    }

                    foreach (var link in productTransactionRow.ProductTransactionRowLinks.Where(x =>
                        !x.IsDeleted && x.LinkType == LinkType.HardFlow))
                    {
                        link.IsDeleted = true;

                        // Only HardFlow links reach this loop, so the ternary always searches for
                        // the SoftFlow link that points at the same linked row; that link and the
                        // row owning it are both flagged deleted.
                        var brotherLink = dbContext.ProductTransactionRowLinks
                            .Include(x => x.ProductTransactionRow)
                            .FirstOrDefault(x => x.LinkedProductTransactionRowId == link.LinkedProductTransactionRowId
                                                 && x.LinkType == (link.LinkType == LinkType.SoftFlow ? LinkType.HardFlow : LinkType.SoftFlow)
                                                 && !x.IsDeleted);

                        if (brotherLink != null)
                        {
                            brotherLink.IsDeleted = true;
                            brotherLink.ProductTransactionRow.IsDeleted = true;
                        }
                    }
                }

                // Children links are the ones where this row is the target; here the link is
                // dropped, and for flow links the owning row goes with it.
                if (productTransactionRow.ProductTransactionRowChildrenLinks.Any(x => !x.IsDeleted))
                {
                    foreach (var link in productTransactionRow.ProductTransactionRowChildrenLinks.Where(x =>
                        !x.IsDeleted && (x.LinkType == LinkType.Return || x.LinkType == LinkType.Production || x.LinkType == LinkType.AdvanceInvoice)))
                    {
                        link.IsDeleted = true;
                    }

                    foreach (var link in productTransactionRow.ProductTransactionRowChildrenLinks.Where(x =>
                        !x.IsDeleted && (x.LinkType == LinkType.HardFlow || x.LinkType == LinkType.SoftFlow)))
                    {
                        link.IsDeleted = true;
                        link.ProductTransactionRow.IsDeleted = true;
                    }
                }

                var trayAssemblyLinkTypes = new List<LinkType> { LinkType.TrayAssembly, LinkType.TrayAssemblyHelper };

                // Outgoing tray assembly links take their target row down too, while incoming ones
                // below drop only the link.
                foreach (var link in productTransactionRow.ProductTransactionRowLinks.Where(x => !x.IsDeleted && trayAssemblyLinkTypes.Contains(x.LinkType)))
                {
                    link.IsDeleted = true;
                    link.LinkedProductTransactionRow.IsDeleted = true;
                }

                foreach (var link in productTransactionRow.ProductTransactionRowChildrenLinks.Where(x => !x.IsDeleted && trayAssemblyLinkTypes.Contains(x.LinkType)))
                {
                    link.IsDeleted = true;
                }

                #endregion

                #region Remove advance invoice on delete the last row that refers to it

                int valueOnCustomerProductAdvanceInvoiceTypeId = SalesOrderRowModel.ValueOnCustomerProductAdvanceInvoiceTypeId;
                int valueOnCustomerAdvanceInvoiceTypeId = SalesOrderRowModel.ValueOnCustomerAdvanceInvoiceTypeId;

                // The type is cleared only when it is one of the two customer advance invoice
                // types and no live AdvanceInvoice link targets another row of the same sales
                // order row. The query reads the database, so in-memory flags set above are not
                // seen; the id exclusion keeps this row out.
                if (productTransactionRow.DeliveryId != null &&
                    productTransactionRow.Delivery.SalesOrderRowId != null &&
                    productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId != null &&
                    (productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId == valueOnCustomerProductAdvanceInvoiceTypeId ||
                    productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId == valueOnCustomerAdvanceInvoiceTypeId) &&
                    !dbContext.ProductTransactionRowLinks.Any(x => x.LinkedProductTransactionRow.DeliveryId != null &&
                        x.LinkedProductTransactionRow.Delivery.SalesOrderRowId == productTransactionRow.Delivery.SalesOrderRow.Id &&
                        x.LinkedProductTransactionRowId != productTransactionRow.Id &&
                        x.LinkType == LinkType.AdvanceInvoice &&
                        !x.IsDeleted))
                {
                    productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId = null;
                }
                #endregion

                // The row is flagged last, after every related record has been handled through its
                // navigation properties.
                productTransactionRow.IsDeleted = true;
            }

            // The helper works by transaction id; the loaded movements are then flagged deleted so
            // the tracked entities match.
            ERP.Domain.Helpers.PalletMovementHelper.DeletePalletStockMovement(dbContext, productTransaction.Id);
            foreach (var palletMovement in productTransaction.PalletMovements.Where(x => !x.IsDeleted))
                palletMovement.IsDeleted = true;

            productTransaction.IsDeleted = true;
            // Nothing before this line is persisted, so a -1 result leaves the database unchanged
            // and skips the production sync.
            if (dbContext.SaveChanges() == -1) return false;

            #region Production Records

            // Runs after the save, so the sync sees the transaction and its rows already flagged
            // deleted.
            OutboundProductTransactionInterfacesHelper.SyncDrCorrRecordProductions(dbContext, productTransaction.Id, false);

            #endregion

            return true;
        }
    }
}
