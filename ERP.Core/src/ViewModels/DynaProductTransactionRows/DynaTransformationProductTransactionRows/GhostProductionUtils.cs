/*
 * Helpers for ghost production: a production row recorded before real pallets exist for it. The
 * ghost row is created through a modal add dialog, under a transformation document shared per
 * deposit and calendar day. Later, real pallets of the same production order row are attached to
 * the ghost's pallets as children, and the ghost inbound row's quantity is reduced by what they
 * cover. Ghost pallets that never got an outbound row are removed, and a ghost's uncovered
 * remainder can be turned into a real pallet on a real row. Each public method opens its own
 * database context, except MaterializeGhost, which works inside the caller's context.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows
{
    public class GhostProductionUtils
    {
        public static string GhostProductionTransactionType
        {
            // Holds the transaction type code read from application settings under the
            // manufacturing key; it is only a code, and the Id property below looks up the
            // matching row.
            get { return AppSettings.GetValue<string>("ManufacturingInformations.GhostProductionTransactionType"); }
        }

        /// <summary>
        /// Returns null when the setting is empty. Otherwise it returns the Id of the first
        /// non-deleted transaction type whose Code matches. Every read opens a new context and runs
        /// the query again.
        /// </summary>
        public static int? GhostProductionTransactionTypeId
        {
            get
            {
                string ghostTransformationTypeCode = GhostProductionTransactionType;
                if (string.IsNullOrEmpty(ghostTransformationTypeCode))
                    return null;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int? ghostTransformationTypeId = dbContext.TransactionTypes
                        .Where(x => x.Code == ghostTransformationTypeCode && x.IsDeleted == false)
                        .Select(x => x.Id)
                        .FirstOrDefault();

                    return ghostTransformationTypeId;
                }
            }
        }

        public static string ManualProductionMachine
        {
            get { return AppSettings.GetValue("DepositInformations.ManualProductionMachine"); }
        }

        /// <summary>
        /// Works the same way as the transaction type Id, but for the machine code stored under the
        /// deposit settings key. It returns null when that setting is empty.
        /// </summary>
        public static int? ManualProductionMachineId
        {
            get
            {
                string manualProductionMachine = ManualProductionMachine;
                if (string.IsNullOrEmpty(manualProductionMachine))
                    return null;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int? manualProductionMachineId = dbContext.Machines
                        .Where(x => x.Code == manualProductionMachine && x.IsDeleted == false)
                        .Select(x => x.Id)
                        .FirstOrDefault();

                    return manualProductionMachineId;
                }
            }
        }

        /// <summary>
        /// Opens the ghost row dialog and waits until the user closes it, then returns the Id of
        /// the row entity held by the dialog's view model. The transformation lookup and the window
        /// are built inside the dispatcher call because they create WPF controls. The caller's
        /// onGhostPalletsLoad callback runs only after the dialog has closed.
        /// </summary>
        public static async Task<int> CreateGhostPallets(ProductTransactionRow productTransactionRow, Action onGhostPalletsLoad, DynaWindow dynaWindow)
        {
            // The semaphore starts at zero and allows at most one count, so the WaitAsync below
            // cannot finish until the Closed handler calls Release.
            SemaphoreSlim signal = new SemaphoreSlim(0, 1);

            int productTransactionRowId = 0;

            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                int ghostProductionTransformationId = _getGhostProductionTransformationId(productTransactionRow.ProductTransaction);

                AddWindow addWindow = _getAddWindow(productTransactionRow, ghostProductionTransformationId);

                addWindow.Closed += (o, e) =>
                {
                    // The Id is read before Dispose. The variable is captured by this closure and
                    // read by the method after the wait.
                    productTransactionRowId = (addWindow.DataContext as DynaTransformationProductTransactionRowAddViewModel).Model.Entity.Id;

                    (addWindow.DataContext as DynaTransformationProductTransactionRowAddViewModel).Dispose();

                    // Release lets the awaiting code continue.
                    signal.Release();
                };

                WindowsManager.OpenWindowDialog(addWindow, dynaWindow, "TransformationProductTransactionRows.TransformationProductTransactionRowAdd.Title.Label");
            });

            await signal.WaitAsync();

            onGhostPalletsLoad.Invoke();

            return productTransactionRowId;
        }

        /// <summary>
        /// Reuses an existing transformation if one qualifies: it must not be deleted, must have
        /// the same deposit and the same calendar day (TruncateTime drops the time), and must hold
        /// at least one non-deleted ghost-produced row. For example, a document at 09:00 and one at
        /// 17:30 on the same day share one transformation. Otherwise a new one is created and
        /// saved.
        /// </summary>
        private static int _getGhostProductionTransformationId(ProductTransaction productTransaction)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var existingTransformation = dbContext.ProductTransactions.Where(x => 
                        x.IsDeleted == false && 
                        DbFunctions.TruncateTime(x.DocumentDate) == DbFunctions.TruncateTime(productTransaction.DocumentDate) && 
                        x.DepositId == productTransaction.DepositId && 
                        x.ProductTransactionRows.Any(r => r.IsGhostProduced && r.IsDeleted == false))
                    .FirstOrDefault();

                if (existingTransformation == null)
                {
                    using (var transformation = new DynaTransformationProductTransactionModel(new ProductTransaction()))
                    {
                        // GetValueOrDefault turns a null type or machine Id, from an empty
                        // setting, into 0.
                        transformation.Entity.TransactionTypeId = GhostProductionTransactionTypeId.GetValueOrDefault();
                        transformation.Entity.MachineId = ManualProductionMachineId.GetValueOrDefault();
                        transformation.Entity.DocumentDate = productTransaction.DocumentDate;
                        transformation.Entity.DepositId = productTransaction.DepositId;

                        // Save is called with this method's context, and its return value supplies
                        // the Id. The using block disposes the model after the save.
                        existingTransformation = transformation.Save(dbContext);
                    }
                }

                return existingTransformation.Id;
            }
        }

        /// <summary>
        /// The new row is tied to the transformation only through ProductTransactionId. The fields
        /// are filled after the add control has been built around the model. Both flags are set on
        /// the same view model that the Closed handler later reads.
        /// </summary>
        private static AddWindow _getAddWindow(ProductTransactionRow productTransactionRow, int ghostProductionTransformationId)
        {
            var ghostRowModel = new DynaTransformationProductTransactionRowModel(new ProductTransactionRow { ProductTransactionId = ghostProductionTransformationId });

            var dynaTransformationProductTransactionRowAdd = new DynaTransformationProductTransactionRowAdd(null, ghostRowModel);

            _populateGhostProductionTransformationRow(ghostRowModel, productTransactionRow);

            (dynaTransformationProductTransactionRowAdd.DataContext as DynaTransformationProductTransactionRowAddViewModel)._disableAutoSetQuantity = true;
            (dynaTransformationProductTransactionRowAdd.DataContext as DynaTransformationProductTransactionRowAddViewModel).IsModeLoad = true;

            var addWindow = new AddWindow(dynaTransformationProductTransactionRowAdd, true);

            return addWindow;
        }

        /// <summary>
        /// Works out the production order row for the ghost. It uses the source row's own Id if
        /// that is set, otherwise the Id stored on its purchase order row, otherwise one found
        /// through its delivery. If none applies it stays null. IsNullOrZero treats both null and 0
        /// as absent. The context is used only for lookups and nothing is saved.
        /// </summary>
        private static void _populateGhostProductionTransformationRow(DynaTransformationProductTransactionRowModel ghostRowModel, ProductTransactionRow productTransactionRow)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int? productionOrderRowId = null;

                if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero())
                {
                    productionOrderRowId = productTransactionRow.ProductionOrderRowId;
                }
                else if (!productTransactionRow.PurchaseOrderRowId.IsNullOrZero())
                {
                    productionOrderRowId = dbContext.PurchaseOrderRows
                        .Where(x => x.Id == productTransactionRow.PurchaseOrderRowId)
                        .Select(x => x.ProductionOrderRowId).FirstOrDefault();
                }
                else if (!productTransactionRow.DeliveryId.IsNullOrZero())
                {
                    // First throws when no delivery has that Id. The Include loads the sales order
                    // and its production order rows, so the match below runs in memory.
                    var delivery = dbContext.Deliveries
                        .Where(x => x.Id == productTransactionRow.DeliveryId)
                        .Include("SalesOrderRow.Order.ProductionOrderRows")
                        .First();

                    // A production order row is used only when the sales order is locked. It is
                    // matched by row number, so sales order row 3 maps to the non-deleted
                    // production order row 3.
                    if(delivery.SalesOrderRow.Order.IsLocked)
                    {
                        productionOrderRowId = delivery.SalesOrderRow.Order.ProductionOrderRows
                        .Where(x => x.IsDeleted == false && x.RowNumber == delivery.SalesOrderRow.RowNumber)
                        .Select(x => x.Id)
                        .FirstOrDefault();
                    }
                    else
                        productionOrderRowId = null;
                }

                // Copies the product, category, declaration, certification, units and both
                // quantities from the source row. Price, both discounts and the UDC count are set
                // to zero.
                ghostRowModel.Entity.IsGhostProduced = true;
                ghostRowModel.ProductionOrderRowId = productionOrderRowId;
                ghostRowModel.ProductId = productTransactionRow.ProductId;
                ghostRowModel.Entity.ProductCategoryId = productTransactionRow.ProductCategoryId;
                ghostRowModel.Entity.DeclarationId = productTransactionRow.DeclarationId;
                ghostRowModel.Entity.CertificationId = productTransactionRow.CertificationId;
                ghostRowModel.Entity.MainMeasureUnitId = productTransactionRow.MainMeasureUnitId;
                ghostRowModel.Entity.AlternativeMeasureUnitId = productTransactionRow.AlternativeMeasureUnitId;
                ghostRowModel.Entity.MainQuantity = productTransactionRow.MainQuantity;
                ghostRowModel.Entity.AlternativeQuantity = productTransactionRow.AlternativeQuantity;               
                ghostRowModel.Entity.ValuePerUnit = 0;
                ghostRowModel.Entity.CreationDate = DateTime.Now;
                ghostRowModel.Entity.Discount1 = 0;
                ghostRowModel.Entity.Discount2 = 0;

                ghostRowModel.UdcNumber = 0;
            }
        }

        /// <summary>
        /// First attaches real pallets to the ghost pallets of this production order row that still
        /// lack quantity. Then it deletes the ghost pallets of that row that have no outbound row.
        /// The row lookup throws when the Id does not exist.
        /// </summary>
        public static void FeedGhostPallets(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productionOrderRow = dbContext.ProductionOrderRows
                    .Where(x => x.Id == productionOrderRowId)
                    .Include("Order")
                    .First();

                // Foreach Ghost pallet linked to a productionOrderRow
                var ghostPallets = dbContext.Pallets
                    .Where(x => x.ProductionOrderRowId == productionOrderRowId && x.IsDeleted == false && x.IsGhostProduced == true && x.OutboundProductTransactionRowId != null &&
                    x.GhostChildrenPallets.Where(k => !k.IsDeleted).Select(h => h.Quantity).DefaultIfEmpty(0).Sum() < x.Quantity)
                    .Include("GhostChildrenPallets")
                    .ToList();

                foreach (var ghostPallet in ghostPallets)
                {
                    _feedGhostPallet(productionOrderRowId, ghostPallet, dbContext);
                }

                // This runs after the feeding loop and is limited to ghost pallets that have no
                // outbound row.
                var palletsWithNoQuantity = dbContext.Pallets.Where(x => x.ProductionOrderRowId == productionOrderRowId && x.IsDeleted == false && x.IsGhostProduced == true && x.OutboundProductTransactionRowId == null).ToList();

                foreach (var unusedPallet in palletsWithNoQuantity)
                {
                    _removeUnusedGhostPallet(unusedPallet, dbContext);
                }
            }
        }

        /// <summary>
        /// Marks the pallet and its link to the inbound row as deleted, takes the pallet's quantity
        /// off the inbound row's main quantity, and saves. This runs once per pallet. Both lookups
        /// throw when the inbound row or the link is missing.
        /// </summary>
        private static void _removeUnusedGhostPallet(Pallet ghostPallet, ErpDatabaseContainer dbContext)
        {
            var ghostInbound = dbContext.ProductTransactionRows.Where(x => x.Id == ghostPallet.InboundProductTransactionRowId.Value).First();
            var ghostPtrp = dbContext.ProductTransactionRowPallets.Where(x => x.ProductTransactionRowId == ghostPallet.InboundProductTransactionRowId.Value && x.PalletId == ghostPallet.Id).First();

            ghostPtrp.IsDeleted = true;
            ghostPallet.IsDeleted = true;

            ghostInbound.MainQuantity -= ghostPallet.Quantity;

            dbContext.SaveChanges();
        }

        /// <summary>
        /// Fills one ghost's shortfall with free real pallets of the same production order row. The
        /// missing quantity is the ghost quantity minus its non-deleted children. For example, 100
        /// minus 0 gives 100.
        /// </summary>
        private static void _feedGhostPallet(int productionOrderRowId, Pallet ghostPallet, ErpDatabaseContainer dbContext)
        {
            decimal missingQuantity = ghostPallet.Quantity - ghostPallet.GhostChildrenPallets.Where(k => !k.IsDeleted).Select(x => x.Quantity).DefaultIfEmpty(0).Sum();

            // Candidates are non-deleted, non-ghost pallets that have not been downloaded, have no
            // outbound row and have no ghost father. They are sorted largest first so the greedy
            // pass below tries big pallets first.
            var potentialPallets = dbContext.Pallets
                .Where(x => !x.IsDeleted && !x.IsGhostProduced && x.HasBeenDownloaded == false && x.OutboundProductTransactionRowId == null && x.ProductionOrderRowId == productionOrderRowId &&
                x.GhostFatherPalletId == null)
                .OrderByDescending(x => x.Quantity)
                .ToList();

            // With no candidates the method returns without changing or saving anything.
            if (potentialPallets.Any())
            {
                List<Pallet> linkedGhostPallets = new List<Pallet>();

                // The loop runs over a copy because it removes items from potentialPallets. It
                // takes every candidate that still fits. For example, with 100 missing and
                // candidates 60, 50, 30, 20: 60 is taken, leaving 40; 50 is skipped; 30 is taken,
                // leaving 10; 20 is skipped. It stops as soon as the missing amount is exactly
                // zero.
                foreach (var potentialPallet in potentialPallets.ToList())
                {
                    if (potentialPallet.Quantity <= missingQuantity)
                    {
                        linkedGhostPallets.Add(potentialPallet);

                        potentialPallets.Remove(potentialPallet);

                        missingQuantity = missingQuantity - potentialPallet.Quantity;

                        if (missingQuantity == 0)
                        {
                            break;
                        }
                    }
                }

                // Any shortfall left over is covered by splitting the first remaining candidate
                // that is larger than it. In the example that is 50, split into 10 and 40. The
                // quantities are passed with the missing part first, and the first returned link's
                // pallet becomes the ghost's child.
                if (missingQuantity > 0 && potentialPallets.Any(x => x.Quantity > missingQuantity))
                {
                    var palletToSplit = potentialPallets.First(x => x.Quantity > missingQuantity);

                    var ghostOutbound = dbContext.ProductTransactionRows.Where(x => x.Id == ghostPallet.OutboundProductTransactionRowId.Value).First();

                    var ghostProductTransactionRowPallet = new ProductTransactionRowPallet { Pallet = palletToSplit, ProductTransactionRowId = ghostPallet.OutboundProductTransactionRowId.Value };

                    var splittedPallets = DynaOutboundProductTransactionRowPalletModel.Split(ghostProductTransactionRowPallet, ghostOutbound, new List<decimal> { missingQuantity, palletToSplit.Quantity - missingQuantity }, dbContext);

                    // The pallet that was split is marked downloaded and given the ghost's
                    // outbound row, so it is no longer a candidate in later runs.
                    palletToSplit.HasBeenDownloaded = true;
                    palletToSplit.OutboundProductTransactionRowId = ghostPallet.OutboundProductTransactionRowId.Value;

                    // Saving here gives the split children their database Ids, and BuildSscc needs
                    // those Ids. Only children with an empty SSCC get a code. The second save
                    // stores those codes.
                    dbContext.SaveChanges();

                    foreach (var childPallet in palletToSplit.ChildrenPallets.Where(x => !x.IsDeleted && x.Sscc == string.Empty))
                    {
                        childPallet.Sscc = childPallet.Barcode = Utility.BuildSscc(childPallet.Id, false);
                    }

                    dbContext.SaveChanges();

                    potentialPallets.Remove(palletToSplit);

                    Pallet ghostChildPallet = splittedPallets.First().Pallet;

                    linkedGhostPallets.Add(ghostChildPallet);
                }

                // Each linked pallet becomes a child of the ghost, takes the ghost's outbound row
                // and is marked downloaded. The ghost inbound row's main quantity drops by each
                // pallet's quantity. In the example, 60 + 30 + 10 take it down by 100.
                ProductTransactionRow ghostInbound = dbContext.ProductTransactionRows.Where(x => x.Id == ghostPallet.InboundProductTransactionRowId.Value).First();
                
                foreach (var linkedGhostPallet in linkedGhostPallets)
                {
                    linkedGhostPallet.GhostFatherPalletId = ghostPallet.Id;
                    ghostPallet.GhostChildrenPallets.Add(linkedGhostPallet);

                    linkedGhostPallet.OutboundProductTransactionRowId = ghostPallet.OutboundProductTransactionRowId.Value;
                    linkedGhostPallet.HasBeenDownloaded = true;

                    ghostInbound.MainQuantity -= linkedGhostPallet.Quantity;
                }

                // If the ghost pallet's product Id is null or zero, the rounding uses 2 places.
                // Otherwise it uses DecimalsNumber from the product group of the inbound row's
                // product.
                int decimalPlacesNumber = ((int?)ghostPallet.ProductId).IsNullOrZero() == false ? dbContext.Products.Where(x => x.Id == ghostInbound.ProductId).Select(x => x.ProductGroup.DecimalsNumber).First() : 2;
                
                // The alternative quantity is converted again from the reduced main quantity and
                // rounded, so the two quantities stay consistent.
                ghostInbound.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(ghostInbound.ProductId, ghostInbound.MainMeasureUnitId, ghostInbound.AlternativeMeasureUnitId, ghostInbound.Dimension1, ghostInbound.Dimension2, ghostInbound.Grammage ?? 0, ghostInbound.MainQuantity, 0), decimalPlacesNumber);

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Writes the given Id into LinkedProductTransactionRowId on every listed row that exists.
        /// Ids with no matching row are skipped, and a single save covers all of them.
        /// </summary>
        public static void SetLinkedRowIdOnGhostPalletProductions(List<int> ghostPalletProductTransactionRowIds, int productTransactionId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var ghostProductTransactionRows = dbContext.ProductTransactionRows.Where(x => ghostPalletProductTransactionRowIds.Contains(x.Id)).ToList();

                foreach (var ghostProductTransactionRow in ghostProductTransactionRows)
                {
                    ghostProductTransactionRow.LinkedProductTransactionRowId = productTransactionId;
                }

                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Loads each row into its own model using the shared context and deletes it through that
        /// model. Each model is disposed before the next Id is handled.
        /// </summary>
        public static void DeleteGhostProductions(List<int> ghostPalletProductTransactionRowIds)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var ghostPalletProductTransactionRowId in ghostPalletProductTransactionRowIds)
                {
                    using (var transformationProductTransactionRow = new DynaTransformationProductTransactionRowModel(ghostPalletProductTransactionRowId, dbContext))
                    {
                        transformationProductTransactionRow.Delete(dbContext);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the part of a ghost pallet that its children do not cover into a real pallet. The
        /// real pallet is placed on a non-ghost row that is linked to the ghost's inbound row, and
        /// is then attached as a ghost child like the other children. It uses the caller's context.
        /// </summary>
        public static bool MaterializeGhost(Pallet ghostPallet, ErpDatabaseContainer dbContext)
        {
            int transformationId = dbContext.Pallets.Where(x => x.Id == ghostPallet.Id).Select(x => x.InboundProductTransactionRow.ProductTransactionId).First();

            // The real row is found through its link to the ghost inbound row, so every ghost
            // pallet of one inbound row adds to the same real row.
            var materializedRow = dbContext.ProductTransactionRows.Where(x => !x.IsGhostProduced && !x.IsDeleted && x.LinkedProductTransactionRowId == ghostPallet.InboundProductTransactionRowId).FirstOrDefault();

            if (materializedRow == null)
            {
                // AsNoTracking returns a detached copy. Setting its Id to 0 makes Add insert a new
                // row instead of changing the ghost row.
                materializedRow = dbContext.ProductTransactionRows.Where(x => x.Id == ghostPallet.InboundProductTransactionRowId).AsNoTracking().FirstOrDefault();

                materializedRow.Id = 0;
                materializedRow.UdcNumber = 0;
                materializedRow.MainQuantity = 0;
                materializedRow.AlternativeQuantity = 0;
                materializedRow.ValuePerUnit = 0;
                materializedRow.IsGhostProduced = false;
                // Linked to the ghost inbound row so the lookup above finds it for the next ghost
                // pallet of the same row.
                materializedRow.LinkedProductTransactionRowId = ghostPallet.InboundProductTransactionRowId.Value;

                dbContext.ProductTransactionRows.Add(materializedRow);

                // This save assigns the new row's Id, which the pallet uses as its inbound row
                // below.
                dbContext.SaveChanges();
            }

            // The pallet is also a detached copy with Id 0, so it is inserted as a new pallet. The
            // barcode is built from the Sscc after it has already been replaced.
            var materializedPallet = dbContext.Pallets.Where(x => x.Id == ghostPallet.Id).AsNoTracking().First();

            materializedPallet.Id = 0;
            materializedPallet.Sscc = materializedPallet.Sscc.Replace("G0", "1G");
            materializedPallet.Barcode = materializedPallet.Sscc.Replace("G0", "1G");
            // The new pallet's quantity is whatever the ghost's children do not cover. Example:
            // ghost 100, children 70, so the new pallet holds 30. Deleted children are not
            // counted.
            materializedPallet.Quantity = materializedPallet.Quantity - ghostPallet.GhostChildrenPallets.Where(k => !k.IsDeleted).Select(x => x.Quantity).DefaultIfEmpty(0).Sum();

            materializedPallet.IsGhostProduced = false;
            materializedPallet.OutboundProductTransactionRowId = null;
            materializedPallet.InboundProductTransactionRowId = materializedRow.Id;
            materializedPallet.HasBeenDownloaded = false;

            // The link quantity equals the pallet quantity, and the row gains both that quantity
            // and one more UDC. For example, a real row holding 50 from an earlier ghost goes to
            // 80 when a 30 pallet is added.
            var productTransactionRowPallet = new ProductTransactionRowPallet { Pallet = materializedPallet, Quantity = materializedPallet.Quantity };

            materializedRow.ProductTransactionRowPallets.Add(productTransactionRowPallet);

            materializedRow.MainQuantity += materializedPallet.Quantity;
            materializedRow.AlternativeQuantity = MeasureUnitModel.ConvertTo(materializedRow.ProductId, materializedRow.MainMeasureUnitId, materializedRow.AlternativeMeasureUnitId, materializedRow.Dimension1, materializedRow.Dimension2, materializedRow.Grammage ?? 0, materializedRow.MainQuantity, 0);
            materializedRow.UdcNumber++;

            ProductTransactionRow ghostInbound = dbContext.ProductTransactionRows.Where(x => x.Id == ghostPallet.InboundProductTransactionRowId.Value).First();

            // The new pallet is attached as a ghost child in the same way as in _feedGhostPallet.
            // This overwrites the outbound row and downloaded flag set a few lines above.
            materializedPallet.GhostFatherPalletId = ghostPallet.Id;
            ghostPallet.GhostChildrenPallets.Add(materializedPallet);

            materializedPallet.OutboundProductTransactionRowId = ghostPallet.OutboundProductTransactionRowId.Value;
            materializedPallet.HasBeenDownloaded = true;

            // The ghost inbound row loses the new pallet's quantity. Its alternative quantity is
            // then converted and rounded with the same decimal rule used when feeding.
            ghostInbound.MainQuantity -= materializedPallet.Quantity;

            int decimalPlacesNumber = ((int?)ghostPallet.ProductId).IsNullOrZero() == false ? dbContext.Products.Where(x => x.Id == ghostInbound.ProductId).Select(x => x.ProductGroup.DecimalsNumber).First() : 2;

            ghostInbound.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(ghostInbound.ProductId, ghostInbound.MainMeasureUnitId, ghostInbound.AlternativeMeasureUnitId, ghostInbound.Dimension1, ghostInbound.Dimension2, ghostInbound.Grammage ?? 0, ghostInbound.MainQuantity, 0), decimalPlacesNumber);

            // Returns true when any row was written; this save usually writes several entities.
            return dbContext.SaveChanges() > 0;
        }
    }
}
