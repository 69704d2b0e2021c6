using System;
using System.IO;
using System.Linq;
using ERP.Domain.Services;
using Newtonsoft.Json.Linq;

namespace ERP.Domain
{
    /// <summary>
    /// Reads the data of the licence installed in this machine's product-activation folder.
    /// </summary>
    public static class ProductActivator
    {
        /// <summary>
        /// The installed licence file: the activation keeps it as JSON in the product-activation
        /// assets folder.
        /// </summary>
        public const string LicenseFileName = "license.json";

        /// <summary>
        /// The value at the dotted path of the installed licence's data (e.g.
        /// "Customer.CompanyCode"); the type's default, as for no licence, when no licence is
        /// installed or the licence does not hold the path.
        /// </summary>
        public static T GetActiveLicenseData<T>(string key)
        {
            var license = ReadInstalledLicense();
            var token = license?.SelectToken(key);
            if (token == null || token.Type == JTokenType.Null)
                return default;
            return token.ToObject<T>();
        }

        private static JObject ReadInstalledLicense()
        {
            try
            {
                var folder = ApplicationUpdatesManager.RetriveAssetsDirectory(AssetsDirectory.ProductActivation);
                string path = Path.Combine(folder.FullName, LicenseFileName);
                return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
