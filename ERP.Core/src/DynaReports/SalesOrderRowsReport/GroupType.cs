namespace ERP.Core.DynaReports.SalesOrderRowsReport
{
    /// <summary>
    /// Defines the <see cref="GroupType" />.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Defines the Customer.
        /// </summary>
        Customer,

        /// <summary>
        /// Defines the SalesAgentCustomer.
        /// </summary>
        SalesAgentCustomer,

        /// <summary>
        /// Defines the SalesAgent.
        /// </summary>
        SalesAgent,

        /// <summary>
        /// Defines the Commercial1.
        /// </summary>
        Commercial1,

        /// <summary>
        /// Defines the Commercial2.
        /// </summary>
        Commercial2,

        /// <summary>
        /// Defines the CustomerDestinationFirstDelivery.
        /// </summary>
        CustomerDestinationFirstDelivery
    }
}
