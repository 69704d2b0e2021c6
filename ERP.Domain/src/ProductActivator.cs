namespace ERP.Domain
{
    /// <summary>
    /// Stand-in for the product activation: its activation service is not available here, so no
    /// licence is ever installed and every question is answered as with no licence installed.
    /// </summary>
    public static class ProductActivator
    {
        /// <summary>
        /// The value at the dotted path of the installed licence's data (e.g.
        /// "Customer.CompanyCode"): the type's default, as for no licence.
        /// </summary>
        public static T GetActiveLicenseData<T>(string key) => default;
    }
}
