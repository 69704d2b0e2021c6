namespace ERP.Core.Properties
{
    /// <summary>
    /// The labels the sales catalogue row lot views name as static resources: each is the resource
    /// of its name, or its name while the resources hold none.
    /// </summary>
    internal partial class Resources
    {
        internal static string QUANTITY_ABBREVIATED => _getOrName(nameof(QUANTITY_ABBREVIATED));
        internal static string QUANTITY => _getOrName(nameof(QUANTITY));
        internal static string PRICE => _getOrName(nameof(PRICE));
        internal static string CODE => _getOrName(nameof(CODE));
        internal static string EFFECTIVE_DATE => _getOrName(nameof(EFFECTIVE_DATE));
        internal static string EXPIRATION_DATE => _getOrName(nameof(EXPIRATION_DATE));
        internal static string ERASE => _getOrName(nameof(ERASE));
        internal static string ADD => _getOrName(nameof(ADD));

        private static string _getOrName(string name)
        {
            return ResourceManager.GetString(name, resourceCulture) ?? name;
        }
    }
}
