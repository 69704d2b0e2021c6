/*
 * Plain result row that gives a stocked quantity and its days in stock for one customer, product
 * and production order row.
 */
namespace ERP.Database
{
  public class GetPalletsDaysInStockResult
  {
    public int CustomerId { get; set; }
    public int ProductId { get; set; }
    public int ProductionOrderRowId { get; set; }
    public string OrderDocumentNumber { get; set; }
    public decimal Quantity { get; set; }
    public int DaysInStock { get; set; }
  }
}
