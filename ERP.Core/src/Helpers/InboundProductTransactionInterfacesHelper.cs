/*
 * Queues sync records in SyncDataLog for inbound product transaction rows, picking one transfer
 * class per row. The two batch overloads filter rows and pass each to
 * SyncInboundProductTransactionRow. That method tries three routes in order: integrated order
 * sheets for semifinished materials, subcontractor record production for subcontractor unloads,
 * then base order sheets. Duplicate checks look in SyncData for non-error entries with the same
 * class and row id. Only _writeOrderSheets calls SaveChanges here; the other routes leave saving
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.Helpers
{
    public static class InboundProductTransactionInterfacesHelper
    {

        public static void SyncInboundProductTransaction(ErpDatabaseContainer dbContext, List<ProductTransactionRow> inboundProductTransactionRows, bool isCancel = false)
        {
            
            // When isCancel is false only non-deleted rows are synced, and when it is true only
            // deleted rows. Pallet movements and suspended rows are always skipped.
            foreach (var productTransactionRow in inboundProductTransactionRows.Where(x => x.IsDeleted == isCancel && !x.IsPalletMovement && !x.IsSuspended))
            {
                if (!isCancel && productTransactionRow.IsSuspended) { continue; }
                SyncInboundProductTransactionRow(dbContext, productTransactionRow, isCancel);
            }
        }

        public static void SyncInboundProductTransaction(ErpDatabaseContainer dbContext, ProductTransaction inboundProductTransaction, bool isCancel = false)
        {
            // Applies the same filter as the list overload, over the rows of one transaction.
            foreach (var productTransactionRow in inboundProductTransaction.ProductTransactionRows.Where(x => x.IsDeleted == isCancel && !x.IsSuspended && !x.IsPalletMovement))
            {
                if (!isCancel && productTransactionRow.IsSuspended) { continue; }
                SyncInboundProductTransactionRow(dbContext, productTransactionRow, isCancel);
            }
        }

        /// <summary>
        /// Routes a single row. The first route that applies returns, so a row is queued under at
        /// most one of the integrated, subcontractor or order-sheet branches.
        /// </summary>
        public static void SyncInboundProductTransactionRow(ErpDatabaseContainer dbContext, ProductTransactionRow inboundProductTransactionRow, bool isCancel = false)
        {
            // The integrated route needs both the order-sheet flag and an integrated-factory
            // installation. The material type comes from the product's group material.
            if (DRUtils.IsOrderSheetsEnabled && InstallationUtils.IsIntegratedFactory())
            {
                var material = dbContext.Products.Where(x => x.Id == inboundProductTransactionRow.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                if (ProductGroupProductTypes.IsSemifinishedMaterial(material))
                {
                    var exists = dbContext.SyncData.Any(x => x.StatusId != SyncData.Error && x.DrDataTransferClass == DrDataTransferClass.IntegratedOrderSheets.ToString() && x.TableRecordId == inboundProductTransactionRow.Id);
                    // A cancel is always queued. A new sync is skipped if a non-error record
                    // already exists for this row, so a repeated save does not queue it twice.
                    // Rows whose earlier record ended in error can be queued again.
                    if (isCancel || !exists)
                    {
                        _writeIntegratedOrderSheets(inboundProductTransactionRow, dbContext, isCancel);
                    }
                    // Returns even when nothing was written, so semifinished rows never fall
                    // through to the record-production or order-sheet routes.
                    return;
                }
            }

            var transactionType = dbContext.ProductTransactions
                            .Where(x => x.Id == inboundProductTransactionRow.ProductTransactionId).Select(x => x.TransactionType).FirstOrDefault();

            // Handles only inbound transactions whose subcontractor treatment is an unload, and
            // only when record production is enabled.
            if (DRUtils.IsInboundRecordProductionEnabled && transactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && transactionType.SubcontractorTreatmentId == DynaTransactionTypeModel.SubcontractorUnloadId)
            {
                _syncDrCorrRecordProduction(dbContext, inboundProductTransactionRow, isCancel);
                return;
            }

            // Rechecks the deleted and pallet conditions because this method can be called
            // directly, without the batch filters.
            if (DRUtils.IsOrderSheetsEnabled && inboundProductTransactionRow.IsDeleted == isCancel && !inboundProductTransactionRow.IsPalletMovement)
            {
                // The duplicate check runs only for non-cancel syncs when base order sheets are by
                // pallet. Cancels and other modes always write.
                if (DRUtils.IsBaseOrderSheetByPallet && !isCancel)
                {
                    var exists = dbContext.SyncData.Any(x => x.StatusId != SyncData.Error && x.DrDataTransferClass == DrDataTransferClass.OrderSheetsBase.ToString() && x.TableRecordId == inboundProductTransactionRow.Id);

                    if (exists)
                    {
                        return;
                    }
                }

                _writeOrderSheets(inboundProductTransactionRow, dbContext, isCancel);
            }
        }

        static void _syncDrCorrRecordProduction(ErpDatabaseContainer dbContext, ProductTransactionRow inboundProductTransactionRow, bool isCancel = false)
        {
            // Falls back to supplier 0 when the transaction has no supplier or is not found.
            var supplierId = dbContext.ProductTransactions.Where(x => x.Id == inboundProductTransactionRow.ProductTransactionId).Select(x => x.SupplierId).FirstOrDefault() ?? 0;

            // True if any active BOM component for this product is routed through subcontractor
            // work belonging to the transaction's supplier.
            var fromSubcontractorMovement = dbContext.BomComponents
            .Where(x => !x.IsDeleted && x.ProductId == inboundProductTransactionRow.ProductId && x.BomRouting != null && x.BomRouting.SubcontractorWorkId != null && x.BomRouting.SubContractorWork.SupplierId == supplierId)
            .Any();

            if (fromSubcontractorMovement)
            {
                SyncDataLog.Write(dbContext, DrDataTransferClass.RecordProductionOC, inboundProductTransactionRow.Id, isCancel: isCancel);
            }
        }

        static void _writeOrderSheets(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, bool isCancel = false)
        {
            // Only rows linked to a production order row and without an external event are
            // considered.
            if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero() && productTransactionRow.ExternalEventId == null)
            {
                // First throws if the linked production order row does not exist.
                var productionOrderRow = dbContext.ProductionOrderRows
                                    .Where(x => x.Id == productTransactionRow.ProductionOrderRowId)
                                    .Include(x => x.Product)
                                    .AsNoTracking()
                                    .First();

                // Closed production orders get no order-sheet records.
                if (productionOrderRow.IsClosed)
                {
                    return;
                }

                var finiteProduct = productionOrderRow.Product;
                var inboundProduct = dbContext.Products.Where(x => x.Id == productTransactionRow.ProductId).AsNoTracking().First();

                // Takes the first non-deleted BOM of the finished product and loads each
                // component's routing for the group check below.
                var finiteBom = dbContext.Boms
                    .Where(x => x.ProductId == finiteProduct.Id && !x.IsDeleted)
                    .Include(x => x.BomComponents.Select(b => b.BomRouting))
                    .AsNoTracking().FirstOrDefault();

                if (finiteBom != null)
                {
                    var corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                    var foldingCartonSheetTypeId = ProductGroupProductTypes.FoldingCarton;

                    var corrugatedBombGroups = dbContext.ProductGroups.Where(x => (x.Material.ProductTypeId == corrugatedSheetTypeId || x.Material.ProductTypeId == foldingCartonSheetTypeId) && !x.IsDeleted).Select(x => x.Id).ToList();
                    // Collects the input product groups of the routings used by the BOM's active,
                    // routed components.
                    var corrugatedBomComponentsProductGroups = finiteBom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId.HasValue).Select(x => x.BomRouting.ProductGroupIdIn).Distinct().ToList();

                    // Qualifies if the inbound product is in a corrugated or folding-carton group,
                    // or in a group fed into a routing of this BOM. With finished-good management
                    // it also qualifies if it is the finished product itself. For example, if the
                    // inbound product is in group 7 and a routing has ProductGroupIdIn 7, the row
                    // is queued.
                    if (corrugatedBombGroups.Contains(inboundProduct.ProductGroupId) || corrugatedBomComponentsProductGroups.Contains(inboundProduct.ProductGroupId) || (DRUtils.IsOrderSheetManagingFinishedGood && inboundProduct.Id == finiteBom.ProductId))
                    {
                        SyncDataLog.Write(dbContext, DrDataTransferClass.OrderSheetsBase, productTransactionRow.Id, isCancel: isCancel);
                        // Production and quality-control records are keyed by the production order
                        // row id, not the transaction row id, and do not receive the cancel flag.
                        SyncDataLog.Write(dbContext, DrDataTransferClass.PlasticProduction, productTransactionRow.ProductionOrderRowId.Value);
                        if (CustomizedCode.IsIxvilix() || CustomizedCode.IsLandebex())
                        {
                            SyncDataLog.Write(dbContext, DrDataTransferClass.OrderSheetQualityControl, productTransactionRow.ProductionOrderRowId.Value);
                        }
                        dbContext.SaveChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Writes unconditionally. The existence check and semifinished test are done by
        /// SyncInboundProductTransactionRow before calling this.
        /// </summary>
        static void _writeIntegratedOrderSheets(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, bool iscancel)
        {
            SyncDataLog.Write(dbContext, DrDataTransferClass.IntegratedOrderSheets, productTransactionRow.Id, isCancel: iscancel);
        }
    }
}
