/*
 * Writes one account row through a fixture context, then reads it in a second context with
 * CreaConsultaToListAsync, which takes an entity type and a text condition. The test checks that
 * the single result is a cuenta with the stored name.
 */
using ERP.DAL.Core;
using ERP.Entities;

namespace ERP.DAL.Core.Tests
{
    [Collection("PostgreSql")]
    public class DynamicQueryTests
    {
        private readonly PostgreSqlDatabase _db;

        public DynamicQueryTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        [Fact]
        public async Task AsyncQueryOfAnEntityTypeListsItsRows()
        {
            using (var context = _db.CreateContext())
            {
                context.cuenta.Add(new cuenta { codigo = "110510", nombre = "Caja menor", nat = "D" });
                context.SaveChanges();
            }

            using (var context = _db.CreateContext())
            {
                var rows = await context.CreaConsultaToListAsync(typeof(cuenta), "codigo = '110510'");

                var account = Assert.IsType<cuenta>(Assert.Single(rows));
                Assert.Equal("Caja menor", account.nombre);
            }
        }
    }
}
