/*
 * Finds a stored sheet bill of materials that matches a requested configuration field for field,
 * and hands it back through an out parameter. The lookup runs in three stages. First, a database
 * query filters on the scalar detail values. Next, the routing lists of each candidate are loaded
 * and compared in memory against the caller's routings. Last, the joined vertical score values and
 * score type ids are compared. The first surviving candidate wins, and the boolean result reports
 * whether one was found.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public partial class DynaSheetsOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Functions

        #region Misc

        /// <summary>
        /// Returns true and sets savedBom when a match exists; otherwise savedBom is null and the
        /// result is false. A null bomRoutings or bomScoreTypes throws from the LINQ calls.
        /// </summary>
        public static bool TryGetExistentSheetsBom(int requestQualityId, int productionQualityId, int sheetLength, int sheetWidth, bool noTrimRequired, int? certificationId, int? declarationId, int? salesRollSize, List<BomRouting> bomRoutings, List<BomScoreType> bomScoreTypes, string standardLabelType, string customLabelType, int? standardLabelQuantity, int? customLabelQuantity, out Bom savedBom)
        {
            // Each routing field becomes its own list ordered by Sequence, so the order of the
            // caller's list does not matter. An empty bomRoutings list only matches BOMs that have
            // no non-deleted routing components.
            var currentPalletTypes = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.PalletTypeId).ToList();

            var currentQuantityPerBundles = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.QuantityPerBundle).ToList();

            var currentLayersPerPallets = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.LayersPerPallet).ToList();

            var currentBundlesPerLayers = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.BundlesPerLayer).ToList();

            var currentQuantityPerPallets = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.QuantityPerPallet).ToList();

            var currentVerticalBundlesPerPallet = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.VerticalBundlesPerPallet).ToList();

            var currentPalletNumBundleLengths = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.PalletNumBundleLength).ToList();

            // All eight lists come from the same sorted routings, so position i in each list
            // describes the same routing step. The stored side is built the same way for the
            // comparison below.
            var currentMachineIds = bomRoutings.OrderBy(x => x.Sequence).Select(x => x.MachineId).ToList();

            // The context is disposed once the method returns. The query is forced into memory
            // with ToList inside this block, so the entities are not read after disposal.
            using (var c = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only BOMs whose Type equals this value are considered.
                var sheetType = 1;

                // Every scalar filter is an exact equality, including the nullable ids and the
                // label fields. A single differing value, such as a sheet width of 1200 against
                // 1210, excludes the BOM.
                var col = c.Boms.Where(x => !x.IsDeleted &&
                                              x.Type == sheetType &&
                                              x.BomDetail.RequestQualityId == requestQualityId &&
                                              x.BomDetail.ProductionQualityId == productionQualityId &&
                                              x.BomDetail.SheetLength == sheetLength &&
                                              x.BomDetail.SheetWidth == sheetWidth &&
                                              x.BomDetail.NoTrimRequired == noTrimRequired &&
                                              x.BomDetail.CertificationId == certificationId &&
                                              x.BomDetail.DeclarationId == declarationId &&
                                              x.BomDetail.SalesRollSize == salesRollSize &&
                                              x.BomDetail.StandardLabelType == standardLabelType &&
                                              x.BomDetail.StandardLabelQuantity == standardLabelQuantity &&
                                              x.BomDetail.CustomLabelType == customLabelType &&
                                              x.BomDetail.CustomLabelQuantity == customLabelQuantity);

                // The projection loads each candidate's non-deleted, routing-linked components
                // ordered by routing Sequence. AsNoTracking keeps the results out of change
                // tracking. The SequenceEqual checks run in memory after ToList, because they
                // compare against local lists. A candidate passes only if all eight lists match in
                // length, order and values.
                var d = col.Select(x => new
                {
                    Bom = x,
                    BomScoreTypes = x.BomScoreTypes.Where(y => !y.IsDeleted && y.OrientationId == BomScoreTypeModel.VerticalOrientationId),
                    BomRoutingMachineIds = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.MachineId).ToList(),
                    BomRoutingPalletTypeIds = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.PalletTypeId).ToList(),
                    BomRoutingQuantityPerBundles = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.QuantityPerBundle).ToList(),
                    BomRoutingLayersPerPallets = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.LayersPerPallet).ToList(),
                    BomRoutingBundlesPerLayers = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.BundlesPerLayer).ToList(),
                    BomRoutingQuantityPerPallets = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.QuantityPerPallet).ToList(),
                    BomRoutingVerticalBundlesPerPallets = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.VerticalBundlesPerPallet).ToList(),
                    BomRoutingPalletNumBundleLengths = x.BomComponents.Where(y => y.BomRoutingId != null && !y.IsDeleted).OrderBy(y => y.BomRouting.Sequence).Select(y => y.BomRouting.PalletNumBundleLength).ToList()
                }).AsNoTracking().ToList().Where(x => x.BomRoutingPalletTypeIds.SequenceEqual(currentPalletTypes) &&
                                                      x.BomRoutingQuantityPerBundles.SequenceEqual(currentQuantityPerBundles) &&
                                                      x.BomRoutingLayersPerPallets.SequenceEqual(currentLayersPerPallets) &&
                                                      x.BomRoutingBundlesPerLayers.SequenceEqual(currentBundlesPerLayers) &&
                                                      x.BomRoutingQuantityPerPallets.SequenceEqual(currentQuantityPerPallets) &&
                                                      x.BomRoutingVerticalBundlesPerPallets.SequenceEqual(currentVerticalBundlesPerPallet) &&
                                                      x.BomRoutingMachineIds.SequenceEqual(currentMachineIds) &&
                                                      x.BomRoutingPalletNumBundleLengths.SequenceEqual(currentPalletNumBundleLengths)).Select(x => new
                {
                    x.Bom,
                    Scores = string.Join(" - ", x.BomScoreTypes.Select(a => a.Value)),
                    ScoreTypeIds = string.Join(" - ", x.BomScoreTypes.Select(b => b.ScoreTypeId))
                });

                // The caller's non-deleted vertical score types are joined with " - " in list
                // order and compared as strings with the candidate's joined values and ids. For
                // example, values 10 and 20 give "10 - 20", which does not match "20 - 10". Both
                // the values string and the ids string must match.
                savedBom = d.Where(x => x.Scores == string.Join(" - ", bomScoreTypes.Where(a => a.OrientationId == BomScoreTypeModel.VerticalOrientationId && !a.IsDeleted)
                    .Select(b => b.Value))).Where(x => x.ScoreTypeIds == string.Join(" - ", bomScoreTypes.Where(a => a.OrientationId == BomScoreTypeModel.VerticalOrientationId && !a.IsDeleted)
                        .Select(b => b.ScoreTypeId))).Select(x => x.Bom).FirstOrDefault();

                // When several candidates pass every check, FirstOrDefault keeps only the first
                // one in result order.
                return savedBom != null;
            }
        }

        #endregion

        #endregion
    }
}
