/*
 * Covers a saved invoice after it leaves the device. It is sent from the document explorer and
 * kept by the server, refused when its number is sent again, approved for goods separation, and
 * copied back from the server into a new local document. EnviarDocumento returns a string array:
 * the local state code first, the server's message second and the server's id third. SentInvoice
 * saves and sends a 4 × A2 invoice, so tests here and in SearchTests start from a document the
 * server holds.
 */
using ERP.Constants;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.DTO;

namespace ERP.Sales.Mobile.Tests;

/// <summary>Documents sent to the server from the document explorer.</summary>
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
        // The pending entry is taken before sending; its StatusMessage is what EnviarDocumentos
        // updates.
        var pending = explorer.ListPendingDocumentsExplorerInfodocVM.Single(d => d.DocumentoID == saved.id);
        await explorer.EnviarDocumentos();
        Assert.Equal("enviado :)", pending.StatusMessage);

        var kept = (await f.Kept("documento")).Single(d => (string)d["tipo"] == saved.tipo && (string)d["numero"] == saved.numero);
        // 4 × 2500 = 10000, plus 19% VAT of 1900, gives 11900.
        Assert.Equal(11900m, (decimal)kept["vrtotal"]);
        Assert.Equal("A2", (string)kept["itarts"][0]["articuloID"]);

        // Sent again, the server refuses the number it already holds; the device marks it.
        var again = await new DocInfo(f.App.UOWGenerator.Create(), f.App.CreateSalesModel()).EnviarDocumento(saved.id);
        Assert.Equal(EstadosDocLocales.ProblemasNumeracion.Codigo, again[0]);
        Assert.Contains("ya existe", again[1]);
    }

    /// <summary>An invoice of 4 × A2 saved and sent: the local document and the id the server gave it.</summary>
    public static async Task<(documento Doc, int ServerID)> SentInvoice(SalesAppFixture f)
    {
        var messages = new RecordingMessaging();
        var sale = SalesDocumentTests.NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        SalesDocumentTests.Line(sale, "A2", 4, 0, messages);
        await sale.SaveAsync();
        Assert.True(sale.isDocumentSaved, string.Join(" | ", messages.Messages));
        var sent = await new DocInfo(f.App.UOWGenerator.Create(), f.App.CreateSalesModel()).EnviarDocumento(sale.Documento.id);
        Assert.Equal(EstadosDocLocales.Enviado.Codigo, sent[0]);
        // int.Parse throws if the server's id is not a number, which fails the calling test.
        return (sale.Documento, int.Parse(sent[2]));
    }

    [Fact]
    public async Task Goods_separation_of_a_sent_document_is_approved_by_the_server_and_an_unknown_one_refused()
    {
        var (doc, serverID) = await SentInvoice(f);
        var docInfo = new DocInfo(f.App.UOWGenerator.Create(), f.App.CreateSalesModel());

        // An id 1000 past the real one matches no document on the server; Item1 true marks the
        // refusal.
        var refused = await docInfo.SepararMercancia(serverID + 1000, doc.id);
        Assert.True(refused.Item1);

        var approved = await docInfo.SepararMercancia(serverID, doc.id);
        // Item3 holds the message, shown if the approval fails.
        Assert.False(approved.Item1, approved.Item3);
        Assert.Contains(await f.Kept("aprobacion"), a => (string)a["id"] == serverID.ToString());
        Assert.Equal(EstadosDocLocales.AprobacionCompletada.Codigo, (await f.App.UOWGenerator.Create().documentoRep.GetByIdAsync(doc.id)).estadolocal);
    }

    [Fact]
    public async Task A_sent_document_is_copied_into_a_new_one_from_the_server()
    {
        var (doc, serverID) = await SentInvoice(f);
        var messages = new RecordingMessaging();
        var explorer = f.App.GetDocumentExplorerVM();
        explorer.Messaging = messages;
        explorer.Navigation = new RecordingNavigation();

        // The DTO needs only the server id; the copy runs unawaited and reports through a message.
        explorer.CopyDocument(new documentoDTO { id = serverID });
        // Waiting for "Problema" too ends the wait at once on failure, and StartsWith then shows
        // that message.
        Assert.StartsWith("Se creó un nuevo documento", await messages.WaitFor("Se creó", "Problema"));

        // The copy is found by its observation naming the source's type and number, then reloaded
        // with its lines.
        var copy = f.App.UOWGenerator.Create().documentoRep.GetTableQuery().ToList().Single(d => d.observac == $"documento copiado de ({doc.tipo}-{doc.numero})");
        copy = await f.App.UOWGenerator.Create().documentoRep.GetWithDetailsAsync(copy.id, includeItarts: true);
        Assert.Equal(MasterData.Customer, copy.terceroID1);
        Assert.Equal(4m, Assert.Single(copy.itarts).cantidadpres);
    }
}
