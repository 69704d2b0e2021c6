namespace ERP.Database
{
    /// <summary>
    /// The amounts of a document row as GetProductTransactionRowAmount works them out.
    /// </summary>
    public class GetProductTransactionRowAmountResult
    {
        public decimal RowAmount { get; set; }
        public decimal TotalDiscountedAmount { get; set; }
        public decimal NetAmount { get; set; }
        public decimal NetAmountWithoutVat { get; set; }
        public decimal VatAmount { get; set; }
        public decimal NetAmountWithVat { get; set; }
    }
}
