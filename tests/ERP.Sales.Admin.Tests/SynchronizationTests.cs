/*
 * Puts a device, a company and an article into the fixture's sales service. It then points the
 * local database at a file in the fixture folder, runs a full sequential synchronisation and reads
 * the article back locally. The view model is built by hand from the same objects the screen uses.
 */
using ERP.Sales.Mobile;
using ERP.Sales.Mobile.ViewModels;

namespace ERP.Sales.Admin.Tests;

/// <summary>The mobile sales synchronisation screen, over the sales admin's local database and sales service.</summary>
[Collection("sales admin")]
public class SynchronizationTests
{
    private readonly SalesAdminFixture f;
    public SynchronizationTests(SalesAdminFixture fixture) => f = fixture;

    [Fact]
    public async Task The_synchronisation_screen_downloads_the_sales_service_into_the_local_database()
    {
        await f.Put("pda", new { codigo = "PDA1", nombre = "Dispositivo 1", vendedorID = "V1", empresaID = 1 });
        await f.Put("empresa", new { id = 1, nombre = "Empresa", nombrec = "Empresa", nit = "900", regimen = "C" });
        await f.Put("articulo", new { codigo = "A1", tipo = "A", detalle = "Galleta", tarivaID = "19" });
        f.Login(77);
        var app = f.App;
        // Keeps the downloaded data in a file inside the fixture folder.
        app.UOWGenerator.DefaultDBName = Path.Combine(f.Folder, "sales.db");
        // Must match the codigo of the pda row put above.
        app.Settings.CodDispositivo = "PDA1";

        // The screen's objects, as its Loaded handler builds them.
        var uow = app.UOWGenerator.Create();
        var vm = new SynchronizationViewModel(uow, app.CreateSalesModel(), new SalesSettings(app.AppSettingsService), app.Settings.CodDispositivo, SynchronizationContext.Current);
        vm.Messaging = new RecordingMessaging();
        await vm.SyncSequential();

        // The full sync message is the failure text, so a failed sync shows its cause.
        Assert.True(vm.SyncRecordCompletedMessage == "Completado", vm.SyncRecordFullMessage);
        Assert.Equal("Galleta", uow.articuloRep.GetById("A1").detalle);
    }
}
