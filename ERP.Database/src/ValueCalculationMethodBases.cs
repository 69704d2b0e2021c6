namespace ERP.Database
{
    /// <summary>
    /// Basis of the detailed stock value calculation (Product.CalculationBase): the daily average
    /// stock, or the stock at each transaction.
    /// </summary>
    public enum ValueCalculationMethodBases
    {
        Daily,
        OnTime
    }
}
