/*
 * Saves, deletes and loads inbound product transaction rows, and builds or removes the pallets
 * attached to them. Save inserts a detached row, numbers it, keeps the linked purchase order row's
 * closed flag (and the production order row's, when products match) in step, updates product cost
 * and status, then saves a second time so new pallets get SSCC codes from their stored ids. Delete
 * soft-deletes the row, its pallets and several kinds of linked rows, reopens the purchase order
 * row when no closed row is left, saves, then passes the row to the interfaces helper. The pallet
 * helpers change Entity.ProductTransactionRowPallets and keep UdcNumber in step, raising change
 * notifications for bound views. Methods taking a dbContext work inside the caller's context,
 * while GetEntity, GetEntities and QuantityFromBomRouting each open and dispose their own.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

#endregion

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowModel
        : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        #region METHODS

        /// <summary>
        /// Returns the saved Entity, or null when either SaveChanges call returns -1.
        /// Entity.ProductTransaction must be loaded, because the status step reads its
        /// DocumentDate.
        /// </summary>
        public override ProductTransactionRow Save(ErpDatabaseContainer dbContext)
        {
            // Adding a detached row marks it as Added, so the SaveChanges below inserts it instead
            // of ignoring it.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ProductTransactionRows.Add(Entity);
            }

            // Set row number
            if (Entity.RowNumber == 0)
            {
                // Only a zero row number is replaced, so a row that already has a number keeps it
                // across repeated saves.
                Entity.RowNumber = GetNextRowNumber(dbContext);
            }

            if (!Entity.PurchaseOrderRowId.IsNullOrZero())
            {
                PurchaseOrderRow purchaseOrderRow = dbContext.PurchaseOrderRows
                    .Include("ProductTransactionRows")
                    .First(x => x.Id == Entity.PurchaseOrderRowId);

                // Closing this row closes an open purchase order row. Reopening this row reopens a
                // closed purchase order row only when no other non-deleted row under it is still
                // closed. Example: this row open, purchase order row closed, another row closed,
                // so nothing changes.
                if (Entity.IsClosed && !purchaseOrderRow.IsClosed
                    || !Entity.IsClosed && purchaseOrderRow.IsClosed && !purchaseOrderRow.ProductTransactionRows.Any(
                        x =>
                            !x.IsDeleted && x.IsClosed))
                {
                    purchaseOrderRow.IsClosed = Entity.IsClosed;

                    // The production order row takes the same closed value; First throws if
                    // ProductionOrderRowId matches no row.
                    if (AreOrdersProductsMatching)
                    {
                        ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows
                            .First(x => x.Id == Entity.ProductionOrderRowId);

                        productionOrderRow.IsClosed = Entity.IsClosed;
                    }
                }
            }

            // For new rows, the product's last purchase cost is the invoice value per unit, or
            // ValuePerUnit when that is null or zero. Example: invoice 0 and value 2.5 give 2.5.
            if (Entity.IsNew)
            {
                Product product = dbContext.Products.First(x => x.Id == Entity.ProductId);
                product.LastPurchaseCost = Entity.InvoiceValuePerUnit.IsNullOrZero()
                    ? Entity.ValuePerUnit
                    : Entity.InvoiceValuePerUnit;

                // Every pallet of a UDC-handled row whose product group needs CQ is flagged with
                // the to-check control id.
                if (IsUdcHandled && ProductGroup.IsCQNeeded)
                {
                    foreach (ProductTransactionRowPallet productTransactionRowPallet in Entity
                        .ProductTransactionRowPallets)
                    {
                        productTransactionRowPallet.Pallet.CQControlId = PalletModel.ToCheckCQControlId;
                    }
                }
            }

            // The product's system status is pushed only when this row's transaction is the newest
            // for the product. The newest other transaction is ordered by document date, then by
            // id. Example: another transaction on the same date with a lower id still lets the
            // update run, and so does no other transaction at all.
            if (!Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(ProductId))
            {
                ProductTransaction lastToday = dbContext.ProductTransactionRows
                    .Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted && !x.ProductTransaction.IsDeleted &&
                                x.ProductTransactionId != Entity.ProductTransactionId)
                    .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                    .ThenByDescending(x => x.ProductTransactionId)
                    .Select(x => x.ProductTransaction)
                    .FirstOrDefault();

                if (lastToday == null || lastToday.DocumentDate < Entity.ProductTransaction.DocumentDate ||
                    lastToday.DocumentDate == Entity.ProductTransaction.DocumentDate && lastToday.Id < Entity.ProductTransactionId)
                {
                    ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Entity.ProductId, dbContext,
                        (int) Entity.SystemStatusId, true, true);
                }
            }

            // Confirm all changes
            int saved = dbContext.SaveChanges();

            // A failed first save returns before any SSCC is built.
            if (saved == -1)
            {
                return null;
            }

            // This runs after the first save so that PalletId holds the key written for new
            // pallets. The barcode copies the SSCC.
            foreach (ProductTransactionRowPallet productTransactionRowPallet in Entity.ProductTransactionRowPallets
                .Where(x => !x.IsDeleted && x.Pallet.Sscc == string.Empty))
            {
                if (productTransactionRowPallet.Pallet.Sscc == string.Empty)
                {
                    productTransactionRowPallet.Pallet.Sscc =
                        Utility.BuildSscc(productTransactionRowPallet.PalletId, false);

                    productTransactionRowPallet.Pallet.Barcode = productTransactionRowPallet.Pallet.Sscc;
                }
            }

            // The second save stores the SSCC and barcode values set above.
            saved = dbContext.SaveChanges();
            return saved == -1 ? null : Entity;
        }

        /// <summary>
        /// Delegates to the id-based overload using Entity.Id.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// First throws when no row has the id. The purchase order and series-unload checks below
        /// read Entity rather than the row loaded here.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            ProductTransactionRow productTransactionRow = dbContext.ProductTransactionRows
                .Include("ProductTransaction.TransactionType")
                .Include("ProductTransactionRowPallets")
                .Include("ProductTransactionRowPallets.Pallet")
                .Include("PurchaseOrderRow")
                .Include("ProductTransactionRowChildrenLinks")
                .Include("ProductTransactionRowLinks.LinkedProductTransactionRow")
                .First(x => x.Id == id);

            DynaTransactionTypeModel transactionDyanTransactionTypeModel =
                new DynaTransactionTypeModel(productTransactionRow.ProductTransaction.TransactionType);

            // ToList takes a snapshot before flags change. Pallet links and their pallets are
            // soft-deleted, not removed.
            foreach (ProductTransactionRowPallet productTransactionRowPallet in productTransactionRow
                .ProductTransactionRowPallets
                .Where(x => !x.IsDeleted).ToList())
            {
                productTransactionRowPallet.IsDeleted = true;
                productTransactionRowPallet.Pallet.IsDeleted = true;
            }

            if (!Entity.PurchaseOrderRowId.IsNullOrZero())
            {
                PurchaseOrderRow purchaseOrderRow = dbContext.PurchaseOrderRows
                    .Include("ProductTransactionRows")
                    .First(x => x.Id == Entity.PurchaseOrderRowId);

                // The purchase order row is reopened only when no other non-deleted closed row
                // remains. This row is excluded by id because its own deletion is not saved yet.
                // Example: this row and one other are closed, so the order row stays closed.
                if (purchaseOrderRow.IsClosed && !purchaseOrderRow.ProductTransactionRows.Any(
                        x => x.Id != Entity.Id && !x.IsDeleted && x.IsClosed))
                {
                    purchaseOrderRow.IsClosed = false;

                    if (AreOrdersProductsMatching)
                    {
                        ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows
                            .First(x => x.Id == Entity.ProductionOrderRowId);

                        productionOrderRow.IsClosed = false;
                    }
                }
            }

            // A series-unload link from this row is soft-deleted together with the series-load
            // link that points at the same linked row, and with the row owning that load link.
            ProductTransactionRowLink seriesUnloadlink = dbContext.ProductTransactionRowLinks
                .Where(x => x.LinkType == LinkType.SeriesUnload && x.ProductTransactionRowId == Entity.Id &&
                            !x.IsDeleted)
                .Include(z => z.ProductTransactionRow).FirstOrDefault();

            if (seriesUnloadlink != null)
            {
                seriesUnloadlink.IsDeleted = true;
                ProductTransactionRowLink seriesLoadLink = dbContext.ProductTransactionRowLinks.Where(x =>
                        x.LinkedProductTransactionRowId == seriesUnloadlink.LinkedProductTransactionRowId &&
                        x.LinkType == LinkType.SeriesLoad && !x.IsDeleted)
                    .Include(z => z.ProductTransactionRow).FirstOrDefault();

                if (seriesLoadLink != null)
                {
                    seriesLoadLink.IsDeleted = true;
                    seriesLoadLink.ProductTransactionRow.IsDeleted = true;
                }
            }

            // For production and transformation links, both the link and the linked row are
            // soft-deleted.
            List<LinkType> linkTypes = new List<LinkType>
            {
                LinkType.Production,
                LinkType.TransformationDestination,
                LinkType.TransformationSource
            };

            foreach (ProductTransactionRowLink row in productTransactionRow.ProductTransactionRowLinks
                .Where(x => !x.IsDeleted && linkTypes.Contains(x.LinkType)))
            {
                row.IsDeleted = true;
                row.LinkedProductTransactionRow.IsDeleted = true;
            }

            // For tray assembly child links, only the link records are soft-deleted; the rows they
            // join stay as they are.
            List<LinkType> trayAssemblyLinkTypes = new List<LinkType>
            {
                LinkType.TrayAssemblyParent,
                LinkType.TrayAssemblyChild,
            };

            foreach (ProductTransactionRowLink row in productTransactionRow.ProductTransactionRowChildrenLinks
                .Where(x => !x.IsDeleted && trayAssemblyLinkTypes.Contains(x.LinkType)))
            {
                row.IsDeleted = true;
            }

            // The row is soft-deleted and stays in the table with IsDeleted set.
            productTransactionRow.IsDeleted = true;

            // A result of -1 returns false and skips the interface sync.
            int saved = dbContext.SaveChanges();

            if (saved == -1)
            {
                return false;
            }

            InboundProductTransactionInterfacesHelper.SyncInboundProductTransactionRow(dbContext, productTransactionRow,
                true);

            return true;
        }

        /// <summary>
        /// Opens its own context on the selected connection string. AsNoTracking returns a detached
        /// entity, or null when the id is absent.
        /// </summary>
        public override ProductTransactionRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer erpDatabaseContainer =
                new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString))
            {
                IQueryable<ProductTransactionRow> cat = erpDatabaseContainer.ProductTransactionRows;

                if (defaultIncludes != null)
                {
                    // Each include path is chained in turn. Example: ["ProductTransaction",
                    // "ProductTransactionRowPallets"] becomes
                    // cat.Include("ProductTransaction").Include("ProductTransactionRowPallets").
                    cat = defaultIncludes.Aggregate(cat, (current, include) => current.Include(include));
                }

                return cat.AsNoTracking().FirstOrDefault(x => x.Id == id);
            }
        }

        public override IEnumerable<ProductTransactionRow> GetEntities(
            global::System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer erpDatabaseContainer =
                new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                    .SelectedConnectionString))
            {
                IQueryable<ProductTransactionRow> cat = erpDatabaseContainer.ProductTransactionRows;

                if (defaultIncludes != null)
                {
                    cat = defaultIncludes.Aggregate(cat, (current, include) => current.Include(include));
                }

                // ToList runs the query before the context is disposed; enumerating a deferred
                // query after the using block would fail.
                return cat.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Recomputes Entity.IsClosed from this row's product, purchase order row and main
        /// quantity.
        /// </summary>
        public void TresholdCheck(ErpDatabaseContainer dbContext)
        {
            Entity.IsClosed = GetIsClosedFromTresholdCheck(Entity.ProductId, Entity.PurchaseOrderRowId,
                Entity.MainQuantity, dbContext);
        }

        /// <summary>
        /// Returns true when the stored non-deleted rows of the purchase order row plus quantity
        /// reach the order quantity times the threshold. It is false when the purchase order row is
        /// not found, including a null id.
        /// </summary>
        public static bool GetIsClosedFromTresholdCheck(int productId, int? purchaseOrderRowId, decimal quantity,
            ErpDatabaseContainer dbContext)
        {
            Product product = dbContext.Products
                .Include("ProductGroup.Material")
                .FirstOrDefault(x => x.Id == productId);

            IQueryable<ProductTransactionRow> inboundProductTransactionRowsFromPurchaseOrderRow = dbContext
                .ProductTransactionRows
                .Where(x => !x.IsDeleted)
                .Where(x => x.PurchaseOrderRowId == purchaseOrderRowId);

            PurchaseOrderRow purchaseOrderRow = dbContext.PurchaseOrderRows.Find(purchaseOrderRowId);

            // DefaultIfEmpty(0m) makes the sum 0 when the order row has no inbound rows yet.
            decimal quantityFromInboundProductTransactions = inboundProductTransactionRowsFromPurchaseOrderRow
                .Select(x => x.MainQuantity)
                .DefaultIfEmpty(0m)
                .Sum();

            // The setting is used as a direct multiplier of the order quantity.
            decimal threshold = AppSettings.GetValue<decimal>("ManufacturingInformations.AutoCloseInboundRowThresholdPercentage");

            // Under this customization, paper roll products use a fixed 0.9 threshold. The product
            // must exist when productId is non-zero, or reading ProductGroup throws.
            if (CustomizedCode.IsQualeTro() && !((int?) productId).IsNullOrZero() && product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
            {
                threshold = (decimal) 0.9;
            }

            // Example: order quantity 1000, threshold 0.95, already received 800 and quantity 160
            // give 960 ≥ 950, so the row is closed.
            bool isClosed = purchaseOrderRow != null && quantityFromInboundProductTransactions + quantity >=
                purchaseOrderRow.MainQuantity * threshold;

            return isClosed;
        }

        /// <summary>
        /// Loads the transaction's rows and counts those with the same IsPalletMovement flag.
        /// Pallet-movement rows get negative numbers. Example: three ordinary rows give 3, and two
        /// pallet-movement rows give -2.
        /// </summary>
        public int GetNextRowNumber(ErpDatabaseContainer dbContext)
        {
            dbContext.Entry(Entity.ProductTransaction).Collection(x => x.ProductTransactionRows).Load();

            int currentRowNumber = Entity.ProductTransaction.ProductTransactionRows.Count(x => x.IsPalletMovement == Entity.IsPalletMovement);

            if (Entity.IsPalletMovement)
            {
                return currentRowNumber * -1;
            }

            return currentRowNumber;
        }

        /// <summary>
        /// Unlike GetNextRowNumber, this adds one to the count. Example: three ordinary rows give
        /// 4, and two pallet-movement rows give -3.
        /// </summary>
        public async Task<int> GetNextRowNumberAsync(ErpDatabaseContainer dbContext)
        {
            await dbContext.Entry(Entity.ProductTransaction).Collection(x => x.ProductTransactionRows).LoadAsync();

            int currentRowNumber = Entity.ProductTransaction.ProductTransactionRows.Count(x => x.IsPalletMovement == Entity.IsPalletMovement);

            int nextRowNumber = currentRowNumber + 1;

            if (Entity.IsPalletMovement)
            {
                return nextRowNumber * -1;
            }

            return nextRowNumber;
        }

        /// <summary>
        /// Only for UDC-handled rows. Existing pallets are removed first, then UdcNumber new
        /// pallets are built, but only when both the main quantity and UdcNumber are non-zero.
        /// </summary>
        public void GeneratePackingList(ErpDatabaseContainer dbContext)
        {
            if (!IsUdcHandled)
            {
                return;
            }

            // Deletes Pallets if they exist
            if (Entity.ProductTransactionRowPallets.Any(
                x => !x.IsDeleted))
            {
                RemovePallets(dbContext);
            }

            if (((decimal?) Entity.MainQuantity).IsNullOrZero() || ((int?) Entity.UdcNumber).IsNullOrZero())
            {
                return;
            }

            // RemovePallets leaves UdcNumber unchanged, so this builds as many pallets as the row
            // already counts.
            LoadPallets();
        }

        /// <summary>
        /// Builds UdcNumber pallets; a count of zero or less builds none. SSCC and barcode start
        /// blank and are filled by Save after the first save. Quantities are set afterwards by
        /// LoadPalletsQuantities.
        /// </summary>
        public void LoadPallets()
        {
            // Add Pallets according to UDC
            for (int i = 0; i < Entity.UdcNumber; i++)
            {
                Pallet pallet = new Pallet
                {
                    Sscc = string.Empty,
                    Barcode = string.Empty,
                    ProductId = Entity.ProductId,
                    InboundProductTransactionRow = Entity,
                    OriginalProductionOrderRowId = Entity.ProductionOrderRowId,
                    ProductionOrderRowId = Entity.ProductionOrderRowId,
                    CertificationId = Entity.CertificationId,
                    DeclarationId = Entity.DeclarationId,
                    DepositLocationId = DepositLocationId,
                    ExpirationDate = Entity.ExpirationDate
                };

                ProductTransactionRowPallet productTransactionRowPallet = new ProductTransactionRowPallet
                {
                    ProductTransactionRow = Entity,
                    Pallet = pallet
                };

                Entity.ProductTransactionRowPallets.Add(productTransactionRowPallet);
            }

            LoadPalletsQuantities(null);
        }

        /// <summary>
        /// Moves an existing pallet onto this row. Clearing the stored row id and setting the
        /// navigation makes the foreign key follow Entity on save. The pallet is taken out of the
        /// transformation of its previous row. The new link takes the pallet's quantity, and
        /// UdcNumber grows by one.
        /// </summary>
        public void AddExistentPallet(ErpDatabaseContainer dbContext,
            ProductTransactionRowPallet productTransactionRowPallet,
            out ProductTransactionRowPallet parsedProductTransactionRowPallet)
        {
            Pallet pallet = productTransactionRowPallet.Pallet;
            pallet.InboundProductTransactionRowId = 0;
            pallet.InboundProductTransactionRow = Entity;
            pallet.RemoveFromTransformation(productTransactionRowPallet.ProductTransactionRow, dbContext);

            parsedProductTransactionRowPallet = new ProductTransactionRowPallet
            {
                ProductTransactionRow = Entity,
                Quantity = pallet.Quantity,
                Pallet = pallet
            };

            Entity.ProductTransactionRowPallets.Add(parsedProductTransactionRowPallet);
            Entity.UdcNumber++;
            NotifyPropertyChanged("UdcNumber");
        }

        /// <summary>
        /// Creates one new pallet holding quantity, and gives the same quantity to its link row.
        /// UdcNumber grows by one so the packing count matches the pallets.
        /// </summary>
        public void AddPallet(decimal quantity, out ProductTransactionRowPallet productTransactionRowPallet)
        {
            Pallet pallet = new Pallet
            {
                Sscc = string.Empty,
                Barcode = string.Empty,
                ProductId = Entity.ProductId,
                InboundProductTransactionRow = Entity,
                ProductionOrderRowId = Entity.ProductionOrderRowId,
                OriginalProductionOrderRowId = Entity.ProductionOrderRowId,
                CertificationId = Entity.CertificationId,
                DeclarationId = Entity.DeclarationId,
                DepositLocationId = DepositLocationId,
                Quantity = quantity,
            };

            productTransactionRowPallet = new ProductTransactionRowPallet
            {
                ProductTransactionRow = Entity,
                Pallet = pallet,
                Quantity = quantity
            };

            Entity.ProductTransactionRowPallets.Add(productTransactionRowPallet);
            Entity.UdcNumber++;
            NotifyPropertyChanged("UdcNumber");
        }

        /// <summary>
        /// The ToList snapshot is needed because the loop removes items from the collection it
        /// walks. UdcNumber is left unchanged.
        /// </summary>
        public void RemovePallets(ErpDatabaseContainer dbContext)
        {
            foreach (ProductTransactionRowPallet productTransactionRowPallet in Entity.ProductTransactionRowPallets
                .Where(x => !x.IsDeleted)
                .ToList())
            {
                productTransactionRowPallet.Pallet.InboundProductTransactionRow = null;

                // Only tracked entities are removed from the context, since Remove on a detached
                // entity throws. Pallets that were never saved are just dropped from the
                // collection.
                if (dbContext.Entry(productTransactionRowPallet.Pallet).State != EntityState.Detached)
                {
                    dbContext.Pallets.Remove(productTransactionRowPallet.Pallet);
                }

                Entity.ProductTransactionRowPallets.Remove(productTransactionRowPallet);

                if (dbContext.Entry(productTransactionRowPallet).State != EntityState.Detached)
                {
                    dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
                }
            }
        }

        /// <summary>
        /// Removes one pallet the same way as RemovePallets, then decrements UdcNumber and notifies
        /// bound views.
        /// </summary>
        public void RemovePallet(ProductTransactionRowPallet productTransactionRowPallet, ErpDatabaseContainer dbContext)
        {
            productTransactionRowPallet.Pallet.InboundProductTransactionRow = null;

            if (dbContext.Entry(productTransactionRowPallet.Pallet).State != EntityState.Detached)
            {
                dbContext.Pallets.Remove(productTransactionRowPallet.Pallet);
            }

            Entity.ProductTransactionRowPallets.Remove(productTransactionRowPallet);

            if (dbContext.Entry(productTransactionRowPallet).State != EntityState.Detached)
            {
                dbContext.ProductTransactionRowPallets.Remove(productTransactionRowPallet);
            }

            Entity.UdcNumber--;
            NotifyPropertyChanged("UdcNumber");
        }

        #endregion
        /// <summary>
        /// Setting true clears QuantityPerPallet and recalculates the UDC count from the routing.
        /// All three notifications follow, because each of those values depends on this flag.
        /// </summary>
        public bool ShouldUseQuantityFromBomRouting
        {
            get
            {
                return _shouldUseQuantityFromBomRouting;
            }
            set
            {
                _shouldUseQuantityFromBomRouting = value;

                if (_shouldUseQuantityFromBomRouting)
                {
                    QuantityPerPallet = null;
                    BomRoutingRecalcUdcNumber();
                }

                NotifyPropertyChanged("ShouldUseQuantityFromBomRouting");
                NotifyPropertyChanged("QuantityFromBomRouting");
                NotifyPropertyChanged("QuantityPerPallet");
            }
        }

        /// <summary>
        /// True only for UDC-handled rows with a non-zero routing quantity. Each read runs the
        /// database query in QuantityFromBomRouting.
        /// </summary>
        public bool HasQuantityFromBomRouting
        {
            get
            {
                return IsUdcHandled && QuantityFromBomRouting != 0;
            }
        }

        /// <summary>
        /// Opens a new context on every read. Returns the QuantityPerPallet of the routing reached
        /// through the first non-deleted BOM component of the product, when the setting is on.
        /// Returns 0 otherwise, or when that value is null or zero. The setter discards assigned
        /// values.
        /// </summary>
        public int QuantityFromBomRouting
        {
            get
            {
                if (!((int?) Entity.ProductId).IsNullOrZero() && AppSettings.GetValue<bool>("DepositInformations.ShouldTransformationUseBomPalletQuantity"))
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        BomRouting bomRouting = dbContext.BomComponents.Include(x => x.BomRouting).Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).Select(x => x.BomRouting).FirstOrDefault();

                        if (bomRouting != null && !bomRouting.QuantityPerPallet.IsNullOrZero())
                        {
                            return bomRouting.QuantityPerPallet.Value;
                        }
                    }
                }

                return 0;
            }
            set
            {
            }
        }
    }
}
