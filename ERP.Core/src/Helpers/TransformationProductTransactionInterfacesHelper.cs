/*
 * Writes sync-log entries that mark production-order-linked product transaction rows for transfer,
 * and saves them. The list and transaction overloads filter rows and hand each one to the row
 * overload. The row overload exits unless order sheets are enabled, the row has a production order
 * row and positive quantity, and it has no ExternalEventId. For semifinished products in an
 * integrated factory, _canWriteIntegratedOrderSheet can stop the write. _writeOrderSheet makes the
 * final product-group check and writes two log entries.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using Humanizer;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using v = ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.Helpers
{
    public static class TransformationProductTransactionInterfacesHelper
    {
        /// <summary>
        /// With isCancel set, only deleted rows are synced. Otherwise only non-deleted rows are.
        /// Pallet movements and suspended rows are always skipped.
        /// </summary>
        public static void SyncTransformationProductTransaction(ErpDatabaseContainer dbContext, List<ProductTransactionRow> transformationProductTransactionRows, bool isCancel = false)
        {
            foreach (var item in transformationProductTransactionRows.Where(x => x.IsDeleted == isCancel && !x.IsPalletMovement && !x.IsSuspended))
            {
                SyncTransformationProductTransaction(dbContext, item, isCancel);
            }
        }

        public static void SyncTransformationProductTransaction(ErpDatabaseContainer dbContext, ProductTransaction transformationProductTransaction, bool isCancel = false)
        {
            // Same filter as the list overload, applied to the transaction's own rows.
            foreach (var item in transformationProductTransaction.ProductTransactionRows.Where(x => x.IsDeleted == isCancel && !x.IsSuspended && !x.IsPalletMovement))
            {
                SyncTransformationProductTransaction(dbContext, item, isCancel);
            }
        }

        public static void SyncTransformationProductTransaction(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow, bool cancel = false)
        {
            if (!DRUtils.IsOrderSheetsEnabled)
            {
                return;
            }

            if (!v.IsNullOrZero(productTransactionRow.ProductionOrderRowId) && productTransactionRow.MainQuantity > 0)
            {
                if (!productTransactionRow.ExternalEventId.HasValue)
                {
                    if (InstallationUtils.IsIntegratedFactory())
                    {
                        var productTypeId = dbContext.Products.Where(x => x.Id == productTransactionRow.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                        // The product type comes from the product's group material. A product with
                        // no match yields the default value, which goes to the semifinished check
                        // as is.
                        if (ProductGroupProductTypes.IsSemifinishedMaterial(productTypeId))
                        {
                            // A true result means the row is left unwritten. A false result falls
                            // through to _writeOrderSheet.
                            if (_canWriteIntegratedOrderSheet(dbContext, productTransactionRow))
                            {
                                return;
                            }
                        }
                    }

                    _writeOrderSheet(dbContext, productTransactionRow, cancel);
                }
            }
        }

        /// <summary>
        /// Returns false only when the open production order row's active BOM has a component
        /// routed on a corrugator-group machine and no inbound row yet exists for that product and
        /// production order row. Every other case returns true, so nothing is written.
        /// </summary>
        public static bool _canWriteIntegratedOrderSheet(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow)
        {
            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productTransactionRow.ProductionOrderRowId).AsNoTracking().FirstOrDefault();
            if (productionOrderRow is null || productionOrderRow.IsClosed)
            {
                return true;
            }
            var bom = dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).Include(x => x.BomComponents.Select(y => y.BomRouting.Machine)).AsNoTracking().FirstOrDefault();
            if (bom is null)
            {
                return true;
            }
            // The corrugator machine-group id is read from application settings, so a different
            // configured value changes which BOMs count as corrugator ones.
            var corrugatorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            var isCorrugatorBom = bom.BomComponents.Any(x => !x.IsDeleted && x.BomRouting is not null && x.BomRouting.Machine.MachineGroupId == corrugatorId);
            if (!isCorrugatorBom)
            {
                return true;
            }
            // The inbound row must be non-deleted, non-suspended and of positive quantity,
            // matching the conditions the sync itself applies.
            return dbContext.ProductTransactionRows.Where(x =>
                !x.IsDeleted &&
                !x.IsSuspended &&
                x.MainQuantity > 0 &&
                x.ProductId == productTransactionRow.ProductId &&
                x.ProductionOrderRowId == productTransactionRow.ProductionOrderRowId &&
                x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
            ).Any();
        }

        /// <summary>
        /// Writes nothing for a closed production order row or when the finished product has no
        /// active BOM.
        /// </summary>
        public static void _writeOrderSheet(ErpDatabaseContainer dbContext, ProductTransactionRow productTransactionRow, bool cancel)
        {
            var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productTransactionRow.ProductionOrderRowId).Include(x => x.Product).AsNoTracking().First();
            if (productionOrderRow.IsClosed)
            {
                return;
            }
            var finiteProduct = productionOrderRow.Product;
            var productionOrderProduct = dbContext.Products.Where(x => x.Id == productTransactionRow.ProductId).AsNoTracking().First();
            // This BOM lookup filters out deleted BOMs, like the integrated check.
            var bom = dbContext.Boms.Where(x => x.ProductId == finiteProduct.Id && !x.IsDeleted).Include(x => x.BomComponents.Select(y => y.BomRouting)).AsNoTracking().FirstOrDefault();

            if (bom is not null)
            {
                var corrugatedSheetTypeId = ProductGroupProductTypes.CorrugatedSheet;
                var foldingCartonSheetTypeId = ProductGroupProductTypes.FoldingCarton;

                var corrugatedSheetProductGroupIds = dbContext.ProductGroups.Where(x => (x.Material.ProductTypeId == corrugatedSheetTypeId || x.Material.ProductTypeId == foldingCartonSheetTypeId) && !x.IsDeleted)
                                                          .Select(x => x.Id).ToList();
                // Input product groups of the BOM's routed components. Example: routings with
                // ProductGroupIdIn 12 and 15 let a row whose product is in group 12 qualify.
                var corrugatedBomReferenceProductGroupIds = bom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId.HasValue).Select(x => x.BomRouting.ProductGroupIdIn).Distinct()
                                                                             .ToList();
                // The row qualifies if its product's group has the corrugated-sheet or
                // folding-carton type, is a routing input group, or, with the finished-good
                // setting on, the product is the BOM's own product.
                if (corrugatedSheetProductGroupIds.Contains(productionOrderProduct.ProductGroupId) || corrugatedBomReferenceProductGroupIds.Contains(productionOrderProduct.ProductGroupId) ||
                    (DRUtils.IsOrderSheetManagingFinishedGood && productionOrderProduct.Id == bom.ProductId))
                {
                    // The cancel flag is passed to the row's log entry only. The production order
                    // row entry is always written without it.
                    SyncDataLog.Write(dbContext, DrDataTransferClass.ProductTransactionRows, productTransactionRow.Id, null, cancel);
                    SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrderRows, (int)productTransactionRow.ProductionOrderRowId, null);
                    // SaveChanges commits every pending change tracked by the shared dbContext,
                    // not only these two log entries.
                    dbContext.SaveChanges();
                }
            }
        }
    }
}
