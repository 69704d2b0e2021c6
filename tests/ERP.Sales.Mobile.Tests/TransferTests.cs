using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>C5: a warehouse transfer loading the device's truck from the main warehouse.</summary>
[Collection("sales app")]
public class TransferTests
{
    private readonly SalesAppFixture f;
    public TransferTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task A_transfer_loads_the_truck_and_one_between_the_same_warehouse_is_refused()
    {
        var messages = new RecordingMessaging();
        f.App.LimpiarDocumento();
        f.App.DocumentIDEdit = null;
        f.App.TipodocIDEdit = MasterData.Transfer;
        var transfer = f.App.GetTransferViewModel();
        transfer.Messaging = messages;
        transfer.Navigation = new RecordingNavigation();
        Assert.Equal(MasterData.Warehouse, transfer.Documento.bodegaID);
        Assert.Equal(MasterData.OtherWarehouse, transfer.Documento.bodega2ID);

        var line = transfer.AdicionarItemTraslado("A1");
        line.VrCargue = 5;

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
        Assert.Equal(MasterData.OtherWarehouse, moved.bodegaID);
    }
}
