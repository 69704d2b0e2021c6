/*
 * Saves one base price list and two others in a single save, then counts the non-base lists whose
 * code starts with LP. The count of two shows that a company can hold more than one non-base list.
 */
using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Core.Tests
{
    [Collection("PostgreSql")]
    public class PriceListTests
    {
        private readonly PostgreSqlDatabase _db;

        public PriceListTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public void ACompanyKeepsSeveralNonBasePriceLists()
        {
            using (var context = _db.CreateContext())
            {
                var area = new areadatos { codigo = "LPR", nombre = "Area listas de precio" };
                // All three lists reference the same area instance, so the area is inserted once.
                context.listprecio.Add(new listprecio { codigo = "LPB", nombre = "Lista base", esprebase = true, areadatos = area });
                context.listprecio.Add(new listprecio { codigo = "LP1", nombre = "Lista mayoristas", areadatos = area });
                context.listprecio.Add(new listprecio { codigo = "LP2", nombre = "Lista minoristas", areadatos = area });
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                // StartsWith("LP") also matches LPB, but the esprebase condition leaves it out,
                // which gives 2.
                Assert.Equal(2, context.listprecio.Count(l => !l.esprebase && l.codigo.StartsWith("LP")));
            }
        }
    }
}
