namespace ERP.Core
{
    public static class StaticHelpers
    {
        /// <summary>
        /// The path of a nested navigation property, as Include takes it: the names joined with
        /// dots (e.g. "PurchaseQuoteRows.Product").
        /// </summary>
        public static string GetCompoundProperty(params string[] propertyNames)
        {
            return string.Join(".", propertyNames);
        }
    }
}
