/*
 * Turns one group of stock-per-deposit query rows into a single report row. The first row supplies
 * the product data. Location codes collapse to one code when they all match, or are joined with
 * commas otherwise. The per-deposit and per-type dictionaries start empty for the caller to fill.
 */
using System.Collections.Generic;
using ERP.Database.Views;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class AdvancedStockPerDepositItem : BaseViewItem
    {
        public ERP.Database.GetAdvancedStockPerDepositResult Result { get; set; }

        public string JoinedDepositLocationCode { get; set; }

        public Dictionary<string, decimal> StockPerDeposit { get; set; }
        public Dictionary<string, decimal> StockPerDepositType { get; set; }

        public decimal? PurchaseOrderRowsUnevadedQuantity { get; set; }

        public decimal Stock { get; set; }
        /// <summary>
        /// True as soon as any single deposit is below zero, even when the summed Stock is
        /// positive; for example, A = 10 and B = -2 gives Stock 8 and true.
        /// </summary>
        public bool HasNegativitiveStockInDeposits => StockPerDeposit.Any(x => x.Value < 0);

        public AdvancedStockPerDepositItem(IGrouping<object, Database.GetAdvancedStockPerDepositResult> param)
        {
            // First() needs a non-empty group; groups produced by GroupBy always hold at least one
            // row.
            Result = param.First();

            if (param.All(x => x.DepositLocationCode == Result.DepositLocationCode))
                JoinedDepositLocationCode = Result.DepositLocationCode;
            else
                JoinedDepositLocationCode = string.Join(", ", param.ToList().Select(x => x.DepositLocationCode ?? ""));

            StockPerDeposit = new Dictionary<string, decimal>();
            StockPerDepositType = new Dictionary<string, decimal>();
        }
    }
}
