using System;
using System.Data.Common;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;

namespace ERP.Database
{
    /// <summary>
    /// Rule of a beta installation: a beta, once the names rule is armed,
    /// opens only the <c>_Beta</c> shadow of each database.
    /// </summary>
    public static class BetaInstallation
    {
        /// <summary>Marker that identifies a beta installation.</summary>
        public const string Marker = ".beta";

        /// <summary>Catalog suffix of the paired shadow database.</summary>
        public const string CatalogSuffix = "_Beta";

        // Null until first read.
        private static bool? _isBeta;

        /// <summary>
        /// True when this installation is a beta. Detected on first read unless
        /// <see cref="MarkAsBeta"/> was called before.
        /// </summary>
        public static bool IsBeta
        {
            // The first read caches its result, so the marker is looked for at most once per
            // process; later changes to the activation identity are ignored.
            get
            {
                // A MarkAsBeta call made before the first read fills the cache, so detection never
                // runs.
                if (!_isBeta.HasValue)
                {
                    _isBeta = _detect();
                }
                return _isBeta.Value;
            }
        }
        /// <summary>
        /// Mark this installation as beta, whatever detection would read.
        /// </summary>
        public static void MarkAsBeta()
        {
            // Calling this after IsBeta was already read still takes effect, because it overwrites
            // the cached value.
            _isBeta = true;
        }
        private static bool _ruleEnabled;

        /// <summary>
        /// Arm the catalog half of the rule: once armed, a beta opens only
        /// <c>&lt;db&gt;_Beta</c>.
        /// </summary>
        public static void EnableNamesRule()
        {
            // There is no way to disarm the rule once armed; it stays on for the life of the
            // process.
            _ruleEnabled = true;
        }

        /// <summary>Beta AND armed: the single question the opening paths ask.</summary>
        public static bool IsNamesRuleActive
        {
            // Both halves must hold: a beta that never armed the rule opens catalogs unchanged,
            // and an armed non-beta is unaffected.
            get { return _ruleEnabled && IsBeta; }
        }

        private static bool _detect()
        {
            // Any missing link in the activation chain yields null, and null counts as not beta.
            // On .NET the ClickOnce launcher hands the activation identity's full name to the
            // program in this variable; it is absent when the program was not started by ClickOnce.
            return _containsMarker(_tryRead(() => Environment.GetEnvironmentVariable("ClickOnce_UpdatedApplicationFullName")));
        }

