/*
 * Builds picking warnings for a trip's rows as text. GetPickingChecksAsync reads each row's sales
 * order, customer and bill of materials, and lists the pallets whose quantity is not a multiple of
 * the last routing's per-pallet quantity. GetTripRowRequiredPickingWarningsAsync reloads the
 * qualifying rows from the database and runs one required-picking check per row concurrently. It
 * then merges the results in trip-row sequence order. Both methods return localized text and only
 * read data.
 */
using ERP.Database;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace ERP.Domain.Helpers
{
    public static partial class TripPickingHelper
    {
        /// <summary>
        /// Returns one string of all warnings, grouped by sales order row in trip-row sequence; it
        /// is empty when no pallet breaks the rule.
        /// </summary>
        public static async Task<string> GetPickingChecksAsync(ErpDatabaseContainer dbContext, ObservableCollection<TripRow> tripRows)
        {
            var warnings = string.Empty;
            {
                foreach (var tripRow in tripRows.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
                {
                    var deliveryToCheck = tripRow.Delivery;
                    if (!deliveryToCheck.SalesOrderRowId.IsNullOrZero())
                    {
                        // FirstAsync throws if the referenced sales order row no longer exists, so
                        // a delivery pointing at a missing row stops the whole check.
                        var salesItem = await dbContext.SalesOrderRows.Where(x => x.Id == deliveryToCheck.SalesOrderRowId).Select(x => new { SalesOrderRow = x, Order = x.Order }).FirstAsync();

                        var salesOrderRowPalletsDifferentFromLastBomRouting = string.Empty;
                        // If the customer is missing, FirstOrDefaultAsync returns false for this
                        // flag, and the row is skipped.
                        var useBomQuantityPerPallet = await dbContext.Customers.Where(x => x.Id == salesItem.Order.CustomerId).Select(x => x.OnlyUseBomQuantityPerPallet).FirstOrDefaultAsync();
                        if (useBomQuantityPerPallet)
                        {
                            // Takes the per-pallet quantity of the routing with the highest
                            // sequence among the product's non-deleted components, which is the
                            // last routing step.
                            var lastBomRoutingQuantityPerPallet = await dbContext.BomComponents
                                                                        .Where(x => x.BomRouting != null && !x.IsDeleted && x.Bom.ProductId == salesItem.SalesOrderRow.ProductId)
                                                                        .OrderByDescending(x => x.BomRouting.Sequence)
                                                                        .Select(x => x.BomRouting.QuantityPerPallet)
                                                                        .FirstOrDefaultAsync();
                            // When no routing matches, the query yields the type's default, so the
                            // modulo below runs only for a found, nonzero quantity.
                            if (!lastBomRoutingQuantityPerPallet.IsNullOrZero())
                            {
                                foreach (var tripRowPallet in tripRow.TripRowPallets.Where(x => !x.IsDeleted).OrderBy(x => x.Pallet.Sequence))
                                {
                                    // For example, with 100 per pallet, a quantity of 300 passes,
                                    // while 250 leaves 50 and produces a line.
                                    if (tripRowPallet.Quantity % lastBomRoutingQuantityPerPallet != 0)
                                    {
                                        salesOrderRowPalletsDifferentFromLastBomRouting += $"{$"".PadRight(10, ' ')} {tripRowPallet.Pallet.Sscc}:{(tripRowPallet.Pallet.Sequence + 1):00} : {Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Entities.Product.Properties.PalletQuantity.Label")} " +
                                                                                       $"({tripRowPallet.Pallet.Quantity:N0}) {Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("TripPickingsViewModel.PalletQuantityDifferentFromLastBomRouting.Label")} " +
                                                                                       $"({lastBomRoutingQuantityPerPallet:N0}){Environment.NewLine}";
                                    }
                                }

                                // A header is added only when at least one pallet failed; it shows
                                // document number and one-based row number as "00", or empty
                                // parentheses without the navigation.
                                if (!string.IsNullOrEmpty(salesOrderRowPalletsDifferentFromLastBomRouting))
                                    warnings += $"({(deliveryToCheck.SalesOrderRow != null? deliveryToCheck.SalesOrderRow.Order.DocumentNumber + "." + (deliveryToCheck.SalesOrderRow.RowNumber + 1).ToString("00"): "")}) {Environment.NewLine}" +
                                                $"{salesOrderRowPalletsDifferentFromLastBomRouting}{Environment.NewLine}";
                            }
                        }
                    }
                }
            }
            return warnings;
        }

        /// <summary>
        /// Returns one entry per warning, each prefixed with its trip row and pallet SSCCs, ordered
        /// by trip-row sequence.
        /// </summary>
        public static async Task<List<string>> GetTripRowRequiredPickingWarningsAsync(ErpDatabaseContainer dbContext, ObservableCollection<TripRow> tripRows)
        {
            var tripRowWarnings = new List<string>();

            // Only live rows whose live delivery belongs to a sales order row are checked.
            var tripRowsWithDelivery = tripRows.Where(x => !x.IsDeleted && 
                                                            !x.Delivery.IsDeleted &&
                                                            !x.Delivery.SalesOrderRowId.IsNullOrZero());

            if (!tripRowsWithDelivery.Any()) return tripRowWarnings;

            {
                // Rows are reloaded from the database by Id, so the customer and pallets checked
                // are the saved ones, not unsaved in-memory edits.
                var tripRowIds = tripRowsWithDelivery.Select(x => x.Id).ToList();

                // Customers of trip rows with delivery with sales order row.
                var customerIdsData = await dbContext.TripRows
                                .Where(x => tripRowIds.Contains(x.Id))
                                .Select(x => new
                                {
                                    CustomerId = x.Delivery.SalesOrderRow.Order.CustomerId,
                                    x.Sequence,
                                    TripRowPallets = x.TripRowPallets.Select(p => new
                                    {
                                        ProductId = p.Pallet.ProductId,
                                        Sscc = p.Pallet.Sscc
                                    })
                                })
                                .OrderBy(x => x.Sequence)
                                .ToListAsync();

                // Check if each trip row required pickings.
                var tripRowChecksTasks = customerIdsData.Select(async customerIdData =>
                {
                    // Each check runs concurrently and opens its own context on the selected
                    // database, because one Entity Framework context cannot run parallel queries.
                    using (var dbContextInside = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Product ids are passed per pallet, so one product on several pallets
                        // appears several times.
                        var warnings = await dbContextInside.TripRowProcessRequiredPickingCheckAsync(customerIdData.CustomerId,
                                                                                               customerIdData.TripRowPallets.Select(x => x.ProductId).ToList());

                        // Each warning is labelled with the one-based sequence, two digits, and
                        // the comma-joined SSCCs of all the row's pallets.
                        if (warnings.Any()) return warnings.Select(x => $"{Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Entities.TripRow.Label")}#{(customerIdData.Sequence + 1):00} {string.Join(", ", customerIdData.TripRowPallets.Select(x => x.Sscc))}\n{x}\n").ToList();
                        return new List<string>(new[] { "" });
                    }
                }).ToList();

                // All checks finish before any result is read, so a failing check surfaces here as
                // an exception.
                await Task.WhenAll(tripRowChecksTasks);

                // Tasks are read in list order, which keeps trip-row sequence order whatever order
                // the checks completed in.
                foreach(var tripRowCheckTask in tripRowChecksTasks)
                {
                    var tripRowCheck = await tripRowCheckTask;
                    if(tripRowCheck.Any())
                        tripRowWarnings.AddRange(tripRowCheck);
                }
            }
            return tripRowWarnings;
        }
    }
}
