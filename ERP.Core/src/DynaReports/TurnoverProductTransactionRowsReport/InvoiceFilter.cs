namespace ERP.Core.DynaReports.TurnoverProductTransactionRowsReport
{
    /// <summary>
    /// Defines the <see cref="InvoiceFilter" />.
    /// </summary>
    public enum InvoiceFilter
    {
        /// <summary>
        /// Defines the All.
        /// </summary>
        All,
        /// <summary>
        /// Defines the Invoiced.
        /// </summary>
        Invoiced,
        /// <summary>
        /// Defines the NotInvoiced.
        /// </summary>
        NotInvoiced
    }
}
