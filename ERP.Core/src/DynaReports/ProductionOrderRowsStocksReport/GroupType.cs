namespace ERP.Core.DynaReports.ProductionOrderRowsStocksReport
{
    /// <summary>
    /// Defines the <see cref="GroupType" />.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Defines the Quality.
        /// </summary>
        Quality,

        /// <summary>
        /// Defines the QualityFormat.
        /// </summary>
        QualityFormat,

        /// <summary>
        /// Defines the QualityFormatScores.
        /// </summary>
        QualityFormatScores,
    }
}
