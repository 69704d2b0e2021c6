/*
 * Pushes a saved customer to each downstream channel through SyncCustomer, which runs three
 * private steps in a fixed order. The first queues DynaSync entries for the customer, its counter
 * and its non-deleted destinations. The second writes data-transfer log entries for the customer
 * and its open production-order rows. The third calls the external connectors. Every step reads
 * only the customer entity's id and related data, and each uses the current session's user id, or
 * 0 when there is no session.
 */
using System.Linq;
using DynaConnect;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.DynaSync;
using ERP.Domain.Utilities;
using DynaConnect.Salesforce;

namespace ERP.Core.Helpers
{
    public static class CustomerInterfacesHelper
    {
        public static void SyncCustomer(ErpDatabaseContainer dbContext, CustomerModel customerModel)
        {
            // None of the steps checks the outcome of another, and an exception in one stops the
            // ones after it.
            _syncDyna(dbContext, customerModel);
            _syncDrCorr(dbContext, customerModel);
            _syncConnectors(dbContext, customerModel);
        }

        private static void _syncDyna(ErpDatabaseContainer dbContext, CustomerModel customerModel)
        {
            DynaSyncUtils.Sync(DynaSyncUtils.DynaSyncEntity.Customer, customerModel.Entity.Id, SessionHandler.CurrentSession?.UserId ?? 0);

            // A null counter model skips the counter sync; only the counter's table id and id are
            // passed on.
            Counter counter = customerModel.GetCustomerCounterModel(dbContext)?.Entity;
            if (counter != null)
                DynaSyncUtils.SyncCounter(counter.TableId, counter.Id);

            // Soft-deleted destination links are skipped, and ids are not de-duplicated, so a
            // destination linked twice is synced twice.
            foreach (int id in customerModel.Entity.CustomerDestinations.Where(x => !x.IsDeleted).Select(x => x.DestinationId))
                DynaSyncUtils.Sync(DynaSyncUtils.DynaSyncEntity.Destination, id, SessionHandler.CurrentSession?.UserId ?? 0);
        }

        private static void _syncDrCorr(ErpDatabaseContainer dbContext, CustomerModel customerModel)
        {
            SyncDataLog.Write(dbContext, DrDataTransferClass.Customer, customerModel.Entity.Id);

            // Only rows on this customer's orders that are flagged for sync, not deleted and not
            // closed are loaded; ToList fetches them all before the per-row calls run.
            var productionOrderRows = dbContext.ProductionOrderRows
                .Where(x => x.Order.CustomerId == customerModel.Entity.Id && x.ShouldSync && !x.IsDeleted &&
                            !x.IsClosed).ToList();

            foreach (ProductionOrderRow productionOrderRow in productionOrderRows)
            {
                // The Ixvilix build goes through the production-order sync path. Every other
                // build only logs the row for transfer.
                if (CustomizedCode.IsIxvilix())
                    OrderInterfacesHelper.ManageProductionOrderRowSync(dbContext, productionOrderRow, productionOrderRow.ProductionOrderId);
                else
                    SyncDataLog.Write(dbContext, DrDataTransferClass.ProductionOrderRow, productionOrderRow.Id);
            }
        }

        private static void _syncConnectors(ErpDatabaseContainer dbContext, CustomerModel customerModel)
        {
            // The export manager and Salesforce take only the customer id, while the two
            // DynaConnectivity requests also take the context and the session user, under
            // different target and entity names.
            KodakManager.ExportCustomer(customerModel.Entity.Id);
            SalesforceManager.TryWriteCustomer(customerModel.Entity.Id);
            DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "Gazella", "Customer", customerModel.Entity.Id);
            DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "JalvovikIO", "Customers", customerModel.Entity.Id);
        }
    }
}
