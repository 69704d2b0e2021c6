/*
 * Loads purchase order rows for tools, stereo definitions and plant material from the database,
 * together with their BOM links, stock movement and additional-field flags, and turns them into
 * PendantPurchaseOrderRow objects. Two small existence checks on additional-field definitions run
 * first, and their results are captured as constants in the main query. The main query is built in
 * one pass: filters, then a first projection that gathers columns and related entities, then a
 * second projection that derives BOM codes and status flags from them. It runs on the server with
 * the shared cancellation token field, and the last mapping step runs in memory.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels
{
public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
{
    /// <summary>
    /// An id of 0 returns every matching row, and any other id returns at most that one row. An
    /// Open state keeps only unclosed rows, a Closed state keeps only closed rows, and any other
    /// state keeps both. An empty systemStatusIds list accepts any status, and an empty
    /// bomStatusIds list skips the BOM filter entirely. A days value of -1 removes the date limit.
    /// </summary>
    private async Task<List<PendantPurchaseOrderRow>> LoadEntitiesAsync(int id, StereoDefinitionsAndToolsOrderState state, List<int> systemStatusIds, List<int> bomStatusIds, int days)
    {
        // The context is created for each call and disposed on exit, so the query, including
        // ToListAsync, has to finish inside this block. The connection string is read when the
        // call starts, so switching the selected connection later has no effect on a load already
        // running.
        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            // A document date must be on or after maxDate for its row to be kept. For example,
            // days = 30 keeps documents dated up to thirty days before today, and days = 0 keeps
            // only documents dated today or later. DateTime.MinValue lets every date through.
            var maxDate = days == -1 ? DateTime.MinValue : DateTime.Today.AddDays(-days);

            // These names are only used by the two definition checks below. The
            // HasAdditionalFields projection compares against its own "Tools" and
            // "StereoDefinitions" literals, so renaming these variables alone leaves that check
            // unchanged.
            var toolsName = "Tools";
            var stereoDefinitionsName = "StereoDefinitions";

            // Deleted definitions are not counted. The resulting flag becomes
            // SupportsAdditionalFields for any row that has a tool.
            var areToolsAdditionalFieldsSupported = await dbContext.AdditionalFieldDefinitions.AnyAsync(x => x.Table.Name == toolsName && !x.IsDeleted);
            // This flag is used only when the row has no tool but does have a stereo definition. A
            // row with neither gets false.
            var areStereoDefinitionsAdditionalFieldsSupported = await dbContext.AdditionalFieldDefinitions.AnyAsync(x => x.Table.Name == stereoDefinitionsName && !x.IsDeleted);
            // A row passes the product filter if its product has a non-deleted tool or stereo
            // definition whose status, with null read as 0, is in systemStatusIds. It also passes
            // if the product is non-deleted plant material. Such plant-material rows can have a
            // null Tool and StereoDefinition, which makes HasSystemStatus false. BOM matching
            // looks at routing materials whose ProductId or StereoProductId equals the row's
            // product. BomComponent is the first non-deleted component among those routings whose
            // BOM status allows production orders. BomId falls back to the alternative cycle's
            // BomId when the component has none.
            var query = dbContext.PurchaseOrderRows
                .Where(x => !x.IsDeleted)
                .Where(x => id == 0 || (id != 0 && id == x.Id))
                .Where(x => state == StereoDefinitionsAndToolsOrderState.Open ? !x.IsClosed : true)
                .Where(x => state == StereoDefinitionsAndToolsOrderState.Closed ? x.IsClosed : true)
                .Where(x => x.PurchaseOrder.DocumentDate >= maxDate)
                .Where(x => x.Product.Tools.Any(t => !t.IsDeleted && (systemStatusIds.Any() ? systemStatusIds.Contains(t.SystemStatusId ?? 0) : true))
                            || x.Product.StereoDefinitions.Any(s => !s.IsDeleted && (systemStatusIds.Any() ? systemStatusIds.Contains(s.SystemStatusId ?? 0) : true))
                            || (x.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PlantMaterial && !x.Product.IsDeleted))
                .Where(x => bomStatusIds.Any()
                                ? dbContext.BomRoutingMaterials.Any(brm => (!brm.IsDeleted) && (brm.ProductId == x.ProductId || brm.StereoProductId == (int?)x.ProductId)
                                                                           && brm.BomRouting.BomComponents.Any(bomc => bomStatusIds.Contains(bomc.Bom.BomDetail.BomStatusId)))
                                : true)
                .Select(x => new
                {
                    x.Id,
                    x.PurchaseOrderId,
                    x.PurchaseOrder.CurrencyId,
                    x.PurchaseOrder.SupplierId,
                    x.ProductId,
                    x.PurchaseOrder.DocumentNumber,
                    x.RowNumber,
                    x.PurchaseOrder.DocumentDate,
                    SupplierName = x.PurchaseOrder.Supplier.Name1,
                    x.DeliveryDate,
                    ProductGroupCode = x.Product.ProductGroup.Code,
                    ProductCode = x.Product.Code,
                    x.Description1,
                    x.InvoiceValuePerUnit,
                    x.IsClosed,
                    LocationCode = x.Product.LocationCode,
                    DepositLocationId = x.Product.DepositLocationId,
                    CostCenterId = x.CostCenterId,
                    CostCenterFullName = x.CostCenters != null ? x.CostCenters.Code + " - " + x.CostCenters.Description : string.Empty,
                    BomComponent = dbContext.BomRoutingMaterials
                                            .Where(bomRoutingMaterial => !bomRoutingMaterial.IsDeleted
                                                                         && (bomRoutingMaterial.ProductId == x.ProductId || (bomRoutingMaterial.StereoProductId != null && bomRoutingMaterial.StereoProductId == (int?)x.ProductId))
                                                                         && bomRoutingMaterial.BomRouting.BomComponents.Any(bomComponent => !bomComponent.IsDeleted && bomComponent.Bom.BomDetail.BomStatus.CanCreateProductionOrder))
                                            .SelectMany(brm => brm.BomRouting.BomComponents.Where(bomComponent => !bomComponent.IsDeleted))
                                            .FirstOrDefault(),
                    HasRows = x.ProductTransactionRows.Count(row => row.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && !row.IsDeleted)
                              - x.ProductTransactionRows.Count(row => row.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && !row.IsDeleted) > 0,
                    Tool = x.Product.Tools.Where(t => !t.IsDeleted).FirstOrDefault(),
                    StereoDefinition = x.Product.StereoDefinitions.Where(s => !s.IsDeleted).FirstOrDefault(),
                    ActiveBomIds = dbContext.BomRoutingMaterials
                                            .Where(bomRoutingMaterial => !bomRoutingMaterial.IsDeleted
                                                                         && (bomRoutingMaterial.ProductId == x.ProductId || (bomRoutingMaterial.StereoProductId != null && bomRoutingMaterial.StereoProductId == (int?)x.ProductId))
                                                                         && bomRoutingMaterial.BomRouting.BomComponents.Any(bomComponent => !bomComponent.IsDeleted && (bomComponent.Bom.BomDetail.BomStatus.CanCreateProductionOrder || bomComponent.Bom.BomDetail.BomStatus.CanPreorderMaterials)))
                                            .Select(brm => brm.BomRouting.BomComponents.Where(bomComponent => !bomComponent.IsDeleted).FirstOrDefault())
                                            .Select(bc => bc.BomId.HasValue ? bc.BomId.Value : bc.BomAlternativeCycle.BomId)
                                            .ToList(),
                    BomIds = dbContext.BomRoutingMaterials
                                      .Where(bomRoutingMaterial => !bomRoutingMaterial.IsDeleted
                                                                   && (bomRoutingMaterial.ProductId == x.ProductId || (bomRoutingMaterial.StereoProductId != null && bomRoutingMaterial.StereoProductId == (int?)x.ProductId)))
                                      .Select(brm => brm.BomRouting.BomComponents.Where(bomComponent => !bomComponent.IsDeleted).FirstOrDefault())
                                      .Where(bc => bc != null && (bc.BomId.HasValue || bc.BomAlternativeCycle != null))
                                      .Select(bc => bc.BomId.HasValue ? bc.BomId.Value : bc.BomAlternativeCycle.BomId)
                                      .ToList()
                })
                .Select(x => new
                {
                    x.Id,
                    x.PurchaseOrderId,
                    x.CurrencyId,
                    x.SupplierId,
                    x.ProductId,
                    x.DocumentNumber,
                    x.RowNumber,
                    x.DocumentDate,
                    x.SupplierName,
                    x.DeliveryDate,
                    x.ProductGroupCode,
                    x.ProductCode,
                    x.Description1,
                    x.InvoiceValuePerUnit,
                    x.IsClosed,
                    x.LocationCode,
                    x.DepositLocationId,
                    x.CostCenterId,
                    x.CostCenterFullName,
                    BomId = x.BomComponent != null
                                ? (x.BomComponent.BomId.HasValue ? x.BomComponent.BomId.Value : x.BomComponent.BomAlternativeCycle.BomId)
                                : 0,
                    BomCode = x.BomComponent != null
                                  ? dbContext.Boms.Where(bom => bom.Id == x.BomComponent.BomId).FirstOrDefault().Code
                                  : string.Empty,
                    BomCustomerName = x.BomComponent != null
                                          ? dbContext.Boms.Where(bom => bom.Id == x.BomComponent.BomId).FirstOrDefault().Customer.Name1
                                          : string.Empty,
                    x.HasRows,
                    SupportsAdditionalFields = x.Tool != null
                                                   ? areToolsAdditionalFieldsSupported
                                                   : x.StereoDefinition != null
                                                       ? areStereoDefinitionsAdditionalFieldsSupported
                                                       : false,
                    HasAdditionalFields = x.Tool != null
                                              ? dbContext.AdditionalFields
                                                         .Any(af => af.Value != null && af.Value != "" && af.AdditionalFieldDefinition.Table.Name == "Tools" && af.RecordId == x.Tool.Id && !af.IsDeleted)
                                              : x.StereoDefinition != null
                                                  ? dbContext.AdditionalFields
                                                             .Any(af => af.Value != null && af.Value != "" && af.AdditionalFieldDefinition.Table.Name == "StereoDefinitions" && af.RecordId == x.StereoDefinition.Id && !af.IsDeleted)
                                                  : false,
                    HasSystemStatus = x.Tool != null || x.StereoDefinition != null,
                    IsSystemStatusAvailable = x.Tool != null && x.Tool.SystemStatusId != null
                                                  ? x.Tool.SystemStatus.IsAvailable
                                                  : x.StereoDefinition != null && x.StereoDefinition.SystemStatusId != null
                                                      ? x.StereoDefinition.SystemStatus.IsAvailable
                                                      : false,
                    x.ActiveBomIds,
                    x.BomIds
                });

            // HasRows is true only when non-deleted inbound rows outnumber outbound rows by count.
            // For example, 3 inbound and 1 outbound give 2, which is true, while 2 and 2 give 0,
            // which is false. ActiveBomIds accepts statuses that allow either production orders or
            // material preorders. BomIds takes every linked routing and drops those without a
            // usable component. The final Select runs in memory after materialization, which keeps
            // the "00" format out of the SQL translation. For example, document "A7" with row 3
            // becomes "A7.03", and row 125 becomes "A7.125".
            return (await query.ToListAsync(_pendantPurchaseOrderRowsCurrentCancellationToken))
                .Select(x => new PendantPurchaseOrderRow(
                                x.Id,
                                x.PurchaseOrderId,
                                x.CurrencyId,
                                x.SupplierId,
                                x.ProductId,
                                string.Concat(x.DocumentNumber, ".", x.RowNumber.ToString("00")),
                                x.DocumentDate,
                                x.DeliveryDate,
                                x.SupplierName,
                                x.ProductGroupCode,
                                x.ProductCode,
                                x.Description1,
                                x.InvoiceValuePerUnit,
                                x.IsClosed,
                                x.LocationCode,
                                x.DepositLocationId,
                                x.CostCenterId,
                                x.HasRows,
                                x.BomId,
                                x.BomCode,
                                x.BomCustomerName,
                                x.CostCenterFullName,
                                x.SupportsAdditionalFields,
                                x.HasAdditionalFields,
                                x.HasSystemStatus,
                                x.IsSystemStatusAvailable,
                                x.ActiveBomIds,
                                x.BomIds))
                .ToList();
        }
    }
}
}
