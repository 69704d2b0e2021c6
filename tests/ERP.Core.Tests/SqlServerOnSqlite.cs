using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Data.Sqlite;

namespace ERP.Core.Tests;

/// <summary>
/// SQL Server stood in by SQLite, for the tests of the jobs that read and write the EF6 databases
/// (no SQL Server runs here, and no EF6 provider that does is served): EF6's own SQL Server
/// provider writes the SQL of every query and save, which runs on one SQLite file per server and
/// catalog once the few T-SQL forms EF6 writes are put in SQLite's words. Tables, keys and links
/// come from the models' store metadata.
/// </summary>
public static class SqlServerOnSqlite
{
    private const string SqlClient = "System.Data.SqlClient";

    [ModuleInitializer]
    internal static void Register()
    {
        DbProviderFactories.RegisterFactory(SqlClient, Factory.Instance);
        DbConfiguration.Loaded += (_, e) =>
            e.AddDependencyResolver(new SingletonDependencyResolver<DbProviderServices>(Services.Instance, SqlClient), true);
    }

    /// <summary>
    /// The folder of this run's servers: a server is a folder in it, a catalog a file.
    /// </summary>
    private static readonly string Root = Directory.CreateTempSubdirectory("erp-sqlserver-").FullName;

    private static string ConnectionString(string server, string catalog) =>
        new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = catalog }.ConnectionString;

    /// <summary>
    /// Creates the tables of the model's store metadata in the catalog, with their keys and links.
    /// </summary>
    public static void CreateTables(string server, string catalog, string model)
    {
        XNamespace ns = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";
        XElement schema;
        using (var stream = typeof(ERP.Database.BaseEntity).Assembly.GetManifestResourceStream(model + ".ssdl"))
            schema = XDocument.Load(stream).Root;
        string EndType(XElement association, XElement role) => ((string)association.Elements(ns + "End")
            .Single(x => (string)x.Attribute("Role") == (string)role.Attribute("Role")).Attribute("Type")).Split('.').Last();
        var tables = schema.Element(ns + "EntityContainer").Elements(ns + "EntitySet").ToDictionary(
            x => ((string)x.Attribute("EntityType")).Split('.').Last(), x => (string)x.Attribute("Table") ?? (string)x.Attribute("Name"));
        var links = schema.Elements(ns + "Association").Where(x => x.Element(ns + "ReferentialConstraint") != null).ToLookup(
            x => EndType(x, x.Element(ns + "ReferentialConstraint").Element(ns + "Dependent")),
            x => $"FOREIGN KEY ([{x.Element(ns + "ReferentialConstraint").Element(ns + "Dependent").Element(ns + "PropertyRef").Attribute("Name").Value}]) " +
                 $"REFERENCES [{tables[EndType(x, x.Element(ns + "ReferentialConstraint").Element(ns + "Principal"))]}] ([Id])");
        var sql = new StringBuilder();
        foreach (var type in schema.Elements(ns + "EntityType").Where(x => tables.ContainsKey((string)x.Attribute("Name"))))
        {
            var columns = type.Elements(ns + "Property").Select(x => (string)x.Attribute("StoreGeneratedPattern") == "Identity"
                    ? $"[{x.Attribute("Name").Value}] INTEGER PRIMARY KEY AUTOINCREMENT"
                    : $"[{x.Attribute("Name").Value}] {x.Attribute("Type").Value.Replace("(max)", "")}")
                .Concat(links[type.Attribute("Name").Value]);
            sql.Append($"CREATE TABLE [{tables[type.Attribute("Name").Value]}] ({string.Join(", ", columns)});\n");
        }
        using var connection = new Connection { ConnectionString = ConnectionString(server, catalog) };
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql.ToString();
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// The T-SQL forms EF6 writes, in SQLite's words.
    /// </summary>
    public static string Translate(string sql)
    {
        sql = sql.Replace("[dbo].", "").Replace("scope_identity()", "last_insert_rowid()").Replace("@@ROWCOUNT", "changes()");
        sql = Regex.Replace(sql, @"(?<![\w\]])N'", "'");
        sql = Regex.Replace(sql, @"^INSERT \[", "INSERT INTO [", RegexOptions.Multiline);
        sql = Regex.Replace(sql, @"^DELETE \[", "DELETE FROM [", RegexOptions.Multiline);
        sql = Regex.Replace(sql, @"\)\s*\nSELECT ", ");\nSELECT ");
        // TOP (n) becomes LIMIT n at the end of its own SELECT.
        Match top;
        while ((top = Regex.Match(sql, @"SELECT TOP \((\d+)\) ")).Success)
        {
            int depth = 0, end = top.Index + top.Length;
            for (; end < sql.Length; end++)
            {
                if (sql[end] == '(') depth++;
                else if (sql[end] == ')' && depth-- == 0) break;
            }
            sql = sql.Substring(0, end) + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
            sql = sql.Remove(top.Index + "SELECT ".Length, top.Length - "SELECT ".Length);
        }
        return sql;
    }

    private sealed class Factory : DbProviderFactory
    {
        public static readonly Factory Instance = new();
        public override DbConnection CreateConnection() => new Connection();
        public override DbCommand CreateCommand() => new SqliteCommand();
        public override DbParameter CreateParameter() => new SqliteParameter();
    }

    /// <summary>
    /// A SQLite connection opened on the file its SQL Server connection string names.
    /// </summary>
    private sealed class Connection : SqliteConnection
    {
        private string _connectionString = "";

        public override string ConnectionString
        {
            get => _connectionString;
            set => _connectionString = value ?? "";
        }

        public override string Database => new SqlConnectionStringBuilder(_connectionString).InitialCatalog;

        public override string DataSource => new SqlConnectionStringBuilder(_connectionString).DataSource;

        public override void Open()
        {
            var builder = new SqlConnectionStringBuilder(_connectionString);
            var server = Directory.CreateDirectory(Path.Combine(Root, builder.DataSource));
            base.ConnectionString = new SqliteConnectionStringBuilder
            {
                DataSource = Path.Combine(server.FullName, builder.InitialCatalog + ".db"),
                ForeignKeys = true,
                Pooling = false
            }.ConnectionString;
            base.Open();
        }

        protected override DbProviderFactory DbProviderFactory => Factory.Instance;
    }

    private sealed class Services : DbProviderServices
    {
        public static readonly Services Instance = new();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree) =>
            new Definition(SqlProviderServices.Instance.CreateCommandDefinition(providerManifest, commandTree));

        protected override string GetDbProviderManifestToken(DbConnection connection) => "2012";

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken) =>
            SqlProviderServices.Instance.GetProviderManifest(manifestToken);
    }

    private sealed class Definition(DbCommandDefinition sqlServer) : DbCommandDefinition
    {
        public override DbCommand CreateCommand()
        {
            var written = sqlServer.CreateCommand();
            var command = new SqliteCommand(Translate(written.CommandText));
            foreach (DbParameter parameter in written.Parameters)
                command.Parameters.Add(new SqliteParameter { ParameterName = parameter.ParameterName, Value = parameter.Value ?? DBNull.Value });
            return command;
        }
    }
}
