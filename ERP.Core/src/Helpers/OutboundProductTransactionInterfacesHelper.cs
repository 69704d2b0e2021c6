/*
 * Logs DrCorr entries for an outbound product transaction and, under some conditions, sends it
 * through a DynaConnect interface. The DrCorr step runs first and may log a loading-list shipment.
 * It then logs record-production entries for the qualifying transaction rows, which
 * SyncDrCorrRecordProductions selects and hands to SyncDrCorrRecordProduction with checking off.
 */
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using DynaConnect;
using ERP.Domain;

namespace ERP.Core.Helpers;

public static class OutboundProductTransactionInterfacesHelper
{
    public static void SyncOutboundProductTransaction(ErpDatabaseContainer dbContext, DynaOutboundProductTransactionModel outboundProductTransactionModel)
    {
        _syncDrCorr(dbContext, outboundProductTransactionModel);

        // The request is sent only when the transaction type names an interface, IsPapelera is
        // true and the transaction is neither sent for accounting nor accounted. Without a session
        // the user id is 0.
        if (!string.IsNullOrEmpty(outboundProductTransactionModel.TransactionTypeModel.Entity.DynaConnectInterface) && CustomizedCode.IsPapelera() && !outboundProductTransactionModel.IsStateIdSentForAccounting && !outboundProductTransactionModel.IsStateIdAccounted)
        {
            int userId = SessionHandler.CurrentSession?.UserId ?? 0;
            DynaConnectivityHelper.Request(dbContext, userId, outboundProductTransactionModel.TransactionTypeModel.Entity.DynaConnectInterface, outboundProductTransactionModel.Entity.Id);
        }
    }

    private static void _syncDrCorr(ErpDatabaseContainer dbContext, DynaOutboundProductTransactionModel outboundProductTransactionModel)
    {
        // A shipment entry is written only if at least one transaction row changed.
        if (DRUtils.IsLoadingListShipmentEnabled && outboundProductTransactionModel.ChangedProductTransactionRowModels.Any())
        {
            SyncDataLog.Write(dbContext, DrDataTransferClass.LoadingListShipment, outboundProductTransactionModel.Entity.Id);
        }

        if (DRUtils.IsRecordProductionEnabled)
        {
            SyncDrCorrRecordProductions(dbContext, outboundProductTransactionModel.Entity.Id);
        }
    }

    public static void SyncDrCorrRecordProductions(ErpDatabaseContainer dbContext, int outboundProductTransactionId, bool isSave = true)
    {
        // With isSave true, non-deleted rows are selected, and with false, deleted ones. Each row
        // needs a delivery tied to a sales order row of a locked order.
        var ids = dbContext.ProductTransactionRows
            .Where(x => x.ProductTransactionId == outboundProductTransactionId && x.IsDeleted == !isSave && x.DeliveryId != null && x.Delivery.SalesOrderRowId != null && x.Delivery.SalesOrderRow.Order.IsLocked)
            .Select(x => x.Id).ToList();

        foreach (var id in ids)
        {
            SyncDrCorrRecordProduction(dbContext, id, false, isSave);
        }
    }

    public static void SyncDrCorrRecordProduction(ErpDatabaseContainer dbContext, int productTransactionRowId, bool checkId = true, bool isSave = true)
    {
        // With checkId, the same filter is applied to the single id, so an id that fails it writes
        // nothing. Without checkId, isSave is ignored.
        if (checkId)
        {
            var ids = dbContext.ProductTransactionRows
                .Where(x => x.Id == productTransactionRowId && x.IsDeleted == !isSave && x.DeliveryId != null && x.Delivery.SalesOrderRowId != null && x.Delivery.SalesOrderRow.Order.IsLocked)
                .Select(x => x.Id).ToList();
            foreach (var id in ids)
            {
                SyncDataLog.Write(dbContext, DrDataTransferClass.RecordProduction, id);
            }
        }
        else
        {
            SyncDataLog.Write(dbContext, DrDataTransferClass.RecordProduction, productTransactionRowId);
        }
    }
}
