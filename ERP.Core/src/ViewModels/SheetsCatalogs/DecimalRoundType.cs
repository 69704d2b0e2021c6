namespace ERP.Core.ViewModels.SheetsCatalogs
{
    /// <summary>
    /// How a recalculated catalogue price is rounded, as the recalculators store the choice
    /// (upper 0, lower 1, mathematical 2).
    /// </summary>
    public enum DecimalRoundType
    {
        UpperRounding = 0,
        LowerRounding = 1,
        MathematicalRounding = 2
    }
}
