namespace ERP.Database
{
    /// <summary>
    /// Period of the weighted average of a product's stock value (Product.AveragePeriod).
    /// </summary>
    public enum AverageCalculationPeriods
    {
        Monthly,
        Yearly
    }
}
