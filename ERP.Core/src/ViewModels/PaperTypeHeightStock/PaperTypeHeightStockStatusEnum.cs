namespace ERP.Core.ViewModels.PaperTypeHeightStock
{
    /// <summary>
    /// How a paper type's stock by roll width covers an order: none at all, some widths missing,
    /// or every width in stock.
    /// </summary>
    public enum PaperTypeHeightStockStatusEnum
    {
        None,
        Missing,
        Full
    }
}
