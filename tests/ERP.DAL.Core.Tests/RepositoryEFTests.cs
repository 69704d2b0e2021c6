using ERP.Constants;
using ERP.DAL.Repositories;
using ERP.Entities;
using Fennetix.Common.Data.Core.Repositories;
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
            [Fact]
        public async Task DeleteAsyncDeletesAtOnceAndABulkSaveWithoutAuditWritesNoAuditRows()
        {
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.ArticuloRepo.Add(new articulo { codigo = "DEL-1", tipo = "P", detalle = "Uno" });
                uow.ArticuloRepo.Add(new articulo { codigo = "DEL-2", tipo = "P", detalle = "Dos" });
                await uow.BulkSaveChangesAsync(updateAuditory: false);
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                Assert.All(uow.ArticuloRepo.GetQuery(a => a.codigo.StartsWith("DEL-")).ToList(), a => Assert.Equal(PostgreSqlDatabase.EmpresaID, a.empresaID));
                Assert.False(uow.DC.logaudit.Any(l => l.tablename == "articulo" && l.idsk.StartsWith("DEL-")));

                var tracked = uow.ArticuloRepo.GetById("DEL-1");
                tracked.detalle = "Cambiado";
                Assert.Equal(1, await uow.ArticuloRepo.DeleteAsync(a => a.codigo == "DEL-1"));
                Assert.Equal(RepositoryEntityState.DETACHED, uow.ArticuloRepo.GetRepositoryEntityState(tracked));
                uow.ArticuloRepo.GetById("DEL-2").detalle = "Dos bis";
                uow.Save();
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                Assert.Equal(new[] { "DEL-2" }, uow.ArticuloRepo.GetQuery(a => a.codigo.StartsWith("DEL-")).Select(a => a.codigo).ToList());
                Assert.Equal(new[] { "update" }, uow.DC.logaudit.Where(l => l.tablename == "articulo" && l.idsk.StartsWith("DEL-")).Select(l => l.operation).ToList());
            }
        }

        [Fact]
        public void CompanySettingsAndClosedPeriodsAreThoseOfTheCurrentCompany()
        {
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                var empresa = uow.EmpresaRepo.GetEmpresaQueryable().Single();
                empresa.FactorRedondPrecio = 50;
                empresa.UtilizaPreciosPOS = true;
                uow.DC.paramconfig.Add(new paramconfig { id = "CalcPrecioConRentabilidad", valor = "<?xml version=\"1.0\" encoding=\"utf-16\"?><boolean>true</boolean>" });
                uow.PeriodosRepo.Add(new periodos { ano = 2024, mes = 3, cerrado = true, periodo = "202403", fecha = new DateTime(2024, 3, 1) });
                uow.PeriodosRepo.Add(new periodos { ano = 2024, mes = 4, cerrado = false, periodo = "202404", fecha = new DateTime(2024, 4, 1) });
                uow.Save();
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                var settings = uow.EmpresaRepo.GetCompanyPriceSettingResult();
                Assert.True(settings.CalcPrecioConRentabilidad);
                Assert.Equal(50, settings.FactorRedondPrecio);
                Assert.True(settings.PredetPreciosPOS);
                Assert.Equal(FormulasRedondeo.Redondmult_mas.Codigo, settings.FormulaRedondPrecios);

                Assert.True(uow.PeriodosRepo.PeriodoCerrado(2024, 3));
                Assert.False(uow.PeriodosRepo.PeriodoCerrado(2024, 4));
                Assert.False(uow.PeriodosRepo.PeriodoCerrado(2024, 5));
                Assert.True(PeriodoRepositoryEF.VerificarExistePeriodo(new DateTime(2024, 4, 30), uow.DC));
                Assert.False(PeriodoRepositoryEF.VerificarExistePeriodo(new DateTime(2024, 5, 1), uow.DC));
            }

            var otraEmpresa = _db.CreateContext();
            otraEmpresa.SetConfigAppDataAccess(new ConfigAppDataAccess { PrimaryEnterpriseID = 0, CurrentTransactionEnterpriseID = 0, CurrentUser = "tester" });
            using (var uow = new UnitOfWorkEF(otraEmpresa))
            {
                Assert.False(uow.PeriodosRepo.PeriodoCerrado(2024, 3));
            }
        }

        [Fact]
        public async Task ScheduledVisitsOfARouteLineAreRemovedFromADateThroughTheEndDay()
        {
            int rutavendetID;
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.TerceroRepo.Add(new tercero { id = "RUT-C1", idx = 9201, claseter = "N", nombre = "Cliente ruta", tipoctabanco = "A", escliente = true });
                uow.TerceroRepo.Add(new tercero { id = "RUT-V1", idx = 9202, claseter = "N", nombre = "Vendedor ruta", tipoctabanco = "A", esvendedor = true });
                var ruta = new rutaven { nombre = "Ruta norte", vendedorID = "RUT-V1" };
                uow.DC.rutaven.Add(ruta);
                var det = new rutavendet { rutaven = ruta, clienteID = "RUT-C1", frecuencia = "S", tipoprogramacion = "S", fechainicio = new DateTime(2024, 6, 1), fechafin = new DateTime(2024, 12, 31) };
                uow.RutaVenDetRepo.Add(det);
                foreach (var dia in new[] { 3, 10, 30 })
                    uow.RutaVenProgramacionRepo.Add(new rutavenprogramacion { rutavendet = det, fechainicio = new DateTime(2024, 6, dia, 9, 0, 0), fechafin = new DateTime(2024, 6, dia, 10, 0, 0) });
                uow.RutaVenProgramacionRepo.Add(new rutavenprogramacion { rutavendet = det, fechainicio = new DateTime(2024, 7, 1, 9, 0, 0), fechafin = new DateTime(2024, 7, 1, 10, 0, 0) });
                uow.Save();
                rutavendetID = det.id;
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                await uow.RutaVenProgramacionRepo.RemoveByRutaVenDet(rutavendetID, new DateTime(2024, 6, 10), new DateTime(2024, 6, 30));
                Assert.Equal(2, uow.RutaVenProgramacionRepo.GetEntities(RepositoryEntityState.REMOVED).Count());
                uow.Save();
                Assert.Equal(new[] { 3, 1 }, uow.RutaVenProgramacionRepo.GetQuery(p => p.rutavendetID == rutavendetID).OrderBy(p => p.fechainicio).Select(p => p.fechainicio.Day).ToList());

                await uow.RutaVenProgramacionRepo.RemoveByRutaVenDet(rutavendetID, new DateTime(2024, 6, 1));
                await uow.RutaVenDetRepo.RemoveByID(rutavendetID);
                uow.Save();
                Assert.False(uow.RutaVenDetRepo.GetQuery().Any(d => d.id == rutavendetID));
            }
        }
    }
}
