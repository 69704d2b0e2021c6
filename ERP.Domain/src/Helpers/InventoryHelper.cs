using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    public static class InventoryHelper
    {
        /// <summary>
        /// The pallets a stock count expects to find: in stock (come in, not gone out, not unloaded by
        /// hand, not deleted) in the deposit, narrowed to the location, the customer of the production
        /// order, the product and the production order row where these are given (null or 0: any).
        /// </summary>
        public static IQueryable<Pallet> LoadPallets(ErpDatabaseContainer dbContext, int? depositId, int? customerId, int? productId, int? depositLocationId, int? productionOrderRowId)
        {
            depositId = depositId == 0 ? null : depositId;
            customerId = customerId == 0 ? null : customerId;
            productId = productId == 0 ? null : productId;
            depositLocationId = depositLocationId == 0 ? null : depositLocationId;
            productionOrderRowId = productionOrderRowId == 0 ? null : productionOrderRowId;

            return dbContext.Pallets.Where(x => !x.IsDeleted
                && x.InboundProductTransactionRowId != null
                && x.OutboundProductTransactionRowId == null
                && !x.HasBeenDownloaded
                && (depositId == null || x.DepositLocation.DepositId == depositId)
                && (depositLocationId == null || x.DepositLocationId == depositLocationId)
                && (customerId == null || x.ProductionOrderRow.Order.CustomerId == customerId)
                && (productId == null || x.ProductId == productId)
                && (productionOrderRowId == null || x.ProductionOrderRowId == productionOrderRowId));
        }
    }
}
