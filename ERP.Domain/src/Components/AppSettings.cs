using ERP.Database;
using ERP.Domain.Utilities;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Components {
    public static class AppSettings {
        /// <summary>
        /// Cached on first access and shared process-wide. No locking is used, so concurrent first
        /// reads may each query the database.
        /// </summary>
        private static Dictionary<string, GetSettingsResult> _settings = null;

        public static Dictionary<string, GetSettingsResult> Settings {
            get {
                if (_settings == null) {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        Load(db.GetSettings(null));
                    }
                }
                return _settings;
            }
        }

        /// <summary>
        /// Keeps the rows GetSettings gives, keyed by their Path.
        /// </summary>
        internal static void Load(IEnumerable<GetSettingsResult> rows) {
            // ToDictionary throws if two settings share a Path.
            _settings = rows.ToDictionary(x => x.Path, x => x);
        }
        /// <summary>
        /// The next read of Settings reloads everything from the currently selected connection
        /// string.
        /// </summary>
        public static void ClearCache() {
            _settings = null;
        }

        public static string GetValue(string path) {
            // Paths are stored with the "Root." prefix, so callers may omit it. Lookup is exact
            // and case-sensitive; a missing key returns null.
            if (!path.StartsWith("Root.", StringComparison.InvariantCulture)) path = "Root." + path;
            return Settings
                .Where(x => x.Key == path)
                .Select(x => x.Value)
                .Select(x => x.Value)
                .FirstOrDefault();
        }

        /// <summary>
        /// This is a prefix match, so "Root.A" also matches "Root.AB". The result is keyed by each
        /// setting's Key rather than its Path, so duplicate Keys under the prefix throw.
        /// </summary>
        public static Dictionary<string, string> GetValues(string path) {
            if (!path.StartsWith("Root.", StringComparison.InvariantCulture)) path = "Root." + path;
            return Settings
                .Where(x => x.Key.StartsWith(path, StringComparison.InvariantCulture))
                .ToDictionary(x => x.Value.Key, x => x.Value.Value);
        }

        public static ValueType GetValue<ValueType>(string path) {
            // An empty string maps to default for nullable targets; otherwise ChangeType throws on
            // empty input. ChangeType uses the current culture when parsing, and Nullable
            // target types are converted through their underlying type.
            if (typeof(ValueType).IsNullableT() && GetValue(path) == "") return default(ValueType);
            return (ValueType)System.Convert.ChangeType(GetValue(path), Nullable.GetUnderlyingType(typeof(ValueType)) ?? typeof(ValueType));
        }
    }

}
