/*
 * Each test writes through one context from the PostgreSql fixture and reads back through new
 * contexts, so every check goes to the database instead of a change tracker. The steps show
 * SaveChanges stamping the context's company on new rows and writing logaudit rows for inserts,
 * updates and deletes under the context's user. They also show a failed save leaving nothing
 * behind, navigations to company, parent group and account loading, and partners getting numbers.
 * Finally, two companies can each keep a row of the same name.
 */
using ERP.DAL.Core;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core.Tests
{
    /// <summary>
    /// The PostgreSqlDatabase fixture reaches each test through the constructor, and every class in
    /// this collection works on the one database it builds.
    /// </summary>
    [Collection("PostgreSql")]
    public class ERPContextTests
    {
        private readonly PostgreSqlDatabase _db;

        public ERPContextTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void AddReadUpdateDeleteTerceroAndArticulo()
        {
            using (var context = _db.CreateContext())
            {
                // Although empresaID is given as 99, the read below finds EmpresaID, so the save
                // puts the context's company over the given value.
                context.tercero.Add(new tercero { id = "800100200", claseter = "N", nombre = "Cliente Uno", tipoctabanco = "A", escliente = true, empresaID = 99 });
                context.articulo.Add(new articulo { codigo = "ART-001", tipo = "P", detalle = "Caja de carton", empresaID = 99 });
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                var art = context.articulo.Single(a => a.codigo == "ART-001");
                Assert.Equal(PostgreSqlDatabase.EmpresaID, art.empresaID);
                // The company navigation is read with no Include call and resolves to the company
                // the fixture saved as EmpresaID.
                Assert.Equal("Empresa de pruebas", art.empresa.nombre);
                var ter = context.tercero.Single(t => t.id == "800100200");
                Assert.True(ter.escliente);

                art.detalle = "Caja de carton doble";
                ter.nombre = "Cliente Uno S.A.";
                // One save updates both tracked entities, and for the article it adds the update
                // audit row checked below.
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                Assert.Equal("Caja de carton doble", context.articulo.Single(a => a.codigo == "ART-001").detalle);
                // Audit rows are found by table name and by the row's key as text, and ordering by
                // id puts them in the order the saves wrote them.
                var audit = context.logaudit.Where(l => l.tablename == "articulo" && l.idsk == "ART-001").OrderBy(l => l.id).ToList();
                Assert.Equal(new[] { "insert", "update" }, audit.Select(l => l.operation));
                // tester is the CurrentUser that CreateContext configures.
                Assert.All(audit, l => Assert.Equal("tester", l.username));

                context.articulo.Remove(context.articulo.Single(a => a.codigo == "ART-001"));
                context.tercero.Remove(context.tercero.Single(t => t.id == "800100200"));
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                Assert.False(context.articulo.Any(a => a.codigo == "ART-001"));
                Assert.False(context.tercero.Any(t => t.id == "800100200"));
                // ToList runs the ordered query before Last is taken, and the newest audit row for
                // the partner is its delete.
                Assert.Equal("delete", context.logaudit.Where(l => l.tablename == "tercero" && l.idsk == "800100200").OrderBy(l => l.id).ToList().Last().operation);
            }
        }

        [Fact]
        public void FailedSaveWritesNoAuditRow()
        {
            using (var context = _db.CreateContext())
            {
                // The lineaID names no saved line, and the save throws DbUpdateException.
                context.articulo.Add(new articulo { codigo = "ART-ERR", tipo = "P", detalle = "Sin linea", lineaID = "NOEXISTE" });
                Assert.Throws<DbUpdateException>(() => context.SaveChanges());
            }

            using (var context = _db.CreateContext())
            {
                Assert.False(context.articulo.Any(a => a.codigo == "ART-ERR"));
                // A fresh context shows that the failed save left neither the article nor an audit
                // row for it.
                Assert.False(context.logaudit.Any(l => l.tablename == "articulo" && l.idsk == "ART-ERR"));
            }
        }

        [Fact]
        public void GroupAndPaymentMethodLoadTheirCompanyParentAndAccount()
        {
            using (var context = _db.CreateContext())
            {
                context.cuenta.Add(new cuenta { codigo = "110505", nombre = "Caja general", nat = "D" });
                context.grupo.Add(new grupo { codigo = "NG1", nombre = "Bebidas" });
                // NG2's parent is NG1, which is added in the same save.
                context.grupo.Add(new grupo { codigo = "NG2", nombre = "Gaseosas", grupopadre = "NG1" });
                context.fpago.Add(new fpago { codigo = "NF1", detalle = "Efectivo", cuentaID = "110505" });
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                var gaseosas = context.grupo.Single(g => g.codigo == "NG2");
                Assert.Equal("Empresa de pruebas", gaseosas.empresa.nombre);
                // grupo_grupopadre is the navigation that grupopadre resolves to.
                Assert.Equal("Bebidas", gaseosas.grupo_grupopadre.nombre);
                var efectivo = context.fpago.Single(f => f.codigo == "NF1");
                Assert.Equal("Empresa de pruebas", efectivo.empresa.nombre);
                // The payment method's cuentaID of 110505 loads the account saved above.
                Assert.Equal("Caja general", efectivo.cuenta.nombre);
            }
        }

        [Fact]
        public void PartnersAddedInOneSaveGetTheirOwnNumbers()
        {
            using (var context = _db.CreateContext())
            {
                // Neither partner sets idx, and the save gives each one a number.
                context.tercero.Add(new tercero { id = "900111", claseter = "N", nombre = "Uno", tipoctabanco = "A" });
                context.tercero.Add(new tercero { id = "900222", claseter = "N", nombre = "Dos", tipoctabanco = "A" });
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                var numbers = context.tercero.Where(t => t.id == "900111" || t.id == "900222").Select(t => t.idx).ToList();
                Assert.Equal(2, numbers.Distinct().Count());
                // Zero is the default of an unset long, so both partners got a number of their
                // own.
                Assert.DoesNotContain(0L, numbers);
            }
        }

        [Fact]
        public void TwoCompaniesCanEachHaveAPayrollPeriodicityOfTheSameName()
        {
            var otraEmpresa = _db.CreateContext();
            // CreateContext sets company 1, so this second configuration moves the context to
            // company 0 before anything is added.
            otraEmpresa.SetConfigAppDataAccess(new ConfigAppDataAccess { PrimaryEnterpriseID = 0, CurrentTransactionEnterpriseID = 0, CurrentUser = "tester" });
            foreach (var context in new[] { _db.CreateContext(), otraEmpresa })
            {
                // The using statement disposes each context after its save, including otraEmpresa,
                // which was created outside any using.
                using (context)
                {
                    context.periocidadnomina.Add(new periocidadnomina { nombre = "Quincenal", dias = 15, fechainicio = new DateTime(2024, 1, 1), diaspagar = 15, tipo = "Q" });
                    context.SaveChanges();
                }
            }

            using (var context = _db.CreateContext())
            {
                // There is one row per company: 0 from otraEmpresa and 1 from the default
                // contexts.
                Assert.Equal(new[] { 0, 1 }, context.periocidadnomina.Where(p => p.nombre == "Quincenal").Select(p => p.empresaID).OrderBy(e => e).ToList());
            }
        }
    }
}
