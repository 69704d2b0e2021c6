using ERP.DAL.Core;
using ERP.DAL.Core.PostgreSql;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core.Tests
{
    /// <summary>
    /// One fresh stand-in database for the whole run, with the company the contexts work for.
    /// </summary>
    public class PostgreSqlDatabase
    {
        public const int EmpresaID = 1;

        public PostgreSqlDatabase()
        {
            using var context = new ERPContext(PostgreSqlStandIn.CreateOptions());
            context.Database.EnsureDeleted();
            PostgreSqlStandIn.EnsureCreated(context);
            // Company 0 holds the rows saved without a company, such as the audit rows, which
            // SaveChanges adds after it has stamped the companies.
            // An identity key of 0 reads as unset, so that row is saved under another id first.
            context.empresa.Add(new empresa { id = 1000, nombre = "General", regimen = "C" });
            context.empresa.Add(new empresa { id = EmpresaID, nombre = "Empresa de pruebas", regimen = "C" });
            context.SaveChanges();
            context.Database.ExecuteSqlRaw("UPDATE dbo.empresa SET id = 0 WHERE id = 1000");
        }

        /// <summary>
        /// A context as the program sets it up after login: company and user known.
        /// </summary>
        public ERPContext CreateContext()
        {
            var context = new ERPContext(PostgreSqlStandIn.CreateOptions());
            context.SetConfigAppDataAccess(new ConfigAppDataAccess
            {
                PrimaryEnterpriseID = EmpresaID,
                CurrentTransactionEnterpriseID = EmpresaID,
                CurrentUser = "tester",
            });
            return context;
        }
    }

    [CollectionDefinition("PostgreSql")]
    public class PostgreSqlCollection : ICollectionFixture<PostgreSqlDatabase>
    {
    }
}
