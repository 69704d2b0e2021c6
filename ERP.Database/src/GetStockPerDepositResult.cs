namespace ERP.Database
{
    /// <summary>
    /// One row of GetStockPerDeposit: the stock of a product (and production order row) in one
    /// deposit.
    /// </summary>
    public class GetStockPerDepositResult
    {
        public int ProductId { get; set; }
        public int? ProductionOrderRowId { get; set; }
        public int DepositId { get; set; }
        public decimal Stock { get; set; }
    }
}
