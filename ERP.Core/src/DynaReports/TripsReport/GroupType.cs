namespace ERP.Core.DynaReports.TripsReport
{
    /// <summary>
    /// Defines the <see cref="GroupType" />.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Defines the Trip.
        /// </summary>
        Trip,

        /// <summary>
        /// Defines the Customer.
        /// </summary>
        Customer,

        /// <summary>
        /// Defines the Carrier.
        /// </summary>
        Carrier
    }
}
