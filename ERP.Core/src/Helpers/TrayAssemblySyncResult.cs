namespace ERP.Core.Helpers
{
    /// <summary>
    /// Defines the <see cref="TrayAssemblySyncResult" />.
    /// </summary>
    public enum TrayAssemblySyncResult
    {
        /// <summary>
        /// Defines the Inactive.
        /// </summary>
        Inactive = 0,
        /// <summary>
        /// Defines the Skipped.
        /// </summary>
        Skipped,
        /// <summary>
        /// Defines the Success.
        /// </summary>
        Success,
        /// <summary>
        /// Defines the LoginFail.
        /// </summary>
        LoginFail,
        /// <summary>
        /// Defines the BomFail.
        /// </summary>
        BomFail,
        /// <summary>
        /// Defines the OrderFail.
        /// </summary>
        OrderFail,
        /// <summary>
        /// Defines the ProductTransactionFail.
        /// </summary>
        ProductTransactionFail,
    }
}
