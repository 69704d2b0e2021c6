/*
 * Loads the inputs for stock valuation. Movement rows and monthly closure values come from two SQL
 * table-valued functions through raw SqlQuery calls. Their columns are mapped by name onto the two
 * row classes below. Deposits and products are fetched untracked by id, in fixed-size batches. The
 * product, group and category filters are optional, and a missing filter is sent as SQL NULL.
 */
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Row shape of GetInventoryClosureMonthlyValues; property names must match the function's
    /// column names for SqlQuery to fill them.
    /// </summary>
    internal class InventoryClosureValue
    {
        public int ProductId { get; set; }
        public int DepositId { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public int? ValuationMode { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
    }

    /// <summary>
    /// Row shape of GetProductTransactionRowValuationMovements, filled by column name in the same
    /// way.
    /// </summary>
    public class ValuationMovementRow
    {
        public int Id { get; set; }
        public int? SeriesId { get; set; }
        public int? FiscalJournalId { get; set; }
        public int DepositId { get; set; }
        public int? DepositTypeId { get; set; }
        public int ProductTransactionRowId { get; set; }
        public int ProductId { get; set; }
        public DateTime FiscalDate { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public bool IsPurchase { get; set; }
        public string TransactionTypeCode { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string DocumentNumber { get; set; }
        public string HolderCode { get; set; }
        public string HolderName { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescription { get; set; }
    }

    internal static class ValuationDataProvider
    {
        /// <summary>
        /// Caps the ids in each Contains query: 1,200 ids run as queries of 500, 500 and 200.
        /// </summary>
        private const int LookupBatchSize = 500;

        /// <summary>
        /// Every filter that is passed as null is sent as SQL NULL; the rows are read fully into
        /// memory before returning.
        /// </summary>
        public static List<ValuationMovementRow> GetMovements(ErpDatabaseContainer dbContext,
            int? productGroupId, int? productId, int? productCategoryId, DateTime closure)
        {
            return dbContext.Database.SqlQuery<ValuationMovementRow>(
                @"SELECT * FROM dbo.GetProductTransactionRowValuationMovements(@ProductGroupId, @ProductId, @ProductCategoryId, @InventoryClosure)",
                NullableParam("@ProductGroupId", productGroupId), NullableParam("@ProductId", productId),
                NullableParam("@ProductCategoryId", productCategoryId),
                new SqlParameter("@InventoryClosure", closure)).ToList();
        }

        /// <summary>
        /// Monthly values not taken from the year start, limited to the given valuation mode.
        /// </summary>
        public static List<InventoryClosureValue> GetOpeningValues(ErpDatabaseContainer dbContext,
            int? productGroupId, int? productId, int? productCategoryId, DateTime closure, WarehouseValuationMode mode)
        {
            return GetMonthlyValues(dbContext, productGroupId, productId, productCategoryId, closure, false, (int)mode);
        }

        /// <summary>
        /// Same query as the opening values but with a NULL mode parameter instead of a mode
        /// filter.
        /// </summary>
        public static List<InventoryClosureValue> GetAnyModeValues(ErpDatabaseContainer dbContext,
            int? productGroupId, int? productId, int? productCategoryId, DateTime closure)
        {
            return GetMonthlyValues(dbContext, productGroupId, productId, productCategoryId, closure, false, null);
        }

        /// <summary>
        /// Same as the opening values except the from-year-start flag is set.
        /// </summary>
        public static List<InventoryClosureValue> GetConsolidatedValues(ErpDatabaseContainer dbContext,
            int? productGroupId, int? productId, int? productCategoryId, DateTime closure, WarehouseValuationMode mode)
        {
            return GetMonthlyValues(dbContext, productGroupId, productId, productCategoryId, closure, true, (int)mode);
        }

        /// <summary>
        /// Shared by the three public wrappers, which differ only in fromYearStart and whether a
        /// mode is passed.
        /// </summary>
        private static List<InventoryClosureValue> GetMonthlyValues(ErpDatabaseContainer dbContext,
            int? productGroupId, int? productId, int? productCategoryId, DateTime closure,
            bool fromYearStart, int? valuationMode)
        {
            return dbContext.Database.SqlQuery<InventoryClosureValue>(
                @"SELECT * FROM dbo.GetInventoryClosureMonthlyValues(@ProductGroupId, @ProductId, @ProductCategoryId, @InventoryClosure, @FromYearStart, @ValuationMode)",
                NullableParam("@ProductGroupId", productGroupId), NullableParam("@ProductId", productId),
                NullableParam("@ProductCategoryId", productCategoryId),
                new SqlParameter("@InventoryClosure", closure),
                new SqlParameter("@FromYearStart", fromYearStart),
                NullableParam("@ValuationMode", valuationMode)).ToList();
        }

        public static Dictionary<int, Deposit> GetDeposits(ErpDatabaseContainer dbContext, List<int> depositIds)
        {
            var result = new Dictionary<int, Deposit>();
            // Steps through the list in chunks; an empty list runs no query and returns an empty
            // dictionary.
            for (var i = 0; i < depositIds.Count; i += LookupBatchSize)
            {
                var batch = depositIds.Skip(i).Take(LookupBatchSize).ToList();
                foreach (var deposit in dbContext.Deposits.AsNoTracking().Where(d => batch.Contains(d.Id)).ToList())
                {
                    // Indexer assignment keeps repeated ids from throwing, and ids with no
                    // matching row are simply absent from the result.
                    result[deposit.Id] = deposit;
                }
            }
            return result;
        }

        public static Dictionary<int, Product> GetProducts(ErpDatabaseContainer dbContext, List<int> productIds)
        {
            var result = new Dictionary<int, Product>();
            for (var i = 0; i < productIds.Count; i += LookupBatchSize)
            {
                var batch = productIds.Skip(i).Take(LookupBatchSize).ToList();
                // ProductGroup is loaded in the same query, so callers can read it from these
                // untracked entities without another round trip.
                foreach (var product in dbContext.Products.AsNoTracking().Include(p => p.ProductGroup).Where(p => batch.Contains(p.Id)).ToList())
                {
                    result[product.Id] = product;
                }
            }
            return result;
        }

        /// <summary>
        /// A SqlParameter whose Value is null is not sent at all, so DBNull.Value is used to pass
        /// an actual SQL NULL.
        /// </summary>
        private static SqlParameter NullableParam(string name, int? value)
        {
            return new SqlParameter(name, value.HasValue ? (object)value.Value : DBNull.Value);
        }
    }
}
