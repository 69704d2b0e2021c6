/*
 * Gives each test instance its own SQLite file through UnitOfWorkSL. The file is seeded with an
 * invoice type, a base list L1, a second list L2, a master article M1 with a variant M1-R, and 50
 * units of M1 in B1. The tests check the article repository's local balance and price lookups.
 * xUnit makes a new instance per test, so every test starts from this seed, and Dispose deletes
 * the file.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>Stock balances and sales prices read by the article repository from the device's own database.</summary>
public sealed class ArticleStockAndPriceTests : IDisposable
{
    /// <summary>
    /// The GUID keeps files of parallel tests apart.
    /// </summary>
    private readonly string path = Path.Combine(Path.GetTempPath(), "articles-" + Guid.NewGuid().ToString("N") + ".db");
    private readonly UnitOfWorkSL uow;

    public ArticleStockAndPriceTests()
    {
        uow = new UnitOfWorkSL(path, false, true);
        var db = uow.DB.Connection;
        db.Insert(new tipodoc { codigo = "FV1", nombre = "Factura", clasedoc = "FV" });
        db.Insert(new listprecio { codigo = "L1", nombre = "Base", esprebase = true });
        db.Insert(new listprecio { codigo = "L2", nombre = "Mayorista" });
        db.Insert(new articulo { codigo = "M1", tipo = "A", detalle = "Camisa" });
        db.Insert(new articulo { codigo = "M1-R", tipo = "A", detalle = "Camisa roja" });
        db.Insert(new saldosart { action = "I", articuloID = "M1", bodegaID = "B1", cantidad = 50 });
    }

    /// <summary>
    /// The document is inserted first so that its generated id can be set on the line. Every line
    /// takes M1 out of B1 in presentation units with the given factor.
    /// </summary>
    private void Invoice(string numero, bool voided, decimal cantidadpres, int factorpres)
    {
        var doc = new documento { tipo = "FV1", numero = numero, fecha = DateTime.Today, anulado = voided, estadolocal = "N" };
        uow.DB.Connection.Insert(doc);
        uow.DB.Connection.Insert(new itart { documentID = doc.id, orden = 1, articuloID = "M1", bodegaID = "B1", cantidadpres = cantidadpres, factorpres = factorpres });
    }

    [Fact]
    public void A_voided_invoice_does_not_lower_the_current_balance()
    {
        Invoice("1", voided: false, cantidadpres: 3, factorpres: 1);
        Invoice("2", voided: true, cantidadpres: 5, factorpres: 1);

        // 50 minus 3 × 1 from the valid invoice gives 47; the 5 on the voided invoice are ignored.
        Assert.Equal(47m, uow.articuloRep.GetSaldoLocal("M1", "B1"));
    }

    [Fact]
    public void A_variant_without_prices_takes_the_base_list_price_of_its_master()
    {
        uow.DB.Connection.Insert(new precio { id = 1, articuloid = "M1", listprecioID = "L1", cantidad = 1, valor = 1000, valormiva = 1190 });
        uow.DB.Connection.Insert(new precio { id = 2, articuloid = "M1", listprecioID = "L2", cantidad = 1, valor = 900, valormiva = 1071 });

        // The variant has no price rows of its own. Asked for list L2 with master M1, it must
        // return the master's base-list value 1000, not the master's L2 price of 900.
        Assert.Equal(1000m, uow.articuloRep.GetSalesPrice("M1-R", false, "L2", (int?)null, null, 0, "M1"));
    }

    public void Dispose()
    {
        // Both connections are closed before the file is deleted, and an IOException on delete is
        // ignored.
        uow.DB.Connection.Close();
        uow.DB.AsyncConnection.CloseAsync().Wait();
        try { File.Delete(path); } catch (IOException) { }
    }
}
