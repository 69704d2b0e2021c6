using ERP.Domain.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Deployment.Application;
using System.Reflection;

namespace ERP.Domain
{
    /// <summary>
    /// Builds the update, licence and asset script addresses and decides whether requests are
    /// tagged with the prerelease ring.
    /// </summary>
    public static class ApplicationUpdatesStringsManager
    {
        public const string PrereleaseRing = "prerelease";
        public const string ReleaseRing = "release";

        public const string BetaMarker = ".beta";
        public const string BetaFolderName = "Beta";

        public const string BetaArgument = "beta";

        /// <summary>
        /// Null until the first read of IsBeta or a call to MarkAsBeta; after that it never changes
        /// back to unknown.
        /// </summary>
        private static bool? _isBeta;

        /// <summary>
        /// Detects whether the current process was launched as a beta distributable.
        /// Triggers when the ClickOnce application identity name contains the case-insensitive
        /// <see cref="BetaMarker"/> (".beta"), unless <see cref="MarkAsBeta"/> was called first.
        /// Lazy + cached: the check is performed at most once.
        /// </summary>
        public static bool IsBeta
        {
            get
            {
                if (!_isBeta.HasValue)
                    _isBeta = _detectBetaFromClickOnceIdentity();
                return _isBeta.Value;
            }
        }

        /// <summary>
        /// Sent to the server only as the prerelease value; release installs add no Ring parameter.
        /// </summary>
        public static string Ring => IsBeta ? PrereleaseRing : ReleaseRing;

        /// <summary>
        /// Forces beta even after detection has already run and cached false.
        /// </summary>
        public static void MarkAsBeta()
        {
            _isBeta = true;
        }

        /// <summary>
        /// Inspects multiple runtime sources to determine if the current ClickOnce application
        /// was launched as a beta distributable.
        /// </summary>
        private static bool _detectBetaFromClickOnceIdentity()
        {
            // On .NET the activation identity's full name reaches the program only through the
            // deployment's UpdatedApplicationFullName.
            if (_containsBetaMarker(_tryRead(() => ApplicationDeployment.CurrentDeployment.UpdatedApplicationFullName)))
                return true;
            if (_containsBetaMarker(_tryRead(() => ApplicationDeployment.CurrentDeployment.UpdateLocation?.OriginalString)))
                return true;
            return false;
        }

        /// <summary>
        /// Null or empty input counts as no marker.
        /// </summary>
        private static bool _containsBetaMarker(string identity) =>
            !string.IsNullOrEmpty(identity)
            && identity.IndexOf(BetaMarker, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// Swallows every exception, since CurrentDeployment throws when the process is not running
        /// under ClickOnce.
        /// </summary>
        private static string _tryRead(System.Func<string> read)
        {
            try { return read(); }
            catch { return null; }
        }

        private static string _protocol => "https://";
        public static string Domain
        {
            get =>  _protocol + "admin.jalvovik.example";
        }

        private static string _scripts => Domain + "/scripts";

        private static string _script(string name, string query = null)
        {
            var completedQueryString = $"{ _scripts}/{name}";

            if (!string.IsNullOrEmpty(query))
            {
                completedQueryString += $"?{query}";
                if (!IsBeta)
                    return completedQueryString;
                return completedQueryString + $"&Ring={PrereleaseRing}";
            }
            else
            {
                if (!IsBeta)
                    return completedQueryString;
                return completedQueryString + $"?Ring={PrereleaseRing}";
            }
        }

        public static string DownloadCustomerAssetsCached => _script("download-customer-assets-cached.php");

        public static string DownloadLatestVersion => _script("download_latestversion.php");

        public static string DownloadWMSLatestVersion => _script("download_WMS_latestversion.php");

        public static string DownloadMTLatestVersion => _script("download_MT_latestversion.php");

        public static string DownloadSqlUpdates => _script("download-sql-updates.php");

        public static string DownloadViewsAndFunctions => _script("download-views-and-functions.php");

        public static string DownloadJalvovikGatewayFunctions => _script("download-jalvovik-gateway-functions.php");

        public static string Licenses => _script("licenses.php");

        /// <summary>
        /// The product key and account type are inserted into the query exactly as passed.
        /// </summary>
        public static string GetCustomerAssets(string productKey, string accountType) => _script("GetCustomerAssets.php", $"ProductKey={productKey}&AccountType={accountType}");

        public static string GetCustomerSharedAssets(string productKey, string accountType) => _script("GetCustomerSharedAssets.php", $"ProductKey={productKey}&AccountType={accountType}");
        public static string DownloadUMLatestVersion(string productKey) => _script("download_UM_latestversion.php", $"ProductKey={productKey}");

        /// <summary>
        /// Returns the per-installation updatable DataDirectory. Resolution priority:
        /// 1) Explicit override via <see cref="Services.ApplicationUpdatesManager.GivenDataDirectory"/>;
        /// 2) The current ClickOnce deployment data directory (when running under ClickOnce);
        /// 3) The local per-user fallback at <see cref="LocalDataDirectory"/>.
        ///
        /// IMPORTANT: this getter does NOT create directories.
        /// </summary>
        public static string DataDirectory
        {
            get
            {
                var explicitOverride = ApplicationUpdatesManager.GivenDataDirectory;
                if (!string.IsNullOrEmpty(explicitOverride))
                    return explicitOverride;

                // Checked first because CurrentDeployment throws when the process is not network
                // deployed.
                if (System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed)
                {
                    try
                    {
                        return System.Deployment.Application.ApplicationDeployment.CurrentDeployment.DataDirectory;
                    }
                    catch (System.Deployment.Application.InvalidDeploymentException)
                    {
                        // Fall through to the local fallback below.
                    }
                }
                // Reached when there is no override, no ClickOnce deployment, or the deployment is
                // invalid.
                return LocalDataDirectory;
            }
        }

        /// <summary>
        /// Per-installation local DataDirectory. Always available, needs no deployment context.
        /// Used as the fallback whenever a ClickOnce DataDirectory is not available.
        /// </summary>
        public static string LocalDataDirectory =>
            Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                "Jalvovik",
                _applicationName,
                "DataDirectory");

        /// <summary>
        /// Best-effort identifier for the currently running process, used to scope
        /// the local DataDirectory fallback.
        /// </summary>
        private static string _applicationName
        {
            // Tries the entry assembly name, then the process name, then a fixed name. Entry
            // assembly can be null when the host is unmanaged.
            get
            {
                try
                {
                    var entryAssembly = Assembly.GetEntryAssembly();
                    var name = entryAssembly?.GetName()?.Name;
                    if (!string.IsNullOrEmpty(name))
                        return name;

                    name = Process.GetCurrentProcess().ProcessName;
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
                catch (System.Exception) { /* ignore and use generic fallback */ }

                return "Jalvovik";
            }
        }
    }
}
