/*
 * Saves one invoice through the shared sales app, then exports the database from the diagnostics
 * menu and the day's document log, and reads both exports back. One RecordingMessaging collects
 * every message, so each step checks the newest one with Last().
 */
using ERP.Sales.Mobile.ViewModels;
using Newtonsoft.Json;
using SQLite;

namespace ERP.Sales.Mobile.Tests;

/// <summary>The database exported from the diagnostics screen, and the document log.</summary>
[Collection("sales app")]
public class DiagnosticsTests
{
    private readonly SalesAppFixture f;
    public DiagnosticsTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task The_database_and_the_document_log_are_exported()
    {
        var messages = new RecordingMessaging();
        var sale = SalesDocumentTests.NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        SalesDocumentTests.Line(sale, "A1", 1, 0, messages);
        await sale.SaveAsync();
        // The collected messages become the failure text if the save did not go through.
        Assert.True(sale.isDocumentSaved, string.Join(" | ", messages.Messages));

        string target = Path.Combine(f.Folder, "export");
        Directory.CreateDirectory(target);
        var diagnostics = f.App.GetDiagnosticsViewModel();
        diagnostics.Messaging = messages;
        var export = diagnostics.MenuItems.Single(m => m.Id == DiagnosticsMenuOptions.DatabaseManagement);

        // Without storage permission nothing is copied.
        diagnostics.SelectMenuItem(export, target, permission: false);
        Assert.StartsWith("No se pudo exportar la base de datos", messages.Messages.Last());
        Assert.False(File.Exists(Path.Combine(target, "sales_copy.db")));

        diagnostics.SelectMenuItem(export, target, permission: true);
        Assert.StartsWith("Se exportó la BD correctamente", messages.Messages.Last());
        // The copy must hold at least the two downloaded articles and the invoice just saved.
        using (var copy = new SQLiteConnection(Path.Combine(target, "sales_copy.db")))
        {
            Assert.True(copy.ExecuteScalar<int>("SELECT COUNT(*) FROM articulo") >= 2);
            Assert.Equal(1, copy.ExecuteScalar<int>("SELECT COUNT(*) FROM documento WHERE id = ?", sale.Documento.id));
        }

        var log = f.App.GetDocumentsLogViewModel();
        log.Messaging = messages;
        log.SelectedInitialDate = DateTime.Today;
        log.SelectedEndDate = DateTime.Today;
        await log.ExportDocumentLog(target);
        // The log file is a JSON array of strings, each holding one serialized document; the saved
        // invoice is found by its numero field.
        var logged = JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(Path.Combine(target, "DOCUMENTSLOGVENTAPP.txt")));
        Assert.Contains(logged, d => d.Contains("\"numero\":\"" + sale.Documento.numero + "\""));
    }
}
