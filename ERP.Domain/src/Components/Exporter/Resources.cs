using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace ERP.Domain.Components.Exporter
{
    /// <summary>
    /// Looks texts up by their dotted keys in several resource sets, the first one holding the
    /// key winning (the program's own, then the libraries').
    /// </summary>
    public class Resources
    {
        private readonly List<ResourceManager> _resourceManagers;

        public Resources(params ResourceManager[] resourceManagers)
        {
            _resourceManagers = resourceManagers.Where(x => x != null).ToList();
        }

        /// <summary>
        /// The resource sets the keys are looked up in, in their order.
        /// </summary>
        public IReadOnlyList<ResourceManager> ResourceMangers => _resourceManagers;

        /// <summary>
        /// The text of the key in the given culture (the current UI culture by default); the
        /// default value (the key itself when none is given) where no resource set holds it.
        /// </summary>
        public string GetByKey(string key, string defaultValue = null, CultureInfo culture = null)
        {
            if (!string.IsNullOrEmpty(key))
            {
                foreach (var resourceManager in _resourceManagers)
                {
                    string value = resourceManager.GetString(key, culture);
                    if (value != null)
                        return value;
                }
            }
            return defaultValue ?? key;
        }

        /// <summary>
        /// The text of the key made of the given parts joined by dots.
        /// </summary>
        public string GetStringByKey(params string[] keyParts) =>
            GetByKey(string.Join(".", keyParts.Where(x => !string.IsNullOrEmpty(x))));
    }
}
