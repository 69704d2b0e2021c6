/*
 * Runs the synchronisation through the fixture against the sales API. The first test resets the
 * local database and does a full run that fills articles, prices, the customer and the device's
 * seller. It then changes one article and adds another on the server, and checks that a
 * changes-only run downloads only the article table. The second test shows a full run refused
 * while an unsent document is in the database. It removes that document in finally so later tests
 * can synchronise.
 */
using ERP.Constants;
using ERP.Entities.Mobile;
using Fennetix.Common.Synchronization;

namespace ERP.Sales.Mobile.Tests;

/// <summary>Masters and catalogue synchronised from the sales API; the local database reset.</summary>
[Collection("sales app")]
public class SynchronizationTests
{
    private readonly SalesAppFixture f;
    public SynchronizationTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task A_full_run_fills_the_reset_database_and_a_second_run_takes_only_what_changed()
    {
        var reset = f.App.GetSyncronizationViewModel();
        reset.Messaging = new RecordingMessaging();
        // DropAndCreateDatabase returns true on success; the empty article table shows the reset
        // took place.
        Assert.True(reset.DropAndCreateDatabase());
        var uow = f.App.UOWGenerator.Create();
        Assert.Equal(0, uow.articuloRep.Count());

        var full = await f.Synchronize(onlyChanges: false);
        Assert.Equal("Completado", full.SyncRecordCompletedMessage);
        Assert.Equal(2, uow.articuloRep.Count());
        Assert.Equal(2, uow.precioRep.Count());
        Assert.Equal("Tienda La Esquina", uow.terceroRep.GetById(MasterData.Customer).nombrecompleto);
        Assert.Equal(MasterData.Seller, uow.pdaRep.GetQuery().Single().vendedorID);

        // A2's description changes and A3 is added, so the server now holds three articles.
        await f.Put("articulo",
            new articulo { codigo = "A2", tipo = "A", detalle = "Gaseosa 1.5 L", tarivaID = "19", articulobaseID = 2 },
            new articulo { codigo = "A3", tipo = "A", detalle = "Jugo", tarivaID = "19", articulobaseID = 0 });

        var changes = await f.Synchronize(onlyChanges: true);
        Assert.Equal("Completado", changes.SyncRecordCompletedMessage);
        // A new unit of work reads what the second run wrote.
        uow = f.App.UOWGenerator.Create();
        Assert.Equal(3, uow.articuloRep.Count());
        Assert.Equal("Gaseosa 1.5 L", uow.articuloRep.GetById("A2").detalle);
        Assert.Equal(SyncState.SyncCompleted, changes.Synchros.Single(s => s.EntityName == nameof(articulo)).State);
        // Tables unchanged on the server are not downloaded again.
        Assert.Equal(default, changes.Synchros.Single(s => s.EntityName == nameof(tercero)).State);
    }

    [Fact]
    public async Task A_full_run_is_refused_while_a_document_has_not_been_sent()
    {
        var uow = f.App.UOWGenerator.Create();
        // The NoEnviado state is what makes this document count as not sent.
        var pending = new documento { tipo = MasterData.Invoice, numero = "999", fecha = DateTime.Today, terceroID1 = MasterData.Customer, vendedorID = MasterData.Seller, estadolocal = EstadosDocLocales.NoEnviado.Codigo };
        uow.documentoRep.Add(pending);
        await uow.SaveAsync();
        try
        {
            var run = await f.Synchronize(onlyChanges: false);
            Assert.StartsWith("Fallidos", run.SyncRecordCompletedMessage);
            Assert.Contains("Hay documentos NO enviados", run.SyncRecordFullMessage);
        }
        finally
        {
            // Removed even when an assertion fails, since every later full run would otherwise be
            // refused.
            uow.documentoRep.Remove(pending);
            await uow.SaveAsync();
        }
    }
}
