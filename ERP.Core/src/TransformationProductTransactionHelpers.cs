/*
 * Finds unpriced rows of a product transaction that can take over a price from earlier stock
 * movements, asks the user to confirm them, and writes the confirmed prices.
 * TryInheritTransferPrices drives the flow: _canInheritTransferPrices builds candidate items, the
 * dialog returns the chosen ones, _inheritTransferPrices writes prices into the tracked rows, and
 * the shared context saves them. Candidates come from a product that appears in exactly two
 * unpriced rows tied to a priced production order row, or from pairs of opposite-sign rows with
 * matching quality and dimensions. _getCartonQuality separately resolves a corrugated sheet's
 * quality from its BOM or sheet details.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using TomsToolbox.Essentials;
using Action = System.Action;

namespace ERP.Core
{
    public static class TransformationProductTransactionHelpers
    {

        /// <summary>
        /// Returns false when there is no candidate and true when the user confirms nothing.
        /// Otherwise it returns whether the save wrote any entry.
        /// </summary>
        public static async Task<bool> TryInheritTransferPrices(ProductTransaction productTransaction, MahApps.Metro.Controls.MetroWindow window, ErpDatabaseContainer dbContext)
        {
            var canInherit = await _canInheritTransferPrices(productTransaction, dbContext);
            if (!canInherit.Key)
                return false;
            // The dialog gets every candidate and returns only the items the user keeps, so its
            // list, not the candidate list, decides what gets priced.
            var groups = await DialogsManager.PromptConfirmTransferInheritPrice(canInherit.Value, dbContext, window);
            if (!groups.Any())
                return true;

            await _inheritTransferPrices(groups, dbContext);

            var saveResult = await dbContext.SaveChangesAsync();

            // Any written entry counts as success; several priced rows are saved together.
            return saveResult > 0;
        }

        private static async Task<KeyValuePair<bool, List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem>>> _canInheritTransferPrices(ProductTransaction productTransaction, ErpDatabaseContainer dbContext)
        {
            // Deleted rows and rows that already carry a nonzero price are excluded. Duplicate ids
            // are kept because the later count relies on them.
            var productIds = productTransaction.ProductTransactionRows
                 .Where(x => !x.IsDeleted && x.ValuePerUnit is null or 0)
                 .Select(x => x.ProductId).ToList();
            List<int> productTypesToRemove = new()
            {
              ProductGroupProductTypes.FinishedGood,
              ProductGroupProductTypes.SemifinishedPieces,
              ProductGroupProductTypes.SemifinishedSheets,
            };
            // Runs one query per distinct product, and FirstAsync throws if an id has no product
            // record. RemoveAll drops every occurrence of an excluded product.
            foreach (var productId in productIds.Distinct().ToList())
            {
              var productTypeId = await dbContext.Products
                   .Where(x => x.Id == productId)
                   .Select(x => x.ProductGroup.Material.ProductTypeId)
                   .FirstAsync();
              if (productTypesToRemove.Contains(productTypeId))
              {
                  productIds.RemoveAll(x => x == productId);
              }
            }

            // Keeps only products that occur in exactly two unpriced rows; for example, ids [5, 5,
            // 7, 9, 9, 9] become [5]. Count runs over the list as it was before the reassignment,
            // because ToList evaluates the query first.
            productIds = productIds.Distinct().Where(x => productIds.Count(y => y == x) == 2).ToList();

            // Zero-quantity rows are left out here, although they were included in the pair count
            // above.
            var groupsList = productTransaction.ProductTransactionRows
                 .Where(x => productIds.Contains(x.ProductId) && x.MainQuantity != 0 && x.ValuePerUnit is null or 0 && !x.IsDeleted)
                 .GroupBy(x => x.ProductId).ToList();

            List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem> groups = new List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem>();
            foreach (var group in groupsList)
            {
                // A group needs an incoming row and an outgoing row linked to a production order
                // row, or it is skipped.
                if (!group.Any(x => x.MainQuantity > 0) || !group.Any(x => x.MainQuantity < 0 && x.ProductionOrderRowId.HasValue))
                    continue;

                // Only the first linked production order row is used for the lookup.
                var productionOrderRowId = group.Where(x => x.MainQuantity < 0 && x.ProductionOrderRowId.HasValue).Select(x => x.ProductionOrderRowId).First();
                // Searches for any live row of the same product and production order row with a
                // nonzero price, preferring the invoice price. The row must come from an inbound
                // transaction without subcontractor treatment or be an outgoing transformation
                // row. A match turns the whole group into one candidate keyed by product id.
                var hasUnfinishedWork = await dbContext.ProductTransactionRows
                   .Where(x =>
                        x.ProductId == group.Key &&
                        x.ProductionOrderRowId == productionOrderRowId &&
                        (x.InvoiceValuePerUnit ?? x.ValuePerUnit) != null &&
                        (x.InvoiceValuePerUnit ?? x.ValuePerUnit) != 0 &&

                        ((x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                          x.ProductTransaction.TransactionType.SubcontractorTreatmentId == null)
                         ||
                         (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId &&
                          x.MainQuantity < 0))
                         &&
                         !x.IsDeleted
                   ).AnyAsync();
                if (hasUnfinishedWork)
                {
                    groups.Add(new ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem(
                        group.ToList(), group.Key));
                }
            }
            // Rows not claimed by a product id are matched by quality instead. A row whose product
            // yields no quality is dropped.
            var qualityRows = new Dictionary<ProductTransactionRow, Quality>();
            foreach (var productTransactionRow in productTransaction.ProductTransactionRows.Where(x => !productIds.Contains(x.ProductId) && x.MainQuantity != 0 && x.ValuePerUnit is null or 0 && !x.IsDeleted))
            {
                Quality quality = null;
                // Runs the synchronous quality lookup on the thread pool and awaits it before the
                // null check.
                await Task.Run(() =>
                {
                    quality = QualityHelper.GetQualityFromProduct(dbContext, productTransactionRow.ProductId);
                });
                if (quality != null)
                {
                    qualityRows.Add(productTransactionRow, quality);
                }
            }

            // Each pass takes the first remaining row and looks for another row with the opposite
            // quantity sign, the same quality id, both dimensions and the same grammage. A match
            // makes a two-row candidate and both rows leave the dictionary. An unmatched row is
            // simply removed, so each pass shrinks the dictionary and the loop ends.
            while (qualityRows.Any())
            {
                var qualityRow = qualityRows.First();
                var row = qualityRows.Where(x => (qualityRow.Key.MainQuantity > 0 && x.Key.MainQuantity < 0 ||
                                              qualityRow.Key.MainQuantity < 0 && x.Key.MainQuantity > 0) &&
                                             qualityRow.Value.Id == x.Value.Id &&
                                             qualityRow.Key.Dimension1 == x.Key.Dimension1 &&
                                             qualityRow.Key.Dimension2 == x.Key.Dimension2 &&
                                             qualityRow.Key.Grammage == x.Key.Grammage
                    ).FirstOrDefault();
                // FirstOrDefault on a dictionary returns a pair with a null key when nothing
                // matches, and this pattern filters that case out.
                if (row is { Key: not null, Value: not null })
                {
                    groups.Add(new ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem(
                        new() { qualityRow.Key, row.Key }, qualityRow.Value));
                    qualityRows.Remove(row.Key);
                }
                qualityRows.Remove(qualityRow.Key);
            }

            // The flag only reflects whether the list is nonempty.
            return new KeyValuePair<bool, List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem>>(groups.Any(), groups);
        }

        /// <summary>
        /// Only positive-quantity rows get the item's decremented value per unit, and outgoing rows
        /// keep their value. The changes stay in the context until the caller saves.
        /// </summary>
        private static async Task _inheritTransferPrices(List<ConfirmTransferInheritPriceDialogViewModel.TransferInheritPriceItem> groups, ErpDatabaseContainer dbContext)
        {
            foreach (var group in groups)
            {
                var preforms = group.ProductTransactionRows.Where(x => x.MainQuantity > 0);
                foreach (var productTransactionRow in preforms)
                {
                    productTransactionRow.ValuePerUnit = group.DecrementedValuePerUnit;
                }
            }
        }

        /// <summary>
        /// Returns a quality only for corrugated sheet products. It first tries the production
        /// quality of the first BOM component that uses the product. Failing that, for products
        /// whose group treatment is the configured stock treatment, it uses the product's sheet
        /// detail quality. Otherwise it returns null.
        /// </summary>
        public static async Task<Quality> _getCartonQuality(int productId, ErpDatabaseContainer dbContext)
        {
            var corrugated = ProductGroupProductTypes.CorrugatedSheet;
            Quality quality = null;
            // Include loads ProductGroup.Material for the type check, and FirstAsync throws when
            // the product does not exist.
            var product = await dbContext.Products
                                        .Where(x => x.Id == productId)
                                        .Include("ProductGroup.Material")
                                        .FirstAsync();
            if (product != null)
            {
                if (product.ProductGroup.Material.ProductTypeId == corrugated)
                {
                    var bomComponent = await dbContext.BomComponents
                            .Where(x => x.ProductId == productId)
                            .Include("Bom.BomDetail.ProductionQuality")
                            .FirstOrDefaultAsync();
                    if (bomComponent != null)
                    {
                        quality = bomComponent.Bom.BomDetail.ProductionQuality;
                    }
                    if (quality == null)
                    {
                        // The stock treatment id comes from application settings under the
                        // ProductGroupTreatments entry.
                        int stockId = AppSettings
                                                .GetValue<int>($"Advanced.ComboBoxItemsIds." +
                                                               $"{nameof(ProductGroupTreatments)}:Stock");
                        if (product.ProductGroup.TreatmentId == stockId)
                        {
                            var productSheet = await dbContext.ProductSheetDetails
                                        .Where(x => x.ProductId == productId)
                                        .Include(x => x.Quality)
                                        .FirstOrDefaultAsync();
                            if (productSheet != null)
                            {
                                quality = productSheet.Quality;
                            }
                        }
                    }
                }
            }
            return quality;
        }
    }
}
