/*
 * Exercises the lookups a seller uses on the road, against the fixture's server. It covers the
 * route for a date, a visit report from the customer's stop, customer and article searches, the
 * stock balance fetched for an article line, and a document loaded on the supervision screen.
 * Results on the server side are read back through the fixture's Kept. Server data a test changes
 * is put back before the test ends.
 */
using ERP.Sales.Mobile.ViewModels;

namespace ERP.Sales.Mobile.Tests;

/// <summary>The day's route and a visit report, customer search and article search.</summary>
[Collection("sales app")]
public class SearchTests
{
    private readonly SalesAppFixture f;
    public SearchTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task The_days_route_customers_and_articles_are_found_and_a_visit_reaches_the_server()
    {
        var messages = new RecordingMessaging();

        var route = f.App.CreateRouteViewModel();
        route.Messaging = messages;
        // Thirty days ahead there is no scheduled route, and LoadRoutes reports that through a
        // message.
        route.SelectedDate = DateTime.Today.AddDays(30);
        await route.LoadRoutes();
        Assert.Contains(messages.Messages, m => m.StartsWith("No se encontraron rutas programadas"));
        route.SelectedDate = DateTime.Today;
        await route.LoadRoutes();
        Assert.Equal(MasterData.Customer, Assert.Single(route.RoutesDetail).clienteID);

        var visit = f.App.CreateRouteTrackingViewModel(MasterData.Customer);
        visit.Messaging = messages;
        visit.Cargar();
        visit.Observacion = "Tienda cerrada";
        visit.SetGeolocation(4.65, -74.05);
        await visit.Save();
        Assert.True(visit.isStatusSend);
        // The server's seguimientoruta rows are filtered on this observation, so other reports
        // held there do not break Single.
        var kept = Assert.Single(await f.Kept("seguimientoruta"), v => (string)v["observacion"] == "Tienda cerrada");
        Assert.Equal(MasterData.Seller, (string)kept["vendedorID"]);
        Assert.Equal(MasterData.Customer, (string)kept["terceroID"]);

        var customers = f.App.CreateThirdSearcherViewModel();
        customers.Messaging = messages;
        await customers.Search("Esquina");
        Assert.Equal(MasterData.Customer, Assert.Single(customers.Results).id);

        var articles = f.App.GetArticleSearcherViewModel();
        articles.Messaging = messages;
        articles.TextBuscar = "Galle";
        await articles.Buscar();
        // Each found article is read through its Result; only A1 matches "Galle".
        Assert.Equal("A1", Assert.Single(articles.Articulos).Result.codigo);
    }

    [Fact]
    public async Task An_article_line_takes_its_stock_from_the_server_into_the_main_warehouse_balance()
    {
        var messages = new RecordingMessaging();
        var sale = SalesDocumentTests.NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        var line = sale.CrearNuevoItemVM("A1");
        line.Messaging = messages;
        // The server's A1 balance in the main warehouse is set to 42 before the line asks for it,
        // keyed on article and warehouse together.
        await f.PutKeyed("saldosart", "articuloID,bodegaID", new ERP.Entities.Mobile.saldosart { action = "U", articuloID = "A1", bodegaID = MasterData.Warehouse, cantidad = 42 });

        await line.GetProductBalance();

        var local = f.App.UOWGenerator.Create().saldosartRep.GetTableQuery().Where(s => s.bodegaID == MasterData.Warehouse).ToList();
        // A1 takes the server's 42, while A2 keeps its local 30.
        Assert.Equal(42m, local.Single(s => s.articuloID == "A1").cantidad);
        Assert.Equal(30m, local.Single(s => s.articuloID == "A2").cantidad);
        // Puts the server's A1 balance back to 50 so later tests start from it.
        await f.PutKeyed("saldosart", "articuloID,bodegaID", new ERP.Entities.Mobile.saldosart { action = "U", articuloID = "A1", bodegaID = MasterData.Warehouse, cantidad = 50 });
        f.App.LimpiarDocumento();
    }

    [Fact]
    public async Task A_supervised_routes_document_is_loaded_from_the_server()
    {
        // A freshly sent 4 × A2 invoice gives a document the server holds, with the server's id
        // for it.
        var (doc, serverID) = await SendDocumentTests.SentInvoice(f);
        var supervision = f.App.CreateSuperviseRoutesViewModel();
        var loaded = new TaskCompletionSource();
        // CargarDocumento is not awaited, so the end of the load is caught when IsLoading turns
        // false; the handler is attached first so that change cannot be missed, and TrySetResult
        // tolerates a repeated signal.
        supervision.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(supervision.IsLoading) && !supervision.IsLoading) loaded.TrySetResult(); };

        supervision.CargarDocumento(serverID);
        // WaitAsync throws TimeoutException after ten seconds if the load never ends.
        await loaded.Task.WaitAsync(TimeSpan.FromSeconds(10));

        Assert.Null(supervision.Err);
        Assert.Equal($"{doc.tipo} {doc.numero}", supervision.SelectedDocument.TipoNumero);
        Assert.Equal("Tienda La Esquina", supervision.SelectedDocument.NomCliente);
        Assert.StartsWith("Gaseosa", Assert.Single(supervision.SelectedDocument.ArticleLinesViewModel).NomArticulo);
    }
}
