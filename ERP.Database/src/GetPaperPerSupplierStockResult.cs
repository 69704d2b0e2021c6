/*
 * Plain result row of paper stock for one paper type and height, with the holder's name, a decimal
 * stock and UdcNumber.
 */
namespace ERP.Database
{
  public class GetPaperPerSupplierStockResult
  {
    public int PaperTypeId { get; set; }
    public int Height { get; set; }
    public string PaperTypeFullName { get; set; }
    public string HolderFullName { get; set; }
    public decimal Stock { get; set; }
    public int UdcNumber { get; set; }
  }
}
