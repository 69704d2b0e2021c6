namespace ERP.Core.DynaReports.PurchaseCatalogsReport
{
    /// <summary>
    /// Defines the <see cref="PurchaseCatalogStatus" />.
    /// </summary>
    public enum PurchaseCatalogStatus
    {
        /// <summary>
        /// Defines the ACTIVE.
        /// </summary>
        ACTIVE,

        /// <summary>
        /// Defines the NOTACTIVE.
        /// </summary>
        NOTACTIVE,

        /// <summary>
        /// Defines the ALL.
        /// </summary>
        ALL
    }
}
