/*
 * Runs the unit of work against the PostgreSQL fixture's database. One test writes, reads back,
 * edits and deletes articulo rows across three separate units of work. The other shows a save
 * failing because another unit of work deleted the row first. Each block opens its own context, so
 * every read after a Save comes from the database and not from entities an earlier context still
 * tracks.
 */
using ERP.DAL.Repositories;
using ERP.Entities;
using Fennetix.Common.Data.Core.Repositories;
using Microsoft.EntityFrameworkCore;

namespace ERP.DAL.Core.Tests
{
    /// <summary>
    /// The collection fixture gives every test class in this collection the same PostgreSqlDatabase
    /// through the constructor, and xUnit runs those classes one after another.
    /// </summary>
    [Collection("PostgreSql")]
    public class UnitOfWorkEFTests
    {
        private readonly PostgreSqlDatabase _db;

        public UnitOfWorkEFTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void RepositoriesReadAndSaveThroughTheUnitOfWork()
        {
            using (var uow = UnitOfWorkEFFactory.Create(_db.CreateContext()))
            {
                var articulos = uow.GetRepository<articulo>();
                articulos.Add(new articulo { codigo = "UOW-1", tipo = "P", detalle = "Bolsa" });
                articulos.Add(new articulo { codigo = "UOW-2", tipo = "S", detalle = "Flete" });
                Assert.Equal(RepositoryEntityState.Added, articulos.GetRepositoryEntityState(articulos.GetEntities(RepositoryEntityState.ADDED).First()));
                uow.Save();
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                var articulos = uow.GetRepository<articulo>();
                Assert.Equal("Bolsa", articulos.GetById("UOW-1").detalle);
                Assert.Equal("Flete", articulos.Get(a => a.tipo == "S" && a.codigo.StartsWith("UOW")).detalle);
                // Exactly these two codes must come back, so no other articulo whose codigo starts
                // with UOW may exist in the database.
                Assert.Equal(new[] { "UOW-1", "UOW-2" }, articulos.GetQuery(a => a.codigo.StartsWith("UOW")).OrderBy(a => a.codigo).Select(a => a.codigo));
                // Within one unit of work, GetRepository<articulo> and the typed ArticuloRepo
                // property hand out one shared repository instance.
                Assert.Same(articulos, uow.ArticuloRepo);

                uow.ArticuloRepo.GetById("UOW-2").detalle = "Flete urbano";
                uow.ArticuloRepo.Remove(articulos.GetById("UOW-1"));
                uow.Save();
            }

            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                Assert.Null(uow.ArticuloRepo.GetById("UOW-1"));
                Assert.Equal("Flete urbano", uow.ArticuloRepo.GetById("UOW-2").detalle);
                Assert.Equal(PostgreSqlDatabase.EmpresaID, uow.EmpresaRepo.GetQuery().Single(e => e.id == PostgreSqlDatabase.EmpresaID).id);
            }
        }

        [Fact]
        public void SavingARowAnotherUnitOfWorkDeletedFails()
        {
            using (var uow = new UnitOfWorkEF(_db.CreateContext()))
            {
                uow.TerceroRepo.Add(new tercero { id = "UOW-T1", claseter = "N", nombre = "Proveedor", tipoctabanco = "A" });
                uow.Save();
            }

            using var first = new UnitOfWorkEF(_db.CreateContext());
            var tercero = first.TerceroRepo.GetById("UOW-T1");
            using (var second = new UnitOfWorkEF(_db.CreateContext()))
            {
                second.TerceroRepo.Remove(second.TerceroRepo.GetById("UOW-T1"));
                second.Save();
            }

            tercero.nombre = "Proveedor renombrado";
            // first still tracks the row it loaded, so the UPDATE its Save issues matches no row.
            // EF Core reports that zero-row update as a DbUpdateConcurrencyException.
            Assert.Throws<DbUpdateConcurrencyException>(() => first.Save());
        }
    }
}
