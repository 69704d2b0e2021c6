namespace ERP.Core.ViewModels.ProductionOrderRowsStockCleaner
{
    /// <summary>
    /// The materials whose order-row stock the cleaner lists: all of them, corrugated sheets only
    /// or semi-finished goods only.
    /// </summary>
    public enum ProductionOrderRowsStockCleanerMaterialTypeEnum
    {
        All,
        CorrugatedSheet,
        SemiFinished
    }
}