        /// <summary>
        /// True when the activation identity carries the beta marker.
        /// </summary>
        private static bool _containsMarker(string identity)
        {
            // The match is a case-insensitive substring test, so ".BETA" anywhere in the identity
            // is enough.
            return !string.IsNullOrEmpty(identity)
                && identity.IndexOf(Marker, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Any exception thrown while reading is swallowed and treated as no value, so detection
        /// itself never throws.
        /// </summary>
        private static string _tryRead(Func<string> read)
        {
            try { return read(); } catch { return null; }
        }

        /// <summary>
        /// True when the catalog name already carries the beta suffix.
        /// </summary>
        public static bool IsBetaCatalog(string catalogName)
        {
            // The suffix test is case-insensitive, so "Stock_BETA" already counts as a beta
            // catalog.
            return !string.IsNullOrEmpty(catalogName)
                && catalogName.EndsWith(CatalogSuffix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Resolve a production catalog name to its beta counterpart.</summary>
        public static string BetaCatalogOf(string catalogName)
        {
            // This check keeps the suffix from being added twice: "Stock" becomes "Stock_Beta",
            // and "Stock_Beta" is returned as it is. Null, empty and whitespace names pass through
            // unchanged.
            if (string.IsNullOrWhiteSpace(catalogName) || IsBetaCatalog(catalogName))
            {
                return catalogName;
            }
            return catalogName + CatalogSuffix;
        }

        /// <summary>
        /// Strip the beta suffix to return the production catalog name.
        /// </summary>
        public static string ProductionCatalogOf(string catalogName)
        {
            if (!IsBetaCatalog(catalogName))
            {
                return catalogName;
            }
            // This strips exactly the suffix length: "Stock_Beta" becomes "Stock". Because the
            // match ignores case, "Stock_beta" also becomes "Stock".
            return catalogName.Substring(0, catalogName.Length - CatalogSuffix.Length);
        }

        /// <summary>
        /// Catalog to actually open: the production name pointed at its
        /// <c>_Beta</c> shadow while the rule is active, unchanged otherwise.
        /// </summary>
        public static string CatalogToOpen(string catalogName)
        {
            // When the rule is inactive, every name, even null, comes back unchanged and nothing
            // is ever thrown.
            if (!IsNamesRuleActive)
            {
                return catalogName;
            }
            // A beta naming nothing would land on the login's default database,
            // which can be production.
            if (string.IsNullOrWhiteSpace(catalogName))
            {
                throw new InvalidOperationException(
                    "This is a BETA installation, and this connection names no database: "
                    + "it would land on the login's default database, which can be production. "
                    + "A beta opens only '<database>_Beta'.");
            }
            // A name that already ends in _Beta is returned unchanged; any other name gets the
            // suffix.
            return BetaCatalogOf(catalogName);
        }

        /// <summary>
        /// Rewrite a connection string by the same rule as
        /// <see cref="CatalogToOpen(string)"/>. Accepts both an entity connection
        /// string and a bare SqlClient connection string, keeping its shape;
        /// returns it unchanged when there is nothing to rewrite.
        /// </summary>
        public static string ConnectionStringToOpen(string connectionString)
        {
            // An inactive rule, or a null or blank string, is returned as it is with no parsing,
            // so malformed strings only fail while the rule is active.
            if (!IsNamesRuleActive || string.IsNullOrWhiteSpace(connectionString))
            {
                return connectionString;
            }
            var envelope = null as EntityConnectionStringBuilder;
            var providerPart = connectionString;
            try
            {
                // A bare SqlClient string may either fail to parse here or parse with no provider
                // part; both cases are treated as bare.
                envelope = new EntityConnectionStringBuilder(connectionString);
                // Without an inner provider string the whole string is the payload.
                if (string.IsNullOrEmpty(envelope.ProviderConnectionString))
                    envelope = null;
                else
                    providerPart = envelope.ProviderConnectionString;
            }
            catch (ArgumentException)
            {
                // A parse failure means the string is a plain SqlClient one, so it is rewritten
                // directly and comes back without an entity envelope.
                envelope = null;
            }
            // A provider string that SqlClient cannot parse makes this throw; that exception is
            // not caught here.
            var connection = new SqlConnectionStringBuilder(providerPart);
            // A blank InitialCatalog throws here, which blocks a beta from opening a connection
            // that names no database.
            var opened = CatalogToOpen(connection.InitialCatalog);
            if (string.Equals(opened, connection.InitialCatalog, StringComparison.Ordinal))
            {
                // Returning the original string rather than the rebuilt one keeps its key order
                // and formatting byte for byte.
                return connectionString; // identity, shape intact
            }
            connection.InitialCatalog = opened;
            if (envelope == null)
            {
                // The rebuilt string is SqlClient's normalized form, so key order and spelling can
                // differ from the input.
                return connection.ConnectionString;
            }
            envelope.ProviderConnectionString = connection.ConnectionString;
            // The metadata and provider keys of the envelope are kept; only the provider part is
            // replaced.
            return envelope.ConnectionString;
        }

        /// <summary>
        /// Apply the rule to a closed connection; open connections and
        /// connections already pointing at the right catalog are left alone.
        /// </summary>
        public static void ApplyTo(DbConnection connection)
        {
            // Only closed connections are touched, because an open connection's string cannot take
            // effect until it reopens.
            if (!IsNamesRuleActive || connection == null || connection.State != System.Data.ConnectionState.Closed)
            {
                return;
            }
            string current = connection.ConnectionString;
            string opened = ConnectionStringToOpen(current);
            // Assigning the string only on a change avoids a needless setter call when the catalog
            // is already right.
            if (!string.Equals(opened, current, StringComparison.Ordinal))
            {
                connection.ConnectionString = opened;
            }
        }
    }

    /// <summary>
    /// Entity Framework interceptor that applies the beta rule to every
    /// connection right before it opens.
    /// </summary>
    public sealed class BetaCatalogInterceptor : System.Data.Entity.Infrastructure.Interception.IDbConnectionInterceptor
    {
        /// <summary>
        /// This must be registered with DbInterception to take effect; Opening runs before every
        /// open, so pooled and reopened connections are also redirected.
        /// </summary>
        public void Opening(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext interceptionContext)
        {
            BetaInstallation.ApplyTo(connection);
        }

        /// <summary>
        /// The remaining members exist only to satisfy the interface and do nothing.
        /// </summary>
        public void BeganTransaction(DbConnection connection, System.Data.Entity.Infrastructure.Interception.BeginTransactionInterceptionContext interceptionContext) { }
        public void BeginningTransaction(DbConnection connection, System.Data.Entity.Infrastructure.Interception.BeginTransactionInterceptionContext interceptionContext) { }
        public void Closed(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext interceptionContext) { }
        public void Closing(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext interceptionContext) { }
        public void ConnectionStringGetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringGot(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringSet(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
        public void ConnectionStringSetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionPropertyInterceptionContext<string> interceptionContext) { }
        public void ConnectionTimeoutGetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<int> interceptionContext) { }
        public void ConnectionTimeoutGot(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<int> interceptionContext) { }
        public void DatabaseGetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DatabaseGot(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DataSourceGetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void DataSourceGot(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void Disposed(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext interceptionContext) { }
        public void Disposing(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext interceptionContext) { }
        public void EnlistedTransaction(DbConnection connection, System.Data.Entity.Infrastructure.Interception.EnlistTransactionInterceptionContext interceptionContext) { }
        public void EnlistingTransaction(DbConnection connection, System.Data.Entity.Infrastructure.Interception.EnlistTransactionInterceptionContext interceptionContext) { }
        public void Opened(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext interceptionContext) { }
        public void ServerVersionGetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void ServerVersionGot(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<string> interceptionContext) { }
        public void StateGetting(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<System.Data.ConnectionState> interceptionContext) { }
        public void StateGot(DbConnection connection, System.Data.Entity.Infrastructure.Interception.DbConnectionInterceptionContext<System.Data.ConnectionState> interceptionContext) { }
    }
}
