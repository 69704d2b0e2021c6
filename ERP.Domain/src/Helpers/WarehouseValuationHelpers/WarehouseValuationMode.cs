namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// The calculation methods of a warehouse valuation.
    /// </summary>
    public enum WarehouseValuationMode
    {
        /// <summary>
        /// Values are explicit and 4 is skipped, so stored numbers must not be renumbered.
        /// </summary>
        WeightedAverageAnnual = 1,
        WeightedAverageMonthly = 2,
        DailyLoadAverage = 3,
        LastPurchase = 5,
        AveragePurchase = 6,

        // The same methods under the names the valuation screens use.
        MonthlyAverage = WeightedAverageMonthly,
        YearlyAverage = WeightedAverageAnnual,
        WeightedPurchaseAverageCost = AveragePurchase,
        LastPurchaseUnitValue = LastPurchase,
        MedioPonderatoCaricoMensile = WeightedAverageMonthly,
        MedioPonderatoCaricoAnnuale = WeightedAverageAnnual,
        MedioAcquisto = AveragePurchase,
        UltimoAcquisto = LastPurchase
    }
}
