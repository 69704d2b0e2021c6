/*
 * Checks the members of named repositories reached through UnitOfWorkEF. UnitOfWorkEF wraps a
 * context from the PostgreSQL fixture, exposes its repositories as properties and exposes the
 * context as DC. Each test seeds rows through one unit of work and Save, then opens new ones to
 * query, so results come from the database rather than the change tracker. The database is shared
 * by the collection, so rows carry prefixes such as GEO-, DEL-, RUT- and DOC- and explicit idx
 * values. Queries filter on these to ignore rows that other tests left behind.
 */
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
        /// <summary>
        /// The fixture shared by the PostgreSql collection, passed in by xUnit. CreateContext gives
        /// each unit of work its own context.
        /// </summary>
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
                // GEO-C3 has empty coordinates and GEO-P1 is a supplier rather than a customer,
                // which keeps both off the map and leaves GEO-C1 and GEO-C2.
                uow.TerceroRepo.Add(new tercero { id = "GEO-C3", idx = 9105, claseter = "N", nombre = "Sin coordenadas", tipoctabanco = "A", escliente = true, geocoordenadas = "" });
                uow.TerceroRepo.Add(new tercero { id = "GEO-P1", idx = 9106, claseter = "N", nombre = "Proveedor", tipoctabanco = "A", esproveedor = true, geocoordenadas = "3.4,-76.5" });
                uow.TerVendRepo.Add(new tervend { clienteID = "GEO-C1", vendedorID = "GEO-V1", predet = false });
                // GEO-C1 has two salespersons, and predet on the second marks the default that the
                // map reports.
                uow.TerVendRepo.Add(new tervend { clienteID = "GEO-C1", vendedorID = "GEO-V2", predet = true });
                uow.Save();
                // nombrecompleto is computed by the database from the name parts.
                uow.DC.Database.ExecuteSqlRaw("UPDATE dbo.tercero SET nombrecompleto = nombre WHERE id LIKE 'GEO-%'");
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                // The prefix filter drops other tests' customers, and ordering by id puts GEO-C1
                // at index 0.
                var clientes = (await uow.TerceroRepo.GetClientesWithGeolocationAsync()).Where(c => c.clienteID.StartsWith("GEO-")).OrderBy(c => c.clienteID).ToList();

                Assert.Equal(new[] { "GEO-C1", "GEO-C2" }, clientes.Select(c => c.clienteID));
                Assert.Equal(("GEO-V2", "Vendedor dos", "Calle 1", "4.6,-74.08"), (clientes[0].vendedorID, clientes[0].nomvendedor, clientes[0].direccion, clientes[0].geocoordenadas));
                // GEO-C2 has no salesperson link yet is still listed, with vendedorID null.
                Assert.Null(clientes[1].vendedorID);
                // GetRepository<tercero> returns the very instance behind TerceroRepo, not a new
                // repository.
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
                // With updateAuditory false the bulk save writes no audit rows, but the company id
                // is still filled, as the next two asserts check.
                await uow.BulkSaveChangesAsync(updateAuditory: false);
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                Assert.All(uow.ArticuloRepo.GetQuery(a => a.codigo.StartsWith("DEL-")).ToList(), a => Assert.Equal(PostgreSqlDatabase.EmpresaID, a.empresaID));
                Assert.False(uow.DC.logaudit.Any(l => l.tablename == "articulo" && l.idsk.StartsWith("DEL-")));

                // GetById tracks DEL-1, and the change below makes it modified. DeleteAsync then
                // deletes the row in the database at once, returns the count 1 and detaches the
                // tracked instance, so the later Save sends no update for a row that is gone.
                var tracked = uow.ArticuloRepo.GetById("DEL-1");
                tracked.detalle = "Cambiado";
                Assert.Equal(1, await uow.ArticuloRepo.DeleteAsync(a => a.codigo == "DEL-1"));
                Assert.Equal(RepositoryEntityState.DETACHED, uow.ArticuloRepo.GetRepositoryEntityState(tracked));
                uow.ArticuloRepo.GetById("DEL-2").detalle = "Dos bis";
                // This ordinary save audits the DEL-2 change, so the only audit row under the
                // prefix is that update; DeleteAsync wrote none.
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
                // Single shows the repository exposes exactly one company to this context.
                var empresa = uow.EmpresaRepo.GetEmpresaQueryable().Single();
                empresa.FactorRedondPrecio = 50;
                empresa.UtilizaPreciosPOS = true;
                // The setting is stored as an XML-serialized boolean, which
                // GetCompanyPriceSettingResult reads back as true.
                uow.DC.paramconfig.Add(new paramconfig { id = "CalcPrecioConRentabilidad", valor = "<?xml version=\"1.0\" encoding=\"utf-16\"?><boolean>true</boolean>" });
                // Month 3 is stored closed and month 4 open; month 5 gets no row.
                uow.PeriodosRepo.Add(new periodos { ano = 2024, mes = 3, cerrado = true, periodo = "202403", fecha = new DateTime(2024, 3, 1) });
                uow.PeriodosRepo.Add(new periodos { ano = 2024, mes = 4, cerrado = false, periodo = "202404", fecha = new DateTime(2024, 4, 1) });
                uow.Save();
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                var settings = uow.EmpresaRepo.GetCompanyPriceSettingResult();
                Assert.True(settings.CalcPrecioConRentabilidad);
                Assert.Equal(50, settings.FactorRedondPrecio);
                // UtilizaPreciosPOS, set on the company, comes back as PredetPreciosPOS.
                Assert.True(settings.PredetPreciosPOS);
                // No rounding formula was set here, yet the result carries the Redondmult_mas
                // code.
                Assert.Equal(FormulasRedondeo.Redondmult_mas.Codigo, settings.FormulaRedondPrecios);

                Assert.True(uow.PeriodosRepo.PeriodoCerrado(2024, 3));
                Assert.False(uow.PeriodosRepo.PeriodoCerrado(2024, 4));
                // A month with no period row reads as not closed rather than failing.
                Assert.False(uow.PeriodosRepo.PeriodoCerrado(2024, 5));
                // VerificarExistePeriodo takes a date and a context. The last day of month 4 finds
                // its period, and the first day of month 5 finds none.
                Assert.True(PeriodoRepositoryEF.VerificarExistePeriodo(new DateTime(2024, 4, 30), uow.DC));
                Assert.False(PeriodoRepositoryEF.VerificarExistePeriodo(new DateTime(2024, 5, 1), uow.DC));
            }

            var otraEmpresa = _db.CreateContext();
            // Company ids of 0 put this context under another company, which does not see the
            // closed month 3 stored for the first one.
            otraEmpresa.SetConfigAppDataAccess(new ConfigAppDataAccess { PrimaryEnterpriseID = 0, CurrentTransactionEnterpriseID = 0, CurrentUser = "tester" });
            using (var uow = new UnitOfWorkEF(otraEmpresa))
            {
                Assert.False(uow.PeriodosRepo.PeriodoCerrado(2024, 3));
            }
        }

        [Fact]
        public async Task ScheduledVisitsOfARouteLineAreRemovedFromADateThroughTheEndDay()
        {
            // Declared outside the first unit of work because the second one needs the saved
            // line's id.
            int rutavendetID;
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.TerceroRepo.Add(new tercero { id = "RUT-C1", idx = 9201, claseter = "N", nombre = "Cliente ruta", tipoctabanco = "A", escliente = true });
                uow.TerceroRepo.Add(new tercero { id = "RUT-V1", idx = 9202, claseter = "N", nombre = "Vendedor ruta", tipoctabanco = "A", esvendedor = true });
                var ruta = new rutaven { nombre = "Ruta norte", vendedorID = "RUT-V1" };
                uow.DC.rutaven.Add(ruta);
                // The line and its visits link to unsaved parents through navigation properties,
                // so Save inserts all of them in one go and fills det.id.
                var det = new rutavendet { rutaven = ruta, clienteID = "RUT-C1", frecuencia = "S", tipoprogramacion = "S", fechainicio = new DateTime(2024, 6, 1), fechafin = new DateTime(2024, 12, 31) };
                uow.RutaVenDetRepo.Add(det);
                // Adds visits on days 3, 10 and 30 of month 6, each from 9 to 10, plus one on day
                // 1 of month 7.
                foreach (var dia in new[] { 3, 10, 30 })
                    uow.RutaVenProgramacionRepo.Add(new rutavenprogramacion { rutavendet = det, fechainicio = new DateTime(2024, 6, dia, 9, 0, 0), fechafin = new DateTime(2024, 6, dia, 10, 0, 0) });
                uow.RutaVenProgramacionRepo.Add(new rutavenprogramacion { rutavendet = det, fechainicio = new DateTime(2024, 7, 1, 9, 0, 0), fechafin = new DateTime(2024, 7, 1, 10, 0, 0) });
                uow.Save();
                rutavendetID = det.id;
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                // The range from day 10 to day 30 removes the visits on days 10 and 30. The day 30
                // visit starts at 9:00, after the end bound's midnight, so the whole end day is
                // covered. The visits are marked REMOVED in the tracker, which gives the count of
                // 2 before Save.
                await uow.RutaVenProgramacionRepo.RemoveByRutaVenDet(rutavendetID, new DateTime(2024, 6, 10), new DateTime(2024, 6, 30));
                Assert.Equal(2, uow.RutaVenProgramacionRepo.GetEntities(RepositoryEntityState.REMOVED).Count());
                uow.Save();
                // The visits left are day 3 of month 6 and day 1 of month 7, ordered by start.
                Assert.Equal(new[] { 3, 1 }, uow.RutaVenProgramacionRepo.GetQuery(p => p.rutavendetID == rutavendetID).OrderBy(p => p.fechainicio).Select(p => p.fechainicio.Day).ToList());

                // With no end given, every visit from day 1 on is removed, and then the line
                // itself; both are saved together.
                await uow.RutaVenProgramacionRepo.RemoveByRutaVenDet(rutavendetID, new DateTime(2024, 6, 1));
                await uow.RutaVenDetRepo.RemoveByID(rutavendetID);
                uow.Save();
                Assert.False(uow.RutaVenDetRepo.GetQuery().Any(d => d.id == rutavendetID));
            }
        }

        [Fact]
        public async Task DocumentDetailsAndTheSalesOrderLinesOfAPurchaseLine()
        {
            // Keys captured in the first unit of work, which the later ones use to query and link.
            int pedidoID, ordenID, itOrdenID, itPedidoID;
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                // Lines without a variant point at base product 0, which every database holds; an
                // identity key of 0 reads as unset, so it is saved under another id first.
                uow.DC.articulobase.Add(new articulobase { id = 9300, codigo = "VARIANTE0", nombrebusqueda = "Sin variante" });
                uow.Save();
                // The raw update bypasses the change tracker, which still holds the base product
                // under 9300. Nothing later in this unit of work saves it.
                uow.DC.Database.ExecuteSqlRaw("UPDATE dbo.articulobase SET id = 0 WHERE id = 9300");
                var area = new areadatos { codigo = "DOC", nombre = "Area documentos" };
                uow.AreaDatosRepo.Add(area);
                uow.TerceroRepo.Add(new tercero { id = "DOC-C1", idx = 9301, claseter = "N", nombre = "Cliente pedido", tipoctabanco = "A", escliente = true });
                uow.TipoDocRepo.Add(new tipodoc { codigo = "DPV", nombre = "Pedido de venta", clasedoc = "PV", tipotraslcuenta = "NA", areadatos = area });
                // Two document types share the same area: DPV with class PV for pedido, and DOC
                // with class OC for orden.
                uow.TipoDocRepo.Add(new tipodoc { codigo = "DOC", nombre = "Orden de compra", clasedoc = "OC", tipotraslcuenta = "NA", areadatos = area });
                uow.CuentaRepo.Add(new cuenta { codigo = "130505", nombre = "Clientes", nat = "D" });
                uow.ArticuloRepo.Add(new articulo { codigo = "DOC-A1", tipo = "P", detalle = "Caja" });

                var pedido = new documento { tipo = "DPV", numero = "0000000001", fecha = new DateTime(2024, 6, 3), areadatos = area, terceroID1 = "DOC-C1" };
                var itPedido = new itart { documento = pedido, articuloID = "DOC-A1", cantidadpres = 4, orden = 1, areadatos = area };
                uow.DocumentoRepo.Add(pedido);
                uow.ItartRepo.Add(itPedido);
                uow.DC.itcontab.Add(new itcontab { documento = pedido, cuentaID = "130505", orden = 1, detalle = "manual", auto = false, areadatos = area });
                // One manual and one automatic accounting line. GetWithDetails returns only the
                // manual one unless includeItContabsAuto is set.
                uow.DC.itcontab.Add(new itcontab { documento = pedido, cuentaID = "130505", orden = 2, detalle = "auto", auto = true, areadatos = area });

                var orden = new documento { tipo = "DOC", numero = "0000000001", fecha = new DateTime(2024, 6, 4), areadatos = area };
                var itOrden = new itart { documento = orden, articuloID = "DOC-A1", cantidadpres = 4, orden = 1, areadatos = area };
                uow.DocumentoRepo.Add(orden);
                uow.ItartRepo.Add(itOrden);
                uow.Save();
                (pedidoID, ordenID, itOrdenID, itPedidoID) = (pedido.id, orden.id, itOrden.id, itPedido.id);
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.ItOrdCompraRelaItPedidoRepo.Add(new itordcomprarelaitpedido { itordcompraID = itOrdenID, itpedID = itPedidoID });
                // GetOrCreate makes a new relation for the sales line. A second call before Save
                // returns that same pending instance instead of creating another.
                var rela = await uow.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(itPedidoID);
                rela.itordcompraID = itOrdenID;
                Assert.Same(rela, await uow.ItPedRelaDocCediRepo.GetOrCreateItPedRelaDocCediAsync(itPedidoID));
                uow.Save();
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                // With lazy loading off, only what GetWithDetails includes gets loaded, so the
                // asserts below reflect its includes; tipodoc is present without any flag.
                uow.DC.ChangeTracker.LazyLoadingEnabled = false;
                var manual = uow.DocumentoRepo.GetWithDetails(pedidoID, includeItarts: true, includeItcontabs: true);
                Assert.Equal(new[] { "manual" }, manual.itcontabs.Select(c => c.detalle));
                Assert.Single(manual.itarts);
                Assert.Equal("PV", manual.tipodoc.clasedoc);
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.DC.ChangeTracker.LazyLoadingEnabled = false;
                var todos = await uow.DocumentoRepo.GetWithDetailsAsync(pedidoID, includeItcontabs: true, includeItContabsAuto: true);
                Assert.Equal(new[] { "auto", "manual" }, todos.itcontabs.Select(c => c.detalle).OrderBy(d => d));
                // An id of -1 is refused with ArgumentException.
                await Assert.ThrowsAsync<ArgumentException>(() => uow.DocumentoRepo.GetWithDetailsAsync(-1));

                // The relation saved in the previous unit of work is what links the purchase line
                // to the sales line here.
                Assert.Equal(new[] { itPedidoID }, await uow.ItOrdCompraRelaItPedidoRepo.GetItpedIdsAsync(itOrdenID));
                var lineas = uow.DocumentoRepo.GetQueryPedidoVentaResultRelaOrdenCompra(itOrdenID).ToList();
                var linea = Assert.Single(lineas);
                // tiponumeropedido is the type code and the number joined by a hyphen, nomarticulo
                // is the article's detalle, and ItOrdCompraID is the purchase line that was asked
                // for.
                Assert.Equal((itPedidoID, "DPV-0000000001", "Caja", "PV", itOrdenID), (linea.id, linea.tiponumeropedido, linea.nomarticulo, linea.PedidoVentaResult.clasedoc, linea.ItOrdCompraID));
                // Nothing in this test sets ItCompraID, and it comes back null.
                Assert.Null(linea.ItCompraID);
                // A purchase line id that none of this test's lines has gives an empty list, not
                // an error.
                Assert.Empty(uow.DocumentoRepo.GetQueryPedidoVentaResultRelaOrdenCompra(ordenID + 1000).ToList());
            }
        }
    }
}
