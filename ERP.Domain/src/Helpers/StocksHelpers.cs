using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Stock figures of products and production order rows, read from the database's stock
    /// function (dbo.GetProductCurrentStock) and stock procedure (GetProductionOrderRowStock).
    /// </summary>
    public static class StocksHelpers
    {
        /// <summary>
        /// The stock of a product at a date: in one deposit or the deposits of the given types (all
        /// when none), only the movements of a production order row, delivery or linked product
        /// when named, fiscal or management documents as asked (all documents in the F1 view),
        /// in the main (or alternative) unit, suspended rows counted when asked. Zero when the
        /// function gives none.
        /// </summary>
        public static decimal GetProductCurrentStock(bool isF1, int? productId, DateTime? date, ErpDatabaseContainer dbContext,
            List<int> depositTypeIds = null, int? depositId = null, int? linkedProductId = null, int? productionOrderRowId = null,
            int? deliveryId = null, bool isFiscal = false, bool isManagement = false, bool getMainQuantity = true,
            bool shouldConsiderSuspended = false)
        {
            return dbContext.Database.SqlQuery<decimal?>(_stockQuery,
                    _stockParameters(isF1, productId, date, depositTypeIds, depositId, linkedProductId, productionOrderRowId, deliveryId,
                        isFiscal, isManagement, getMainQuantity, shouldConsiderSuspended))
                .FirstOrDefault() ?? 0;
        }

        public static async Task<decimal> GetProductCurrentStockAsync(bool isF1, int? productId, DateTime? date, ErpDatabaseContainer dbContext,
            List<int> depositTypeIds = null, int? depositId = null, int? linkedProductId = null, int? productionOrderRowId = null,
            int? deliveryId = null, bool isFiscal = false, bool isManagement = false, bool getMainQuantity = true,
            bool shouldConsiderSuspended = false)
        {
            return await dbContext.Database.SqlQuery<decimal?>(_stockQuery,
                    _stockParameters(isF1, productId, date, depositTypeIds, depositId, linkedProductId, productionOrderRowId, deliveryId,
                        isFiscal, isManagement, getMainQuantity, shouldConsiderSuspended))
                .FirstOrDefaultAsync() ?? 0;
        }

        /// <summary>
        /// What a production order row has produced so far, from its stock row.
        /// </summary>
        public static decimal GetProductionOrderRowProducedQuantity(int productionOrderRowId, int? productId, ErpDatabaseContainer dbContext) =>
            GetProducedQuantity(dbContext.GetProductionOrderRowStock(productionOrderRowId, productId).FirstOrDefault());

        /// <summary>
        /// The produced quantity a stock row stands for: a row nothing was produced of internally
        /// counts what arrived on purchase, else what came back from the subcontractor; a row
        /// produced internally counts it less what went to the subcontractor plus what came back,
        /// else plus what arrived. No stock row gives zero.
        /// </summary>
        public static decimal GetProducedQuantity(GetProductionOrderRowStock_Result stock)
        {
            if (stock is null)
                return 0;
            decimal producedInternally = stock.ProducedInternally.GetValueOrDefault();
            if (producedInternally == 0)
            {
                if (stock.Arrived > 0)
                    return stock.Arrived.GetValueOrDefault();
                if (stock.ArrivedFromSubcontractor > 0)
                    return stock.ArrivedFromSubcontractor.GetValueOrDefault();
                return producedInternally;
            }
            if (stock.ArrivedFromSubcontractor > 0)
                return producedInternally - stock.ShippedToSubcontractor.GetValueOrDefault() + stock.ArrivedFromSubcontractor.GetValueOrDefault();
            if (stock.Arrived > 0)
                return producedInternally + stock.Arrived.GetValueOrDefault();
            return producedInternally;
        }

        private const string _stockQuery =
            "SELECT dbo.GetProductCurrentStock(@IsF1, @ProductId, @Date, @DepositTypeIds, @DepositId, @LinkedProductId, " +
            "@ProductionOrderRowId, @DeliveryId, @IsFiscal, @IsManagement, @GetMainQuantity, @ShouldConsiderSuspended)";

        private static object[] _stockParameters(bool isF1, int? productId, DateTime? date, List<int> depositTypeIds, int? depositId,
            int? linkedProductId, int? productionOrderRowId, int? deliveryId, bool isFiscal, bool isManagement, bool getMainQuantity,
            bool shouldConsiderSuspended) => new object[]
        {
            new SqlParameter("@IsF1", isF1),
            new SqlParameter("@ProductId", (object)productId ?? DBNull.Value),
            new SqlParameter("@Date", (object)date ?? DBNull.Value),
            new SqlParameter("@DepositTypeIds", depositTypeIds == null ? (object)DBNull.Value : string.Join(",", depositTypeIds)),
            new SqlParameter("@DepositId", (object)depositId ?? DBNull.Value),
            new SqlParameter("@LinkedProductId", (object)linkedProductId ?? DBNull.Value),
            new SqlParameter("@ProductionOrderRowId", (object)productionOrderRowId ?? DBNull.Value),
            new SqlParameter("@DeliveryId", (object)deliveryId ?? DBNull.Value),
            new SqlParameter("@IsFiscal", isFiscal),
            new SqlParameter("@IsManagement", isManagement),
            new SqlParameter("@GetMainQuantity", getMainQuantity),
            new SqlParameter("@ShouldConsiderSuspended", shouldConsiderSuspended)
        };
    }
}
