/*
 * Result row that compares the cost breakdown of one sheets catalog row before and after a change.
 * Each Previous value pairs with the Next value of the same name, covering paper, other paper,
 * transformation, transport and rebate costs, plus price, discount and net price.
 */
namespace ERP.Database
{
  public class GetSheetsCatalogRowsHistoryResult : ERP.Database.Views.BaseViewItem
  {
    public int SheetsCatalogId { get; set; }
    public int SheetsCatalogRowId { get; set; }
    /// <summary>
    /// Every Previous and Next value is nullable, so a missing side stays null instead of reading
    /// as zero.
    /// </summary>
    public decimal? PreviousPaperCost { get; set; }
    public decimal? PreviousOtherPaperCost { get; set; }
    public decimal? PreviousTransformationCost { get; set; }
    public decimal? PreviousTransportCost { get; set; }
    public decimal? PreviousRebateCost { get; set; }
    public decimal? PreviousPrice { get; set; }
    public decimal? PreviousDiscount { get; set; }
    public decimal? PreviousNetPrice { get; set; }
    public decimal? NextPaperCost { get; set; }
    public decimal? NextOtherPaperCost { get; set; }
    public decimal? NextTransformationCost { get; set; }
    public decimal? NextTransportCost { get; set; }
    public decimal? NextRebateCost { get; set; }
    public decimal? NextPrice { get; set; }
    public decimal? NextDiscount { get; set; }
    public decimal? NextNetPrice { get; set; }
  }
}
