// Stand-in for SQL Server under ERPContext, which cannot run here: the provider switch to
// PostgreSQL, applied through EF Core's options so that ERPContext itself stays as it is.
using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;

namespace ERP.DAL.Core.PostgreSql
{
    /// <summary>
    /// Options and database set-up that put ERPContext on PostgreSQL. The connection string is
    /// taken from the ERP_PG_CONNECTION environment variable unless one is given.
    /// </summary>
    public static class PostgreSqlStandIn
    {
        public const string ConnectionVariable = "ERP_PG_CONNECTION";

        public static string ConnectionString =>
            Environment.GetEnvironmentVariable(ConnectionVariable)
            ?? throw new InvalidOperationException($"{ConnectionVariable} is not set: start the PostgreSQL stand-in first.");

        public static DbContextOptions<ERPContext> CreateOptions(string connectionString = null)
        {
            return new DbContextOptionsBuilder<ERPContext>()
                .UseNpgsql(connectionString ?? ConnectionString)
                .ReplaceService<IModelCustomizer, PostgreSqlModelCustomizer>()
                .Options;
        }

        /// <summary>
        /// Creates the database when it is missing, then the SQL Server functions the code calls,
        /// then the tables of the model when the database has none.
        /// </summary>
        public static void EnsureCreated(DbContext context)
        {
            var creator = (RelationalDatabaseCreator)context.GetService<IDatabaseCreator>();
            if (!creator.Exists())
                creator.Create();
            context.Database.ExecuteSqlRaw(SqlServerFunctions);
            if (!creator.HasTables())
                creator.CreateTables();
        }

        /// <summary>
        /// The SQL Server built-ins that ERPContext's SQL and column defaults call, written over
        /// PostgreSQL's own functions.
        /// </summary>
        public const string SqlServerFunctions = @"
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp without time zone
    LANGUAGE sql STABLE AS 'SELECT localtimestamp';
CREATE OR REPLACE FUNCTION newid() RETURNS uuid
    LANGUAGE sql VOLATILE AS 'SELECT gen_random_uuid()';
CREATE OR REPLACE FUNCTION isnumeric(value text) RETURNS integer
    LANGUAGE sql IMMUTABLE AS $$SELECT CASE WHEN value ~ '^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$' THEN 1 ELSE 0 END$$;
CREATE OR REPLACE FUNCTION is_member(role text) RETURNS integer
    LANGUAGE sql STABLE AS $$SELECT CASE WHEN NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = role) THEN NULL
        WHEN pg_has_role(current_user, role, 'MEMBER') THEN 1 ELSE 0 END$$;
";
    }
}
