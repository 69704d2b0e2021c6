namespace ERP.Database
{
    /// <summary>
    /// How a product's stock value is calculated (Product.Method): a weighted average over a
    /// period, or detailed from its transactions.
    /// </summary>
    public enum ValueCalculationMethod
    {
        Average,
        Detailed
    }
}
