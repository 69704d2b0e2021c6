/*
 * Persists and retires outbound product transaction rows: a few properties pass straight through
 * to the wrapped ProductTransactionRow, and the rest of the code reads, numbers, soft-deletes and
 * checks such rows against delivery thresholds. Deletion is the main path: it discards pending
 * edits, unloads pallets, reopens the sales order rows, charges and linked rows this row had
 * closed, soft-deletes its links and their dependent rows, then saves once and syncs production
 * records. Reads open their own short-lived context and return untracked entities. The two
 * threshold checks cover locked orders and unlocked (shipping-only) orders, and compare stock or
 * shipped quantity against this row's MainQuantity.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing.Printing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Windows.Media.Animation;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using Newtonsoft.Json;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region Database fields
        /// <summary>
        /// The database-field properties hold no state of their own; each get and set goes straight
        /// to the wrapped Entity.
        /// </summary>
        public int? ProductionOrderRowId
        {
            get => Entity.ProductionOrderRowId;
            set => Entity.ProductionOrderRowId = value;
        }

        public int? DeliveryId
        {
            get => Entity.DeliveryId;
            set => Entity.DeliveryId = value;
        }

        public int? LinkedProductTransactionRowId
        {
            get => Entity.LinkedProductTransactionRowId;
            set => Entity.LinkedProductTransactionRowId = value;
        }

        public int? LinkedProductId
        {
            get => Entity.LinkedProductId;
            set => Entity.LinkedProductId = value;
        }

        public decimal? BatchAvailableStock
        {
            get => Entity.BatchAvailableStock;
            set => Entity.BatchAvailableStock = value;
        }

        #endregion

        /// <summary>
        /// Deletes the wrapped row by its own Id, using the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Soft-deletes the row and undoes its side effects, returning false only when SaveChanges
        /// reports -1. With no context given it opens one, recurses into itself, and disposes the
        /// context afterwards. First throws if no row has this id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            if (dbContext == null)
            {
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return Delete(id, ownContext);
                }
            }

            #region Undo dbContext changes
            // Pending changes to rows, row pallets and pallets are discarded first, so the single
            // SaveChanges below writes only the edits this method makes to those types. Pending
            // edits to other tracked entity types are not reverted and will be saved too.
            var entries = dbContext.ChangeTracker.Entries()
                               .Where(x => x.Entity is ProductTransactionRow || x.Entity is ProductTransactionRowPallet || x.Entity is Pallet)
                               .Where(x => x.State != EntityState.Unchanged)
                               .ToList();

            foreach (var entry in entries)
            {
                switch (entry.State)
                {
                    case EntityState.Modified:
                        // A modified entry gets its original values back before it is marked
                        // Unchanged; changing only the state would leave the edited values in
                        // memory.
                        entry.CurrentValues.SetValues(entry.OriginalValues);
                        entry.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added:
                        entry.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        entry.State = EntityState.Unchanged;
                        break;
                }
            }
            #endregion

            // The includes preload everything the later steps touch: transaction type for the
            // advance-invoice check, pallets for unloading, links with their target rows for the
            // tray-assembly loop, child links, and the delivery's sales order row.
            var productTransactionRow = dbContext.ProductTransactionRows
                                        .Include(x => x.ProductTransaction.TransactionType)
                                        .Include(x => x.ProductTransaction.Deposit)
                                        .Include(x => x.ProductTransactionRowPallets)
                                        .Include(x => x.ProductTransactionRowPallets.Select(y => y.Pallet))
                                        .Include(x => x.ProductTransactionRowLinks.Select(y => y.LinkedProductTransactionRow))
                                        .Include(x => x.ProductTransactionRowChildrenLinks)
                                        .Include(x => x.Delivery.SalesOrderRow)
                                        .First(x => x.Id == id);
            var transactionTypeModel = new DynaTransactionTypeModel(productTransactionRow.ProductTransaction.TransactionType);

            // Only pallets not already soft-deleted are unloaded. ToList wraps them all before any
            // unload runs, so the loop does not enumerate the collection while RowPalletUnload
            // works on it.
            foreach (var productTransactionRowPallet in productTransactionRow.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Select(x => new DynaOutboundProductTransactionRowPalletModel(x)).ToList())
            {
                productTransactionRowPallet.RowPalletUnload(dbContext, productTransactionRow);
            }

            #region Unsets if removing outbound product transaction
            if (!productTransactionRow.DeliveryId.IsNullOrZero())
            {
                var delivery = dbContext.Deliveries.Include(x => x.SalesOrderRow.Charges.Select(p => p.Product.ProductGroup.Material))
                                                   .Include(x => x.SalesOrderRow.Deliveries.Select(y => y.ProductTransactionRows))
                                                   .First(x => x.Id == productTransactionRow.DeliveryId);
                // For an advance invoice document the delivery is soft-deleted. Otherwise a closed
                // sales order row is reopened only when no other closed, live row remains on it.
                if (productTransactionRow.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument)
                {
                    delivery.IsDeleted = true;
                }
                else if (!delivery.SalesOrderRowId.IsNullOrZero() && delivery.SalesOrderRow.IsClosed)
                {
                    // Any other closed, not-deleted row on the same sales order row keeps it
                    // closed. Example: two closed deliveries and this one is deleted, so the order
                    // row stays closed; if this was the last, it and its charges reopen.
                    var hasRows = dbContext.ProductTransactionRows.Any(x => x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId && x.Id != Entity.Id && x.IsClosed && !x.IsDeleted);
                    if (!hasRows)
                    {
                        delivery.SalesOrderRow.IsClosed = false;
                        // Charges whose material is a service are left closed; only goods charges
                        // reopen with the sales order row.
                        foreach (var charge in delivery.SalesOrderRow.Charges.Where(x => !x.Product.ProductGroup.Material.IsService))
                        {
                            charge.IsClosed = false;
                        }
                    }
                }
            }

            if (!productTransactionRow.ChargeId.IsNullOrZero())
            {
                // First throws if the charge id is stale; the charge is simply reopened without
                // checking other rows.
                var charge = dbContext.Charges.First(x => x.Id == productTransactionRow.ChargeId);
                charge.IsClosed = false;
            }
            #endregion

            productTransactionRow.IsDeleted = true;
            // Selects delivery/order links where this row is the source, plus charge-based links
            // where it is the target. DELIVERY_FROM_ORDER links pointing at this row are not part
            // of this set.
            var links = dbContext.ProductTransactionRowLinks.Where(x => (((x.LinkType == LinkType.DELIVERY_FROM_CHARGE || x.LinkType == LinkType.DELIVERY_FROM_ORDER || x.LinkType == LinkType.ORDER_FROM_CHARGE) && x.ProductTransactionRowId == Entity.Id) ||
                                                                        ((x.LinkType == LinkType.DELIVERY_FROM_CHARGE || x.LinkType == LinkType.ORDER_FROM_CHARGE) && x.LinkedProductTransactionRowId == Entity.Id)) && !x.IsDeleted)
                                                               .Include(x => x.LinkedProductTransactionRow)
                                                               .ToList();
            foreach (var link in links)
            {
                link.IsDeleted = true;
                // Only an order-from-charge link that starts here reopens its closed target row;
                // the other links are just soft-deleted.
                if (link.LinkType == LinkType.ORDER_FROM_CHARGE && link.ProductTransactionRowId == Entity.Id && link.LinkedProductTransactionRow.IsClosed)
                {
                    link.LinkedProductTransactionRow.IsClosed = false;
                }
            }

            var productCustomValueAdvanceInvoiceId = SalesOrderRowModel.ValueOnCustomerProductAdvanceInvoiceTypeId;
            var customerValueAdvanceInvoiceId = SalesOrderRowModel.ValueOnCustomerAdvanceInvoiceTypeId;
            // The sales order row's advance invoice type is cleared only when it is one of the two
            // customer-value types and no other live delivery-from-order link points at a row
            // delivered against that order row.
            if ((productTransactionRow.DeliveryId != null && productTransactionRow.Delivery.SalesOrderRowId != null && productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId != null) && (productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId == productCustomValueAdvanceInvoiceId || productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId == customerValueAdvanceInvoiceId))
            {
                // The query excludes links targeting this row because its own link is soft-deleted
                // above but not yet saved, so the database still sees it as live.
                var hasProductTransactionRows = dbContext.ProductTransactionRowLinks.Any(x => x.LinkedProductTransactionRow.DeliveryId != null &&
                                                                                              x.LinkedProductTransactionRow.Delivery.SalesOrderRowId == productTransactionRow.Delivery.SalesOrderRow.Id &&
                                                                                              x.LinkedProductTransactionRowId != Entity.Id &&
                                                                                              x.LinkType == LinkType.DELIVERY_FROM_ORDER &&
                                                                                              !x.IsDeleted);
                if (!hasProductTransactionRows)
                {
                    productTransactionRow.Delivery.SalesOrderRow.AdvanceInvoiceTypeId = null;
                }
            }

            // Advance invoice links come in pairs of a coincidence link and a charge link with the
            // same target. Deleting either end removes the generated rows.
            links = dbContext.ProductTransactionRowLinks.Where(x => (x.LinkType == LinkType.ADVANCE_INVOICE_FROM_COINCIDENCE || x.LinkType == LinkType.ADVANCE_INVOICE_FROM_CHARGE) && (x.ProductTransactionRowId == Entity.Id || x.LinkedProductTransactionRowId == Entity.Id) && !x.IsDeleted)
                                                               .Include(x => x.ProductTransactionRow)
                                                               .ToList();
            foreach (var link in links)
            {
                link.IsDeleted = true;
                if (Entity.Id == link.LinkedProductTransactionRowId)
                {
                    // When this row is the target, the row that produced the link is soft-deleted
                    // along with it.
                    link.ProductTransactionRow.IsDeleted = true;
                }

                if (Entity.Id == link.ProductTransactionRowId)
                {
                    // When this row is the source, the link of the other advance-invoice type on
                    // the same target row is found and soft-deleted with its source row, so no
                    // half of a pair survives.
                    var brotherLinkType = link.LinkType == LinkType.ADVANCE_INVOICE_FROM_COINCIDENCE ? LinkType.ADVANCE_INVOICE_FROM_CHARGE : LinkType.ADVANCE_INVOICE_FROM_COINCIDENCE;
                    var brotherLink = dbContext.ProductTransactionRowLinks.Where(x => x.LinkedProductTransactionRowId == link.LinkedProductTransactionRowId &&
                                                                                      x.LinkType == brotherLinkType &&
                                                                                      !x.IsDeleted)
                                                                          .Include(x => x.ProductTransactionRow)
                                                                          .FirstOrDefault();
                    if (brotherLink != null)
                    {
                        brotherLink.IsDeleted = true;
                        brotherLink.ProductTransactionRow.IsDeleted = true;
                    }
                }
            }

            var trayAssemblyLinkTypes = new List<LinkType> { LinkType.TRAY_ASSEMBLY_FROM_CHARGE, LinkType.TRAY_ASSEMBLY_FROM_DELIVERY };
            // Tray-assembly links from this row also soft-delete their target rows, loaded by the
            // earlier Include. Child links of the delivery type only lose the link, leaving the
            // parent row intact.
            foreach (var link in productTransactionRow.ProductTransactionRowLinks.Where(x => trayAssemblyLinkTypes.Contains(x.LinkType) && !x.IsDeleted))
            {
                link.IsDeleted = true;
                link.LinkedProductTransactionRow.IsDeleted = true;
            }

            foreach (var childrenLink in productTransactionRow.ProductTransactionRowChildrenLinks.Where(x => x.LinkType == LinkType.TRAY_ASSEMBLY_FROM_DELIVERY && !x.IsDeleted))
            {
                childrenLink.IsDeleted = true;
            }

            #region Delete stock transaction
            // All soft-deletes, reopenings and pallet unloads above are written in this one call,
            // so a failure leaves the database untouched by this method.
            var changesCount = dbContext.SaveChanges();
            if (changesCount == -1)
            {
                return false;
            }

            // Fix production dr. Corr
            OutboundProductTransactionInterfacesHelper.SyncDrCorrRecordProduction(dbContext, Entity.Id, true); 
            #endregion

            return true;
        }

        /// <summary>
        /// Returns null when no row matches. The context is disposed before returning, so only the
        /// navigations named in defaultIncludes come back with the entity.
        /// </summary>
        public override ProductTransactionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionRow> query = dbContext.ProductTransactionRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Includes are applied by path string in the order given; null means no
                        // related data is loaded.
                        query = query.Include(include);
                    }
                }
                var result = query.Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
                return result;
            }
        }

        public override IEnumerable<ProductTransactionRow> GetEntities(Expression<Func<ProductTransactionRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ProductTransactionRow> query = dbContext.ProductTransactionRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList materialises the results while the context is still open; a deferred
                // query would run after disposal.
                return query.Where(predicate)
                            .AsNoTracking()
                            .ToList()
                            .AsEnumerable();
            }
        }

        /// <summary>
        /// Loads every row of the parent transaction and counts those with the same pallet-movement
        /// flag as this row. Pallet rows are numbered negatively so they never collide with product
        /// rows. Example: three matching product rows give 3; two matching pallet rows give -2.
        /// </summary>
        public int GetNextRowNumber(ErpDatabaseContainer dbContext)
        {
            dbContext.Entry(Entity.ProductTransaction).Collection(x => x.ProductTransactionRows).Load();
            var result = Entity.ProductTransaction.ProductTransactionRows.Where(x => x.IsPalletMovement == Entity.IsPalletMovement).Count();
            return Entity.IsPalletMovement ? result * -1 : result;
        }

        /// <summary>
        /// Applies only to rows delivered against a locked order's row for the same product.
        /// Returns true when this row's quantity uses up all the remaining stock.
        /// </summary>
        public bool IsLockedDeliveriesTresholdSurpassed()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (Entity.DeliveryId.IsNullOrZero() || Delivery.SalesOrderRowId.IsNullOrZero() || Delivery.SalesOrderRow.ProductId != Entity.ProductId || !Delivery.SalesOrderRow.Order.IsLocked)
                {
                    return false;
                }

                // The production order row is matched by row number on the same order; with no
                // live match the default false ends the check.
                var isProductionOrderRowClosed = Delivery.SalesOrderRow.Order.ProductionOrderRows.Where(x => x.RowNumber == Delivery.SalesOrderRow.RowNumber && !x.IsDeleted).Select(x => x.IsClosed).DefaultIfEmpty(false).First();
                if (!isProductionOrderRowClosed)
                {
                    return false;
                }

                // Stock is read as of the document date and narrowed to this row's linked product,
                // production order row and delivery; the type's management flag picks which
                // filters apply.
                var stock = ProductTransactionHelpers.GetProductCurrentStock(Entity.ProductId, OutboundProductTransactionModel.DocumentDate, dbContext, null, null, Entity.LinkedProductId, Entity.ProductionOrderRowId, Entity.DeliveryId, OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged, !OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged, true);

                // The saved quantity of this row is 0 when it is not yet stored. Example: stock
                // 10, saved 4, current MainQuantity 14 gives 14 <= 14, so true.
                var mainQuantity = dbContext.ProductTransactionRows.Where(x => x.Id == Entity.Id).Select(x => x.MainQuantity).DefaultIfEmpty(0).First();
                return stock + mainQuantity <= MainQuantity;
            }
        }

        /// <summary>
        /// The counterpart for unlocked orders: closed rows and rows with no sales order row return
        /// false at once.
        /// </summary>
        public bool IsShippingOnlyDeliveriesTresholdSurpassed()
        {
            if (Entity.IsClosed || Entity.DeliveryId.IsNullOrZero() || Delivery.SalesOrderRowId.IsNullOrZero() || Delivery.SalesOrderRow.Order.IsLocked)
            {
                return false;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Net shipped quantity is outbound rows for the same order row and product,
                // excluding this row, minus inbound rows for them; this row's current MainQuantity
                // is then added back.
                var outboundQuantity = dbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.Delivery.SalesOrderRowId == Delivery.SalesOrderRowId && x.ProductId == Delivery.SalesOrderRow.ProductId && x.Id != Entity.Id && !x.IsDeleted).Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();
                var inboundQuantity = dbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.Delivery.SalesOrderRowId == Delivery.SalesOrderRowId && x.ProductId == Delivery.SalesOrderRow.ProductId && !x.IsDeleted).Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();
                var productQuantity = (outboundQuantity - inboundQuantity) + MainQuantity;

                // The setting multiplies the ordered quantity directly. Example: outbound 60,
                // inbound 5, MainQuantity 40 gives 95; ordered 100 times 0.95 is 95, so the
                // threshold is reached.
                var percentage = AppSettings.GetValue<decimal>("ManufacturingInformations.CloseShippingOrderOutboundRowThresholdPercentage");
                return productQuantity >= Delivery.SalesOrderRow.Quantity * percentage;
            }
        }

    }
}
