using ERP.Constants;

namespace ERP.Sales.Mobile.Tests;

/// <summary>C6: documents sent to the server from the document explorer.</summary>
[Collection("sales app")]
public class SendDocumentTests
{
    private readonly SalesAppFixture f;
    public SendDocumentTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task A_saved_invoice_is_sent_and_kept_by_the_server_and_a_repeated_number_is_refused()
    {
        var messages = new RecordingMessaging();
        var sale = SalesDocumentTests.NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        SalesDocumentTests.Line(sale, "A2", 4, 0, messages);
        await sale.SaveAsync();
        Assert.True(sale.isDocumentSaved, string.Join(" | ", messages.Messages));
        var saved = sale.Documento;

        var explorer = f.App.GetDocumentExplorerVM();
        explorer.Messaging = messages;
        explorer.Navigation = new RecordingNavigation();
        var pending = explorer.ListPendingDocumentsExplorerInfodocVM.Single(d => d.DocumentoID == saved.id);
        await explorer.EnviarDocumentos();
        Assert.Equal("enviado :)", pending.StatusMessage);

        var kept = (await f.Kept("documento")).Single(d => (string)d["tipo"] == saved.tipo && (string)d["numero"] == saved.numero);
        Assert.Equal(11900m, (decimal)kept["vrtotal"]);
        Assert.Equal("A2", (string)kept["itarts"][0]["articuloID"]);

        // Sent again, the server refuses the number it already holds; the device marks it.
        var again = await new DocInfo(f.App.UOWGenerator.Create(), f.App.CreateSalesModel()).EnviarDocumento(saved.id);
        Assert.Equal(EstadosDocLocales.ProblemasNumeracion.Codigo, again[0]);
        Assert.Contains("ya existe", again[1]);
    }
}
