using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using ERP.Database;
using ERP.Database.Authentication;

namespace ERP.Domain
{
    /// <summary>
    /// Connection handling of the desktop ERP: which company database is selected, the entity
    /// connection strings of its models, and the contexts shared by the whole process.
    /// </summary>
    public static class DatabaseContextManager
    {
        private const string ErpModel = "ErpDatabaseModel";
        private const string AuthenticationConnectionName = "AuthenticationDatabaseContainer";

        private static readonly object _sync = new object();
        private static ErpDatabaseContainer _erpContext;
        private static string _erpContextConnectionString;
        private static AuthenticationDatabaseContainer _authenticationContext;

        /// <summary>
        /// The connection strings of the selected company database. A selection made at run time
        /// wins; otherwise the values written to the configuration's appSettings (kept across
        /// versions) are used; with neither, no database is selected yet.
        /// </summary>
        public static class ConnectionStringsManager
        {
            private static string _selectedConnectionString;
            private static string _selectedDatabaseKey;
            private static ERP.Database.Authentication.Database _selectedDatabase;

            public static string SelectedConnectionString
            {
                get
                {
                    if (!string.IsNullOrEmpty(_selectedConnectionString))
                        return _selectedConnectionString;
                    string stored = ConfigurationManager.AppSettings["SelectedConnectionString"];
                    return string.IsNullOrEmpty(stored) ? null : stored;
                }
                set => _selectedConnectionString = value;
            }

            public static string SelectedDatabaseKey
            {
                get => _selectedDatabaseKey ?? ConfigurationManager.AppSettings["SelectedDatabaseKey"];
                set => _selectedDatabaseKey = value;
            }

            /// <summary>
            /// Selecting a database points every connection string at its catalog.
            /// </summary>
            public static ERP.Database.Authentication.Database SelectedDatabase
            {
                get => _selectedDatabase;
                set
                {
                    _selectedDatabase = value;
                    if (value != null)
                    {
                        SelectedConnectionString = BuildConnectionString(value);
                        SelectedDatabaseKey = value.CatalogName;
                    }
                }
            }

            public static string SelectedViewsConnectionString => WithModel(SelectedConnectionString, "ViewsModel");

            public static string SelectedDynaSearchsConnectionString => WithModel(SelectedConnectionString, "DynaSearchsModel");
        }

        /// <summary>
        /// The entity connection string of a company database: the server and credentials of the
        /// authentication database, the database's catalog, and the metadata of the model named
        /// by <paramref name="modelName"/> ("Views", "DynaSearchs"; the ERP model when null).
        /// </summary>
        public static string BuildConnectionString(ERP.Database.Authentication.Database database, string modelName = null)
        {
            var authentication = new EntityConnectionStringBuilder(Resolve("name=" + AuthenticationConnectionName));
            var store = new SqlConnectionStringBuilder(authentication.ProviderConnectionString)
            {
                InitialCatalog = database.CatalogName
            };
            string model = string.IsNullOrEmpty(modelName) ? ErpModel : modelName + "Model";
            return new EntityConnectionStringBuilder
            {
                Metadata = Metadata(model),
                Provider = string.IsNullOrEmpty(authentication.Provider) ? "System.Data.SqlClient" : authentication.Provider,
                ProviderConnectionString = store.ConnectionString
            }.ConnectionString;
        }

        /// <summary>
        /// The context shared by the process, on the selected connection string; a new one is
        /// opened when the selection has changed.
        /// </summary>
        public static ErpDatabaseContainer Get()
        {
            lock (_sync)
            {
                string connectionString = ConnectionStringsManager.SelectedConnectionString;
                if (_erpContext == null || _erpContextConnectionString != connectionString)
                {
                    _erpContext?.Dispose();
                    _erpContext = new ErpDatabaseContainer(connectionString);
                    _erpContextConnectionString = connectionString;
                }
                return _erpContext;
            }
        }

        public static AuthenticationDatabaseContainer GetAuthentication()
        {
            lock (_sync)
            {
                // Some screens dispose the context they are given: a new one is opened then.
                if (_authenticationContext == null || _authenticationContext.IsDisposed)
                    _authenticationContext = new AuthenticationDatabaseContainer();
                return _authenticationContext;
            }
        }

        /// <summary>
        /// The authentication database's record of the selected company database, or null.
        /// </summary>
        public static ERP.Database.Authentication.Database GetCurrentDbEntity()
        {
            if (ConnectionStringsManager.SelectedDatabase != null)
                return ConnectionStringsManager.SelectedDatabase;

            string current = ConnectionStringsManager.SelectedConnectionString;
            using (var authentication = new AuthenticationDatabaseContainer())
            {
                return authentication.Databases.Where(x => !x.isDeleted).ToList()
                    .FirstOrDefault(x => BuildConnectionString(x) == current);
            }
        }

        /// <summary>
        /// Waits for the given time, then empties the shared context: every entity it tracks is
        /// let go, with any change not saved, so that the next queries read the database afresh.
        /// </summary>
        public static void ClearAndBreakEverything(int milliseconds)
        {
            if (milliseconds > 0)
                Thread.Sleep(milliseconds);
            lock (_sync)
            {
                if (_erpContext == null)
                    return;
                foreach (var entry in _erpContext.ChangeTracker.Entries().ToList())
                    entry.State = System.Data.Entity.EntityState.Detached;
            }
        }

        public static void Dispose()
        {
            lock (_sync)
            {
                _erpContext?.Dispose();
                _erpContext = null;
                _erpContextConnectionString = null;
                _authenticationContext?.Dispose();
                _authenticationContext = null;
            }
        }

        private static string Metadata(string model) =>
            $"res://*/{model}.csdl|res://*/{model}.ssdl|res://*/{model}.msl";

        /// <summary>
        /// "name=X" stands for the entry X of the configuration's connection strings.
        /// </summary>
        private static string Resolve(string connectionString)
        {
            const string prefix = "name=";
            if (!connectionString.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                return connectionString;
            string name = connectionString.Substring(prefix.Length).Trim();
            var entry = ConfigurationManager.ConnectionStrings[name]
                ?? throw new InvalidOperationException($"No connection string named '{name}' in the configuration.");
            return entry.ConnectionString;
        }

        private static string WithModel(string connectionString, string model)
        {
            var builder = new EntityConnectionStringBuilder(Resolve(connectionString))
            {
                Metadata = Metadata(model)
            };
            return builder.ConnectionString;
        }
    }
}
