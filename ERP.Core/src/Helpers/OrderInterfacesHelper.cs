/*
 * Queues DrCorr sync entries for an order's production and sales rows, then asks the Salesforce
 * connector to write the order. SyncOrder runs _syncDrCorr first. That method opens its own
 * context, logs deleted rows, passes each syncable production row to _manageProductionOrderRowSync
 * and saves once per branch. The private rule logs a row and its trip based on the product's BOM
 * routing, the marketed machines and any evidence that the row was produced.
 * ManageProductionOrderRowSync applies the same rule to one row in a context the caller supplies.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DynaConnect.Salesforce;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;

namespace ERP.Core.Helpers;

public static class OrderInterfacesHelper
{
    /// <summary>
    /// The result of _syncDrCorr is ignored, so the Salesforce write happens even when no DrCorr
    /// entries were logged.
    /// </summary>
    public static void SyncOrder(Order order, List<int> productionOrderRowIds, List<int> salesOrderRowIds, bool setfather = true)
    {
        _syncDrCorr(order, productionOrderRowIds, salesOrderRowIds, setfather);
        _syncConnectors(order);
    }

    private static void _syncConnectors(Order order)
    {
        SalesforceManager.TryWriteOrder(order.Id);
    }

    private static bool _syncDrCorr(Order fatherOrder, List<int> productionOrderRowIds, List<int> salesOrderRowIds, bool setFather)
    {
        // Orders at or below DRUtils.LastImportedOrderId are skipped. With a last imported id of
        // 500, order 500 returns false and order 501 continues.
        if (fatherOrder.Id <= DRUtils.LastImportedOrderId)
        {
            return false;
        }

        // With setFather false, entries for this order's own rows are logged with a null father
        // id.
        int? fatherId = setFather ? fatherOrder.Id : null;
        using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
        // Marketed machine ids are loaded once and reused for every production row below.
        int machineGroupMarketed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
        var marketedMachines = dbContext.Machines
            .Where(x => x.MachineGroupId == machineGroupMarketed && !x.IsDeleted)
            .Select(x => x.Id).ToList();

        if (fatherOrder.IsLocked)
        {
            // Deleted rows are logged with true as the last argument, except those whose ids are
            // in productionOrderRowIds.
            foreach (var line in fatherOrder.ProductionOrderRows.Where(x => x.IsDeleted && !productionOrderRowIds.Contains(x.Id)))
            {
                SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.ProductionOrderRow, line.Id, fatherId, true);
            }

            // For a locked order only production rows are synced, and none of its sales rows are
            // logged.
            foreach (var productionOrderRow in fatherOrder.ProductionOrderRows.Where(x => !x.IsDeleted && x.ShouldSync))
            {
                _manageProductionOrderRowSync(dbContext, productionOrderRow, fatherId, marketedMachines);
            }

            // Returns true unless SaveChanges reports -1.
            return dbContext.SaveChanges() != -1;
        }

        if (!fatherOrder.IsLocked)
        {
            foreach (var line in fatherOrder.ProductionOrderRows.Where(x => x.IsDeleted && !productionOrderRowIds.Contains(x.Id)))
            {
                SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.ProductionOrderRow, line.Id, fatherId, true);
            }

            if (DRUtils.IsSalesOrderEnabled)
            {
                foreach (var line in fatherOrder.SalesOrderRows.Where(x => x.IsDeleted && !salesOrderRowIds.Contains(x.Id)))
                {
                    SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.SalesOrderRow, line.Id, fatherId, true);
                }
            }

            foreach (var productionOrderRow in fatherOrder.ProductionOrderRows.Where(x => !x.IsDeleted && x.ShouldSync))
            {
                if (DRUtils.IsSalesOrderEnabled)
                {
                    // Every open, non-deleted sales row of any unlocked order with the same
                    // product is logged under its own order id with false as the last argument. If
                    // two production rows share a product, those sales rows are logged once per
                    // production row.
                    var daughterSalesOrderRows = dbContext.SalesOrderRows.Where(x => !x.Order.IsLocked && x.ProductId == productionOrderRow.ProductId && !x.IsDeleted && !x.IsClosed).ToList();
                    foreach (var salesOrderRow in daughterSalesOrderRows)
                    {
                        SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.SalesOrderRow, salesOrderRow.Id, salesOrderRow.SalesOrderId, false);
                    }
                }

                _manageProductionOrderRowSync(dbContext, productionOrderRow, fatherId, marketedMachines);
            }

            if (DRUtils.IsSalesOrderEnabled)
            {
                // Last, this order's own non-deleted sales rows are logged under fatherId.
                foreach (var salesOrderRow in fatherOrder.SalesOrderRows.Where(x => !x.IsDeleted))
                {
                    SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.SalesOrderRow, salesOrderRow.Id, fatherId);
                }
            }
            return dbContext.SaveChanges() != -1;
        }

        return false;
    }

    public static void ManageProductionOrderRowSync(ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow, int? fatherId)
    {
        // Rows not marked ShouldSync return before any query or save.
        if (!productionOrderRow.ShouldSync)
        {
            return;
        }
        int machineGroupMarketed = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Marketed");
        var marketedMachines = dbContext.Machines
            .Where(x => x.MachineGroupId == machineGroupMarketed && !x.IsDeleted)
            .Select(x => x.Id).ToList();
        _manageProductionOrderRowSync(dbContext, productionOrderRow, fatherId, marketedMachines);
        // Unlike the private method, this one saves the caller's context itself.
        dbContext.SaveChanges();
    }

    private static void _manageProductionOrderRowSync(ErpDatabaseContainer dbContext, ProductionOrderRow productionOrderRow, int? fatherId, List<int> marketedMachines)
    {
        int producedState = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DrCorrOutputOrderStatus:Produced");
        // The marketed branch needs exactly one non-deleted routed component across the product's
        // BOMs, and that component's machine must be marketed. The query with First runs only
        // after the count test passes, so it never sees an empty sequence.
        if (dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId).SelectMany(x => x.BomComponents.Where(x => x.BomRoutingId != null && !x.IsDeleted)).Count() == 1 && marketedMachines.Contains(dbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId).SelectMany(x => x.BomComponents.Where(x => x.BomRoutingId != null && !x.IsDeleted)).Select(x => x.BomRouting.MachineId).First()))
        {
            if (!productionOrderRow.IsClosed)
            {
                // A row counts as produced if it has a non-deleted, non-ghost pallet of its
                // product, or a non-deleted status equal to the configured produced status.
                // Example: an open row with no pallets and no produced status gets two entries,
                // while a single pallet means it gets none.
                var isProduced = dbContext.Pallets.Any(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted && !x.IsGhostProduced && x.ProductId == productionOrderRow.ProductId);
                var hasProducedState = dbContext.ProductionOrderRowRoutingStatus.Any(x => x.ProductionOrderRow.Id == productionOrderRow.Id && x.StatusId == producedState && !x.IsDeleted);
                if (!isProduced && !hasProducedState)
                {
                    SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.ProductionOrderRow, productionOrderRow.Id, fatherId);
                    SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.Trip, productionOrderRow.Id, fatherId);
                }
            }
        }
        else
        {
            // When DrCorr manages trips, both entries are logged without checking closure or
            // production.
            if (DRUtils.IsDrCorrManagingTrips)
            {
                SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.ProductionOrderRow, productionOrderRow.Id, fatherId);
                SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.Trip, productionOrderRow.Id, fatherId);
            }
            else
            {
                // Otherwise the production check applies, but closed rows are not excluded here.
                var isProduced = dbContext.Pallets.Any(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted && !x.IsGhostProduced && x.ProductId == productionOrderRow.ProductId);
                var hasProducedState = dbContext.ProductionOrderRowRoutingStatus.Any(x => x.ProductionOrderRow.Id == productionOrderRow.Id && x.StatusId == producedState && !x.IsDeleted);
                if (!isProduced && !hasProducedState)
                {
                    SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.ProductionOrderRow, productionOrderRow.Id, fatherId);
                    SyncDataLog.WriteNoSave(dbContext, DrDataTransferClass.Trip, productionOrderRow.Id, fatherId);
                }
            }
        }
    }
}
