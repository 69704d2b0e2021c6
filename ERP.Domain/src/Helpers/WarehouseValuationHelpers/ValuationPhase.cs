namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// The execution phase of a warehouse valuation process (start/load,
    /// value, finish).
    /// </summary>
    public enum ValuationPhase
    {
        /// <summary>
        /// Phases follow each other in declared order.
        /// </summary>
        LoadingData,
        ValuingProducts,
        Completed
    }
}
