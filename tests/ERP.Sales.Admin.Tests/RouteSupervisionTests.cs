/*
 * Puts two sellers and one day's executed route into the fixture's management API, then drives the
 * supervision view model. LoadVendors fills Vendedores. LoadExecutedRoute fills RutavenEjecutada,
 * links the route to the seller and raises RutaCargada. Both loads end asynchronously, so the test
 * awaits messages.LoadEnded() after each one before asserting.
 */
using ERP.Sales.Mobile.ViewModels;

namespace ERP.Sales.Admin.Tests;

/// <summary>Route supervision, sellers and a seller's executed route from the management web API.</summary>
[Collection("sales admin")]
public class RouteSupervisionTests
{
    private readonly SalesAdminFixture f;
    public RouteSupervisionTests(SalesAdminFixture fixture) => f = fixture;

    [Fact]
    public async Task Route_supervision_loads_the_sellers_and_a_sellers_executed_route_visits_first()
    {
        var day = new DateTime(2026, 5, 4);
        await f.Put("vendedores",
            new { id = "V1", nombrecompleto = "Ana Pérez", nomrepvend = "AP" },
            new { id = "V2", nombrecompleto = "Luis Gómez", nomrepvend = "LG" });
        // V1 has three entries: a planned visit with no document, an invoice visit and a visit
        // marked Cerrado. The V2 entry must not appear in V1's route.
        await f.Put("rutaejecutada",
            new { vendedorID = "V1", fecha = day, clienteID = "C3", nomcliente = "Tienda Sur", observacionseg = "planeada" },
            new { vendedorID = "V1", fecha = day, documentoID = 10, tipo = "FV", numero = "100", clienteID = "C1", nomcliente = "Tienda Norte", geocoordenadas = "4.65;-74.05", observacionseg = "visitada" },
            new { vendedorID = "V1", fecha = day, clienteID = "C2", nomcliente = "Tienda Centro", geocoordenadas = "4.60;-74.08", observacionseg = "Cerrado" },
            new { vendedorID = "V2", fecha = day, clienteID = "C9", nomcliente = "Otra", observacionseg = "visitada" });
        f.Login(77);

        var vm = f.App.CreateSuperviseRoutesViewModel();
        var messages = new RecordingMessaging();
        vm.Messaging = messages;
        vm.LoadVendors();
        await messages.LoadEnded();
        Assert.Equal(new[] { "Ana Pérez", "Luis Gómez" }, vm.Vendedores.Select(v => v.nombrecompleto));

        // Captured from the RutaCargada event, to check that the event carries the seller that was
        // asked for.
        VendedorDTOViewModel loaded = null;
        vm.RutaCargada += (s, v) => loaded = v;
        var seller = vm.Vendedores[0];
        vm.LoadExecutedRoute(seller, day);
        await messages.LoadEnded();

        Assert.Same(seller, loaded);
        // The invoice visit with a document comes first, the closed visit second and the pending
        // one last, whatever order they were put in. Orden numbers them 1 to 3.
        Assert.Equal(new[] { "Tienda Norte", "Tienda Centro", "Tienda Sur" }, vm.RutavenEjecutada.Select(r => r.nomcliente));
        Assert.Equal(new[] { 1, 2, 3 }, vm.RutavenEjecutada.Select(r => r.Orden));
        Assert.Equal("FV", vm.RutavenEjecutada[0].tipo);
        // A visit without a document shows "[visita]: " followed by its observation. A pending
        // visit has an empty observation after its label and is dimmed to opacity 0.4.
        Assert.StartsWith("[visita]: Cerrado", vm.RutavenEjecutada[1].tipo);
        Assert.Equal("[visita pendiente]: ", vm.RutavenEjecutada[2].tipo);
        Assert.Equal(0.4, vm.RutavenEjecutada[2].opacidaditem);
        // The seller also gets a colour, and its RutavenEj holds the same items as the view model.
        Assert.NotNull(seller.ColorVend);
        Assert.Equal(vm.RutavenEjecutada, seller.RutavenEj);
    }
}
