using ERP.DAL.Repositories;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core.Tests
{
    /// <summary>
    /// Rules of the named repositories' own members.
    /// </summary>
    [Collection("PostgreSql")]
    public class RepositoryEFTests
    {
        private readonly PostgreSqlDatabase _db;

        public RepositoryEFTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task CustomerMapTakesCustomersWithCoordinatesAndTheirDefaultSalesperson()
        {
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.TerceroRepo.Add(new tercero { id = "GEO-V1", idx = 9101, claseter = "N", nombre = "Vendedor uno", tipoctabanco = "A", esvendedor = true });
                uow.TerceroRepo.Add(new tercero { id = "GEO-V2", idx = 9102, claseter = "N", nombre = "Vendedor dos", tipoctabanco = "A", esvendedor = true });
                uow.TerceroRepo.Add(new tercero { id = "GEO-C1", idx = 9103, claseter = "N", nombre = "Cliente uno", tipoctabanco = "A", escliente = true, direccion = "Calle 1", geocoordenadas = "4.6,-74.08" });
                uow.TerceroRepo.Add(new tercero { id = "GEO-C2", idx = 9104, claseter = "N", nombre = "Cliente dos", tipoctabanco = "A", escliente = true, geocoordenadas = "6.2,-75.5" });
                uow.TerceroRepo.Add(new tercero { id = "GEO-C3", idx = 9105, claseter = "N", nombre = "Sin coordenadas", tipoctabanco = "A", escliente = true, geocoordenadas = "" });
                uow.TerceroRepo.Add(new tercero { id = "GEO-P1", idx = 9106, claseter = "N", nombre = "Proveedor", tipoctabanco = "A", esproveedor = true, geocoordenadas = "3.4,-76.5" });
                uow.TerVendRepo.Add(new tervend { clienteID = "GEO-C1", vendedorID = "GEO-V1", predet = false });
                uow.TerVendRepo.Add(new tervend { clienteID = "GEO-C1", vendedorID = "GEO-V2", predet = true });
                uow.Save();
                // nombrecompleto is computed by the database from the name parts.
                uow.DC.Database.ExecuteSqlRaw("UPDATE dbo.tercero SET nombrecompleto = nombre WHERE id LIKE 'GEO-%'");
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                var clientes = (await uow.TerceroRepo.GetClientesWithGeolocationAsync()).Where(c => c.clienteID.StartsWith("GEO-")).OrderBy(c => c.clienteID).ToList();

                Assert.Equal(new[] { "GEO-C1", "GEO-C2" }, clientes.Select(c => c.clienteID));
                Assert.Equal(("GEO-V2", "Vendedor dos", "Calle 1", "4.6,-74.08"), (clientes[0].vendedorID, clientes[0].nomvendedor, clientes[0].direccion, clientes[0].geocoordenadas));
                Assert.Null(clientes[1].vendedorID);
                Assert.Same(uow.TerceroRepo, uow.GetRepository<tercero>());
            }
        }
    }
}
