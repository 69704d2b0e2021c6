namespace ERP.Core.DynaReports.ShippedReport
{
    /// <summary>
    /// Defines the <see cref="ShippedValueType" />.
    /// </summary>
    public enum ShippedValueType
    {
        /// <summary>
        /// Defines the MQ.
        /// </summary>
        MQ,

        /// <summary>
        /// Defines the M3.
        /// </summary>
        M3,

        /// <summary>
        /// Defines the KG.
        /// </summary>
        KG,

        /// <summary>
        /// Defines the PZ.
        /// </summary>
        PZ,

        /// <summary>
        /// Defines the Value.
        /// </summary>
        Value
    }
}
