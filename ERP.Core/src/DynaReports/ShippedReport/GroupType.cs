namespace ERP.Core.DynaReports.ShippedReport
{
    /// <summary>
    /// Defines the <see cref="GroupType" />.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Defines the Deposit.
        /// </summary>
        Deposit,

        /// <summary>
        /// Defines the ProductGroup.
        /// </summary>
        ProductGroup,

        /// <summary>
        /// Defines the Date.
        /// </summary>
        Date,
        /// <summary>
        /// Defines the CustomerDestination.
        /// </summary>
        CustomerDestination
    }
}
