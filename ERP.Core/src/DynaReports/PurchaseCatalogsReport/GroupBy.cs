namespace ERP.Core.DynaReports.PurchaseCatalogsReport
{
    /// <summary>
    /// Defines the <see cref="GroupBy" />.
    /// </summary>
    public enum GroupBy
    {
        /// <summary>
        /// Defines the SUPPLIER.
        /// </summary>
        SUPPLIER,

        /// <summary>
        /// Defines the PRODUCT.
        /// </summary>
        PRODUCT
    }
}
