namespace ERP.Core.DynaReports.SubcontractorProductTransactionRowsReport
{
    /// <summary>
    /// Defines the <see cref="GroupType" />.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Defines the SupplierCustomer.
        /// </summary>
        SupplierCustomer,

        /// <summary>
        /// Defines the Supplier.
        /// </summary>
        Supplier,

        /// <summary>
        /// Defines the Customer.
        /// </summary>
        Customer
    }
}
