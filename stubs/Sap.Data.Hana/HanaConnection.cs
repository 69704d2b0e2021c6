// Stand-in for Sap.Data.Hana.HanaConnection (SAP HANA ADO.NET client, not on NuGet): the connection type the parts name; it refuses to open, since no HANA client is installed here.
using System;
using System.Data;
using System.Data.Common;

namespace Sap.Data.Hana
{
    public sealed class HanaConnection : DbConnection
    {
        public HanaConnection()
        {
        }

        public HanaConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => string.Empty;

        public override string DataSource => string.Empty;

        public override string ServerVersion => string.Empty;

        public override ConnectionState State => ConnectionState.Closed;

        public override void ChangeDatabase(string databaseName) => throw NoClient();

        public override void Close()
        {
        }

        public override void Open() => throw NoClient();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw NoClient();

        protected override DbCommand CreateDbCommand() => throw NoClient();

        private static NotSupportedException NoClient() => new NotSupportedException("The SAP HANA client is not installed.");
    }
}
