using ERP.DAL.Core;
using ERP.DAL.Core.PostgreSql;
using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Npgsql;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// One fresh stand-in database of its own for the run (beside the data-layer tests' one), with
    /// the company the back office works for.
    /// </summary>
    public class PostgreSqlDatabase
    {
        public const int EmpresaID = 1;

        private readonly string _connectionString = new NpgsqlConnectionStringBuilder(PostgreSqlStandIn.ConnectionString)
        {
            Database = "erp_core_backoffice_tests"
        }.ConnectionString;

        public PostgreSqlDatabase()
        {
            using var context = new ERPContext(PostgreSqlStandIn.CreateOptions(_connectionString));
            context.Database.EnsureDeleted();
            PostgreSqlStandIn.EnsureCreated(context);
            // Company 0 holds the rows saved without a company, such as the audit rows; an identity
            // key of 0 reads as unset, so that row is saved under another id first.
            context.empresa.Add(new empresa { id = 1000, nombre = "General", regimen = "C" });
            context.empresa.Add(new empresa { id = EmpresaID, nombre = "Empresa de pruebas", regimen = "C" });
            context.SaveChanges();
            context.Database.ExecuteSqlRaw("UPDATE dbo.empresa SET id = 0 WHERE id = 1000");
        }

        /// <summary>
        /// A unit of work as the program sets it up after login: company and user known.
        /// </summary>
        public UnitOfWorkEF CreateUnitOfWork()
        {
            var context = new ERPContext(PostgreSqlStandIn.CreateOptions(_connectionString));
            context.SetConfigAppDataAccess(new ConfigAppDataAccess
            {
                PrimaryEnterpriseID = EmpresaID,
                CurrentTransactionEnterpriseID = EmpresaID,
                CurrentUser = "tester",
            });
            return UnitOfWorkEFFactory.Create(context);
        }
    }

    [CollectionDefinition("PostgreSql")]
    public class PostgreSqlCollection : ICollectionFixture<PostgreSqlDatabase>
    {
    }
}
