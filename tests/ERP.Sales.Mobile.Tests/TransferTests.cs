/*
 * Builds warehouse transfers through the transfer view model on the shared fixture. NewTransfer
 * opens a transfer as the main menu does. The tests add article lines with load and unload
 * amounts, change the origin warehouse, save or save temporarily, and read the saved lines back.
 * They cover a transfer refused for using the same warehouse, a load and unload of one article
 * stored as two lines, and which document a new transfer opens after one is sent or left
 * temporary.
 */
using ERP.Constants;
using ERP.Entities.Mobile;
using ERP.Sales.Mobile.ViewModels;

namespace ERP.Sales.Mobile.Tests;

/// <summary>A warehouse transfer loading the device's truck from the main warehouse.</summary>
[Collection("sales app")]
public class TransferTests
{
    private readonly SalesAppFixture f;
    public TransferTests(SalesAppFixture fixture) => f = fixture;

    /// <summary>Opens a transfer as the main menu does: its type set, no document chosen.</summary>
    private TransferViewModel NewTransfer(RecordingMessaging messages)
    {
        // The document and edit id are cleared and the transfer type set before
        // GetTransferViewModel opens the transfer.
        f.App.LimpiarDocumento();
        f.App.DocumentIDEdit = null;
        f.App.TipodocIDEdit = MasterData.Transfer;
        var transfer = f.App.GetTransferViewModel();
        transfer.Messaging = messages;
        transfer.Navigation = new RecordingNavigation();
        return transfer;
    }

    [Fact]
    public async Task A_transfer_loads_the_truck_and_one_between_the_same_warehouse_is_refused()
    {
        var messages = new RecordingMessaging();
        var transfer = NewTransfer(messages);
        // A new transfer starts out from the main warehouse to the other one.
        Assert.Equal(MasterData.Warehouse, transfer.Documento.bodegaID);
        Assert.Equal(MasterData.OtherWarehouse, transfer.Documento.bodega2ID);

        var line = transfer.AdicionarItemTraslado("A1");
        line.VrCargue = 5;

        // An origin equal to the destination makes the save refuse, and the refusal arrives as the
        // last message.
        transfer.TransferDocBuilder.SetBodegaOrigen(MasterData.OtherWarehouse);
        await transfer.SaveAsync();
        Assert.Equal("El almacen origen y almacén destino no pueden ser los mismos", messages.Messages.Last());
        Assert.False(transfer.isDocumentSaved);

        transfer.TransferDocBuilder.SetBodegaOrigen(MasterData.Warehouse);
        await transfer.SaveAsync();
        Assert.True(transfer.isDocumentSaved, string.Join(" | ", messages.Messages));

        var saved = await f.App.UOWGenerator.Create().documentoRep.GetWithDetailsAsync(transfer.Documento.id, includeItarts: true);
        Assert.Equal(MasterData.Warehouse, saved.bodegaID);
        var moved = Assert.Single(saved.itarts);
        Assert.Equal("A1", moved.articuloID);
        Assert.Equal(5m, moved.cantidad);
        // The line is recorded in the destination warehouse.
        Assert.Equal(MasterData.OtherWarehouse, moved.bodegaID);
    }

    [Fact]
    public async Task A_transfer_saves_a_load_and_an_unload_of_the_same_article()
    {
        var messages = new RecordingMessaging();
        var transfer = NewTransfer(messages);
        // The second argument, 30, is the balance the line starts from.
        var line = transfer.AdicionarItemTraslado("A2", 30);
        line.VrCargue = 10;
        line.VrDescargue = 2;
        // 30 + 10 loaded − 2 unloaded = 38.
        Assert.Equal(38m, line.NuevoSaldo);

        await transfer.SaveAsync();
        Assert.True(transfer.isDocumentSaved, string.Join(" | ", messages.Messages));
        var saved = await f.App.UOWGenerator.Create().documentoRep.GetWithDetailsAsync(transfer.Documento.id, includeItarts: true);
        // Load and unload are saved as separate lines, the unload negative; sorting makes the
        // check independent of line order.
        Assert.Equal(new[] { -2m, 10m }, saved.itarts.Where(i => i.articuloID == "A2").Select(i => i.cantidad).OrderBy(c => c));
    }

    [Fact]
    public async Task A_new_transfer_after_one_is_sent_is_a_new_document_and_a_temporary_one_is_reopened()
    {
        var messages = new RecordingMessaging();
        var first = NewTransfer(messages);
        first.AdicionarItemTraslado("A1").VrCargue = 1;
        await first.SaveAsync();
        var sent = await new DocInfo(f.App.UOWGenerator.Create(), f.App.CreateSalesModel()).EnviarDocumento(first.Documento.id);
        Assert.Equal(EstadosDocLocales.Enviado.Codigo, sent[0]);

        var second = NewTransfer(messages);
        // IsNewDocument shows the sent transfer was not reopened.
        Assert.True(second.TransferDocBuilder.IsNewDocument);
        await second.SaveTemporarily();

        // The temporary one is what a new transfer opens, until it is saved.
        var reopened = NewTransfer(messages);
        // The reopened transfer carries the temporary one's id.
        Assert.Equal(second.Documento.id, reopened.Documento.id);
        reopened.AdicionarItemTraslado("A1").VrCargue = 1;
        // Saving ends its temporary state, so later transfer tests open new documents.
        await reopened.SaveAsync();
        Assert.True(reopened.isDocumentSaved, string.Join(" | ", messages.Messages));
    }
}
