/*
 * Finds products that a stereo definition or tool makes unavailable but that a BOM still needs,
 * and turns each into an UnavailableStereoDefinitionAndTool. Get runs one filtered Entity
 * Framework query asynchronously with the cancellation token field, then walks the results in
 * memory and calls _loadBom for each product's active BOM. _loadBom hands back its results through
 * the fields _bomProductId, _bomCode, _bomDescription, _stateDescription, _customerName and
 * _productionOrderRows, so each product copies them right after its own call.
 * UnavailableSystemStatusIds and UnavailableBomStatusIds narrow the filters only when they hold at
 * least one id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <inheritdoc />
    public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
    {
        #region GET UNAVAILABLE

        /// <summary>
        /// Returns an empty list when no product passes the three filters, and _loadBom is then
        /// never called.
        /// </summary>
        private async Task<List<UnavailableStereoDefinitionAndTool>> Get()
        {
            // One new context on the selected connection string serves the main query and every
            // _loadBom call. It is disposed when this block ends, so all reads must finish before
            // the method returns.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A product is kept when a non-deleted stereo definition OR a non-deleted tool has
                // a status that is not available; one match on either side is enough. If
                // UnavailableSystemStatusIds is empty, any non-available status counts. If it
                // holds {4, 7}, only those two count. A null SystemStatusId is compared as 0, so
                // it matches only when 0 is in the list.
                var query = dbContext
                    .Products
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.StereoDefinitions.Any(stereoDefinition => !stereoDefinition.IsDeleted && !stereoDefinition.SystemStatus.IsAvailable && (UnavailableSystemStatusIds.Any() ? UnavailableSystemStatusIds.Contains(stereoDefinition.SystemStatusId ?? 0) : true)) || x.Tools.Any(tool => !tool.IsDeleted && !tool.SystemStatus.IsAvailable && (UnavailableSystemStatusIds.Any() ? UnavailableSystemStatusIds.Contains(tool.SystemStatusId ?? 0) : true)));

                // Drops any product that has at least one purchase order row that is neither
                // deleted nor closed.
                query = query
                    .Where(x => !dbContext.PurchaseOrderRows.Any(purchaserderRow => !purchaserderRow.IsDeleted && !purchaserderRow.IsClosed && purchaserderRow.ProductId == x.Id));

                // Keeps only products referenced by a non-deleted routing material, either through
                // ProductId or through StereoProductId. That material's routing must have a
                // non-deleted component on a BOM whose status allows creating a production order
                // or preordering materials. When UnavailableBomStatusIds is non-empty, that BOM's
                // status id must also be in it.
                query = query
                    .Where(x => dbContext.BomRoutingMaterials.Any(bomRoutingMaterial => !bomRoutingMaterial.IsDeleted && (bomRoutingMaterial.ProductId == x.Id || bomRoutingMaterial.StereoProductId != null && bomRoutingMaterial.StereoProductId == x.Id) &&
                                                                                          bomRoutingMaterial.BomRouting.BomComponents.Any(bomComponent => !bomComponent.IsDeleted && (bomComponent.Bom.BomDetail.BomStatus.CanCreateProductionOrder || bomComponent.Bom.BomDetail.BomStatus.CanPreorderMaterials) && (UnavailableBomStatusIds.Any() ? UnavailableBomStatusIds.Contains(bomComponent.Bom.BomDetail.BomStatusId) : true))));

                // Everything up to ToListAsync becomes one database query, so these subqueries
                // must stay translatable by Entity Framework. StateDescription comes from a
                // non-deleted stereo definition when the product has one, and from a tool
                // otherwise, whatever their availability. ActiveBomIds keeps the BOM status
                // condition from the filter but not the UnavailableBomStatusIds restriction, while
                // BomIds has no status condition at all. Both take the first non-deleted component
                // of each routing and use its BomId, falling back to its alternative cycle's
                // BomId.
                var dummyResult = await query
                    .Select(x => new
                                 {
                                     x.Id,
                                     ProductGroupCode = x.ProductGroup.Code,
                                     x.Code,
                                     Description = x.Description1,
                                     StateDescription = x.StereoDefinitions.Any(stereoDefinition => !stereoDefinition.IsDeleted)
                                                            ? x.StereoDefinitions.Where(stereoDefinition => !stereoDefinition.IsDeleted).Select(stereoDefinition => stereoDefinition.SystemStatus.Description).FirstOrDefault()
                                                            : x.Tools.Where(tool => !tool.IsDeleted).Select(tool => tool.SystemStatus.Description).FirstOrDefault(),
                                     ProductPriceDecimals = x.ProductGroup.PriceDecimalsNumber,
                                     ActiveBomIds = dbContext
                                         .BomRoutingMaterials
                                         .Where(bomRoutingMaterial =>
                                                    !bomRoutingMaterial.IsDeleted &&
                                                    (
                                                        bomRoutingMaterial.ProductId == x.Id || bomRoutingMaterial.StereoProductId != null && bomRoutingMaterial.StereoProductId == x.Id
                                                    )
                                                    &&
                                                    bomRoutingMaterial.BomRouting.BomComponents.Any(bomComponent =>
                                                                                                        !bomComponent.IsDeleted &&
                                                                                                        (bomComponent.Bom.BomDetail.BomStatus.CanCreateProductionOrder || bomComponent.Bom.BomDetail.BomStatus.CanPreorderMaterials))
                                         )
                                         .Select(brm => brm.BomRouting.BomComponents.Where(bomComponent => !bomComponent.IsDeleted).FirstOrDefault())
                                         .Select(bc => bc.BomId ?? bc.BomAlternativeCycle.BomId)
                                         .ToList(),
                                     BomIds = dbContext
                                         .BomRoutingMaterials
                                         .Where(bomRoutingMaterial =>
                                                    !bomRoutingMaterial.IsDeleted &&
                                                    (
                                                        bomRoutingMaterial.ProductId == x.Id || bomRoutingMaterial.StereoProductId != null && bomRoutingMaterial.StereoProductId == x.Id
                                                    )
                                         )
                                         .Select(brm => brm.BomRouting.BomComponents.Where(bomComponent => !bomComponent.IsDeleted).FirstOrDefault())
                                         .Select(bc => bc.BomId ?? bc.BomAlternativeCycle.BomId)
                                         .ToList()
                                 })
                    .ToListAsync(_unavailableStereoDefinitionsAndToolsCurrentCancellationToken);

                // ActiveBomId is the first entry of ActiveBomIds, or the type's default value when
                // the list is empty. The ToList after the _loadBom projection makes it run now,
                // while dbContext is still open and before the final mapping. The shared fields
                // are read in the same lambda right after _loadBom, so each product keeps its own
                // BOM values even though the next call overwrites them.
                var result = dummyResult
                    .Select(x =>
                                new
                                {
                                    x.Id,
                                    ActiveBomId = x.ActiveBomIds.FirstOrDefault(),
                                    x.ProductGroupCode,
                                    x.Code,
                                    x.Description,
                                    x.StateDescription,
                                    x.ProductPriceDecimals,
                                    x.ActiveBomIds,
                                    x.BomIds
                                }
                    )
                    .ToList()
                    .Select(x =>
                            {
                                // Reads the BOM fields and production order rows of this product's active BOM.
                                _loadBom(dbContext, x.ActiveBomId);
                                // Copies the shared fields at once. _productionOrderRows is also
                                // projected and copied with ToList here, so later _loadBom calls
                                // that change those fields cannot alter this product's rows. BomId
                                // takes the first of all BomIds, which can differ from the
                                // ActiveBomId used to load the BOM fields.
                                return
                                new
                                {
                                    x.Id,
                                    BomId = x.BomIds.FirstOrDefault(),
                                    BomProductId = _bomProductId,
                                    x.ProductGroupCode,
                                    x.Code,
                                    x.Description,
                                    x.StateDescription,
                                    BomCode = _bomCode,
                                    BomDescription = _bomDescription,
                                    BomStateDescription = _stateDescription,
                                    BomCustomerName = _customerName,
                                    ProductionOrderRows = _productionOrderRows
                                                              .Select(productionOrderRow =>
                                                                          new
                                                                          {
                                                                              productionOrderRow.DocumentNumber,
                                                                              productionOrderRow.RowNumber,
                                                                              productionOrderRow.ProductionDate,
                                                                              productionOrderRow.CustomerName
                                                                          })
                                                              .ToList(),
                                    x.ProductPriceDecimals,
                                    x.ActiveBomIds,
                                    x.BomIds
                                };
                            }
                    )
                    .ToList()
                    .Select(x =>
                                new UnavailableStereoDefinitionAndTool(x.Id,
                                                                       x.BomId,
                                                                       x.BomProductId,
                                                                       x.ProductGroupCode,
                                                                       x.Code,
                                                                       x.Description,
                                                                       x.StateDescription,
                                                                       x.BomCode,
                                                                       x.BomDescription,
                                                                       x.BomStateDescription,
                                                                       x.BomCustomerName,
                                                                       x.ProductionOrderRows.Select(productionOrderRow => new UnavailableStereoDefinitionAndToolProductionOrderRow(string.Concat(productionOrderRow.DocumentNumber, ".", (productionOrderRow.RowNumber + 1).ToString("00")), productionOrderRow.ProductionDate, productionOrderRow.CustomerName)).ToList(),
                                                                       x.ProductPriceDecimals,
                                                                       x.ActiveBomIds,
                                                                       x.BomIds
                                    )
                    )
                    .ToList();
                // Each production order row is labelled document number, a dot, and the zero-based
                // row number plus one padded to two digits; document "PO15" with RowNumber 2
                // becomes "PO15.03". Row numbers of 99 or more print three digits. The BOM fields
                // and production order rows are read per product, from its active BOM.
                return result;
            }
        }

        #endregion
    }
}
