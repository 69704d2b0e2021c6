namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The figure a rebate's rows are thresholds of: the quantity, the square metres or the amount
    /// sold (the row field that holds it).
    /// </summary>
    public enum ThresholdType
    {
        Quantity,
        M2Quantity,
        Amount
    }
}
