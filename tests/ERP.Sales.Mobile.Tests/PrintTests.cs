/*
 * Saves a one-line invoice (2 × A1) through the sales screen and prints it once in each printer
 * language. For each language it switches the shared app's printer model and writes the output
 * into memory. Each pass checks the opening text for that language and some of the heading,
 * article and customer text. After the passes it checks the document's print counter. A print of
 * an id with no document must throw ArgumentException.
 */
using ERP.Constants;

namespace ERP.Sales.Mobile.Tests;

/// <summary>A saved invoice printed over a printer connection in each printer language.</summary>
[Collection("sales app")]
public class PrintTests
{
    private readonly SalesAppFixture f;
    public PrintTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task An_invoice_prints_in_each_printer_language_and_a_missing_one_is_refused()
    {
        var messages = new RecordingMessaging();
        var sale = SalesDocumentTests.NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        SalesDocumentTests.Line(sale, "A1", 2, 0, messages);
        await sale.SaveAsync();
        Assert.True(sale.isDocumentSaved, string.Join(" | ", messages.Messages));
        int id = sale.Documento.id;

        // Keyed on model, not on start text, because two models open with the same bytes.
        var starts = new Dictionary<string, string>
        {
            [TipoModeloImpresora.Zebra.Codigo] = "! U1 BEGIN-PAGE",
            [TipoModeloImpresora.Bixolon.Codigo] = "\u001b@",
            [TipoModeloImpresora.ESC.Codigo] = "\u001b@",
        };
        foreach (var (model, start) in starts)
        {
            f.App.Settings.ModeloImpresora = model;
            // A fresh socket for each pass means Text holds only this print, which is what gives
            // StartsWith its meaning.
            var socket = new MemoryPrintSocket();
            var invoice = new PrintSalesInvoice(id, f.App.UOWGenerator.Create(), f.App.CreatePOSPrinter(socket), 1);
            Assert.True(await invoice.ImprimirDocumento());
            Assert.StartsWith(start, socket.Text);
            Assert.Contains("FACTURA DE VENTA No. ", socket.Text);
            Assert.Contains("Galleta", socket.Text);
            Assert.Contains("Tienda La Esquina", socket.Text);
        }
        // Three successful prints of the same document leave its counter at 3, read back through a
        // new unit of work.
        Assert.Equal(3, (await f.App.UOWGenerator.Create().documentoRep.GetByIdAsync(id)).numimpre);

        var missing = new PrintSalesInvoice(-1, f.App.UOWGenerator.Create(), f.App.CreatePOSPrinter(new MemoryPrintSocket()), 1);
        await Assert.ThrowsAsync<ArgumentException>(() => missing.ImprimirDocumento());
    }
}
