namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// How a warehouse valuation error is reported: a warning or an error.
    /// </summary>
    public enum ValuationSeverity
    {
        /// <summary>
        /// A warning lets valuation continue while an error is reported as such.
        /// </summary>
        Warning,
        Error
    }
}
