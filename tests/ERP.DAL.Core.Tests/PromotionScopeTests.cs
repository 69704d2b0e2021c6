/*
 * The test saves a supplier, an article and a provart link between them. It then reads the article
 * in a new context and checks both artspromo and ArtsPromoResult scopes against one item. A
 * matching supplier passes, another supplier fails, and a presentation the item lacks fails.
 */
using ERP.DAL.Core;
using ERP.Entities;
using ERP.Entities.Results.Sales.Promotions;

namespace ERP.DAL.Core.Tests
{
    /// <summary>
    /// The article scope of a promotion checked against a sold item whose article is read back
    /// with its suppliers.
    /// </summary>
    [Collection("PostgreSql")]
    public class PromotionScopeTests
    {
        private readonly PostgreSqlDatabase _db;

        public PromotionScopeTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void AnItemQualifiesOnlyForTheSupplierAndPresentationTheScopeNames()
        {
            using (var context = _db.CreateContext())
            {
                context.tercero.Add(new tercero { id = "900300400", claseter = "N", nombre = "Proveedor Uno", tipoctabanco = "A", esproveedor = true });
                context.articulo.Add(new articulo { codigo = "ART-PRV", tipo = "P", detalle = "Caja de un proveedor" });
                // The link is active and runs from today for a year, so it covers the day the test
                // runs.
                context.provart.Add(new provart { articuloID = "ART-PRV", proveedorID = "900300400", fechadesde = DateTime.Today, fechahasta = DateTime.Today.AddYears(1), activo = true });
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                var art = context.articulo.Single(a => a.codigo == "ART-PRV");
                var it = new itart { presentacion = "UNIDAD" };

                Assert.True(new artspromo { proveedorID = "900300400" }.Validar(art, it));
                Assert.False(new artspromo { proveedorID = "800100200" }.Validar(art, it));
                Assert.True(new ArtsPromoResult { proveedorID = "900300400" }.Validar(art, it));
                Assert.False(new ArtsPromoResult { proveedorID = "800100200" }.Validar(art, it));
                // The item's presentation, UNIDAD, is not in the named list, so this scope rejects
                // it.
                Assert.False(new ArtsPromoResult { presentacionID = 5, nombrepres = new List<string> { "CAJA X 12" } }.Validar(art, it));
            }
        }
    }
}
