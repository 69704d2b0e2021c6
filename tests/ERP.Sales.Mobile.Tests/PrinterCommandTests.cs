/*
 * Builds printers straight over an in-memory socket and checks the raw commands they write. A
 * large font setting must keep both size flags when a medium font is asked for. The Zebra barcode
 * label must put each command on its own CRLF-ended line.
 */
using ERP.Constants;

namespace ERP.Sales.Mobile.Tests;

/// <summary>Commands sent to the printer for fonts and labels.</summary>
public class PrinterCommandTests
{
    /// <summary>
    /// Only the model and the font size vary; every other setting stays fixed, so the output
    /// depends on those two.
    /// </summary>
    private static POSPrinter Printer(MemoryPrintSocket socket, string model, string size) =>
        new POSPrinter(socket, model, size, TiposFuenteImpresion.TipoA.Codigo, 48, false, false, false, false);

    [Fact]
    public void A_large_esc_font_keeps_double_height_and_double_width()
    {
        var socket = new MemoryPrintSocket();
        Printer(socket, TipoModeloImpresora.ESC.Codigo, TamanosFuenteImpresion.Grande.Codigo).SetFontPrintX(GenericFontSize.Font_Medium);
        // The last ESC ! in force carries both flags: 0x10 | 0x20.
        Assert.EndsWith("\u001b!\u0030", socket.Text);
    }

    [Fact]
    public void The_barcode_label_sends_each_command_on_its_own_line()
    {
        var socket = new MemoryPrintSocket();
        Printer(socket, TipoModeloImpresora.Zebra.Codigo, TamanosFuenteImpresion.Normal.Codigo).ImprimirCodigoBarras();
        var lines = socket.Text.Split("\r\n");
        // Splitting on "\r\n" checks the line ends too: a bare "\n" would merge two commands and
        // move PRINT off index 5.
        Assert.Equal("! 0 200 200 102 1", lines[0]);
        Assert.Equal("PRINT", lines[5]);
    }
}
