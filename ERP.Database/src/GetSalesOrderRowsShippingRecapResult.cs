/*
 * Result row that recaps one sales order row. It sets the ordered Quantity beside the produced,
 * purchased, shipped, returned, quality-deposit, to-ship, scheduled and to-schedule quantities,
 * and adds the order date, customer name and closed flag.
 */
namespace ERP.Database
{
  public class GetSalesOrderRowsShippingRecapResult : ERP.Database.Views.BaseViewItem
  {
    public int SalesOrderId { get; set; }
    public int SalesOrderRowId { get; set; }
    public int? ProductionOrderRowId { get; set; }
    public int ProductId { get; set; }
    public string OrderDocumentNumber { get; set; }
    public System.DateTime OrderDate { get; set; }
    public string CustomerName1 { get; set; }
    public bool IsClosed { get; set; }
    public decimal Quantity { get; set; }
    /// <summary>
    /// These quantities are nullable, so a row with no such figure keeps null, which stays distinct
    /// from zero.
    /// </summary>
    public decimal? ProducedQuantity { get; set; }
    public decimal? PurchasedQuantity { get; set; }
    public decimal? ShippedQuantity { get; set; }
    public decimal? ReturnedQuantity { get; set; }
    public decimal? QualityDepositStock { get; set; }
    public decimal? ToShipQuantity { get; set; }
    public decimal? ScheduledQuantity { get; set; }
    public decimal? ToScheduleQuantity { get; set; }
  }
}
