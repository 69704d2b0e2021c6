/*
 * Drives sales documents through the sales screen's view models against the shared application of
 * the "sales app" collection, checking line prices, discounts, VAT, totals, the payment line,
 * saving and deleting drafts. NewSale and Line repeat the steps the menu and the line screen take,
 * and each test that opens a document clears it again so the shared application holds no open
 * sale. Two tests skip the application and check that foreign currency fields left unset read back
 * as null from SQLite tables built from the entity classes.
 */
using System.Collections.Specialized;
using ERP.Entities.Mobile;
using ERP.Sales.Mobile.ViewModels;
using SQLite;

namespace ERP.Sales.Mobile.Tests;

/// <summary>A sales invoice made and saved through the sales screen's view models.</summary>
[Collection("sales app")]
public class SalesDocumentTests
{
    /// <summary>
    /// One fixture instance serves every class in the collection, so the current document and
    /// settings carry over from test to test.
    /// </summary>
    private readonly SalesAppFixture f;
    public SalesDocumentTests(SalesAppFixture fixture) => f = fixture;

    /// <summary>Opens a new sales document of the given type as the main menu does.</summary>
    public static SalesViewModel NewSale(SalesAppFixture f, string tipodoc, RecordingMessaging messages, RecordingNavigation navigation)
    {
        // Clearing the last document and the edit id makes GetSalesViewModel start a new document
        // instead of reopening one left by an earlier test.
        f.App.LimpiarDocumento();
        f.App.DocumentIDEdit = null;
        var sale = f.App.GetSalesViewModel(tipodoc);
        sale.Messaging = messages;
        sale.Navigation = navigation;
        // The customer is read through the sale's own unit of work, so it belongs to the same
        // session as the document.
        sale.Cliente = sale.UOW.GetRepository<tercero>().GetById(MasterData.Customer);
        return sale;
    }

    /// <summary>
    /// Returns the line view model even when Confirm refuses it, so callers check the messages or
    /// the sale's lines.
    /// </summary>
    public static SalesItartViewModel Line(SalesViewModel sale, string articulo, decimal cantidad, decimal pdto, RecordingMessaging messages)
    {
        var line = sale.CrearNuevoItemVM(articulo);
        line.Messaging = messages;
        line.Navigation = new RecordingNavigation();
        line.cantidadpres = cantidad;
        line.pdto = pdto;
        line.Confirm();
        return line;
    }

    [Fact]
    public async Task An_invoice_with_two_lines_gets_its_price_discount_vat_and_totals()
    {
        var messages = new RecordingMessaging();
        var sale = NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());

        // A line without quantity is refused and not added.
        Line(sale, "A2", 0, 0, messages);
        // The text must match the view model's message exactly.
        Assert.Contains("La cantidad no puede ser cero", messages.Messages);
        Assert.Empty(sale.ItartsViewModel);

        // 3 × 1000 less 10% = 2700, VAT 19% = 513; 2 × 2500 = 5000, VAT 950.
        var a1 = Line(sale, "A1", 3, 10, messages);
        var a2 = Line(sale, "A2", 2, 0, messages);
        // 1000 less 10% gives 900 a unit; the discount is 3 × 100 = 300.
        Assert.Equal(900m, a1.item.vrunit);
        Assert.Equal(300m, a1.item.vrdto);
        Assert.Equal(2700m, a1.item.vrtotal);
        Assert.Equal(513m, a1.item.vriva);
        Assert.Equal(5000m, a2.item.vrtotal);
        Assert.Equal(950m, a2.item.vriva);

        // The document type's payment method starts as the one payment line and follows the total.
        Assert.Equal(MasterData.Cash, Assert.Single(sale.Documento.itfpagos).fpagoID);
        // 2700 + 5000 = 7700; 513 + 950 = 1463; 7700 + 1463 = 9163.
        Assert.Equal(7700m, sale.Vrsubtotal);
        Assert.Equal(1463m, sale.Vriva);
        Assert.Equal(9163m, sale.Vrtotal);

        await sale.SaveAsync();
        // The recorded messages become the failure text and explain a refused save.
        Assert.True(sale.isDocumentSaved, string.Join(" | ", messages.Messages));
        int id = sale.Documento.id;

        // A fresh unit of work reads from the database, not from the view model's memory.
        var saved = await f.App.UOWGenerator.Create().documentoRep.GetWithDetailsAsync(id, includeItarts: true, includeItfpago: true);
        Assert.Equal(9163m, saved.vrtotal);
        Assert.Equal(1463m, saved.vriva);
        Assert.Equal(2, saved.itarts.Count);
        // The one payment line was raised to the full total when the lines were added.
        Assert.Equal(9163m, saved.itfpagos.Single().vrfpago);
    }

    [Fact]
    public void With_prices_that_include_vat_the_base_is_worked_back_and_an_entered_unit_price_becomes_the_discount()
    {
        var messages = new RecordingMessaging();
        var sale = NewSale(f, MasterData.InvoiceVatIncluded, messages, new RecordingNavigation());

        // The list's price with VAT, 1190: 2 × 1190 = 2380, base 2000, VAT 380.
        var line = Line(sale, "A1", 2, 0, messages);
        // vrprecio keeps the list price with VAT; 2380 / 1.19 = 2000 is the base.
        Assert.Equal(1190m, line.item.vrprecio);
        Assert.Equal(2000m, line.item.vrtotal);
        Assert.Equal(380m, line.item.vriva);

        // 952 entered against 1190 is a 20% discount: 2 × 952 = 1904, base 1600, VAT 304.
        sale.DocBuilderSales.SetVrUnit(952m, line.item);
        // 1 − 952 / 1190 = 0.20; the discount is 2 × (1190 − 952) = 476; 1904 / 1.19 = 1600.
        Assert.Equal(20m, line.item.pdto);
        Assert.Equal(476m, line.item.vrdto);
        Assert.Equal(1600m, line.item.vrtotal);
        Assert.Equal(304m, line.item.vriva);
        Assert.Equal(1904m, sale.Vrtotal);
        f.App.LimpiarDocumento();
    }

    [Fact]
    public void A_line_without_foreign_currency_amounts_is_saved_in_a_table_made_from_its_class()
    {
        // An in-memory database, so nothing touches the fixture's folder.
        using var db = new SQLiteConnection(":memory:");
        db.CreateTable<itart>();

        var line = new itart { documentID = 1, orden = 1, articuloID = "A1" };
        db.Insert(line);

        // The foreign unit price is never set, so it reads back null rather than zero.
        Assert.Null(db.Get<itart>(line.id).vrunitextranjero);
    }

    [Fact]
    public void An_entry_and_a_payment_without_foreign_currency_amounts_are_saved_in_tables_made_from_their_classes()
    {
        using var db = new SQLiteConnection(":memory:");
        db.CreateTable<itcontab>();
        db.CreateTable<itfpago>();

        var entry = new itcontab { documentID = 1, orden = 1, cuentaID = "130505" };
        var payment = new itfpago { documentID = 1, orden = 1, num = "1", fpagoID = "EF", vrfpago = 100 };
        db.Insert(entry);
        db.Insert(payment);

        Assert.Null(db.Get<itcontab>(entry.id).valorex);
        Assert.Null(db.Get<itfpago>(payment.id).vrfpagoex);
    }

    [Fact]
    public void An_updated_accounting_entry_stays_in_the_document()
    {
        var sale = NewSale(f, MasterData.Invoice, new RecordingMessaging(), new RecordingNavigation());
        // The entry is not yet in the document until AddItcontab adds it.
        var entry = new itcontab { cuentaID = "130505", debito = 100 };
        sale.DocBuilderBase.AddItcontab(entry);

        entry.debito = 250;
        sale.DocBuilderBase.UpdateItcontab(entry);

        // The same object must still be listed after the update.
        Assert.Contains(entry, sale.DocBuilderBase.Itcontabs);
        f.App.LimpiarDocumento();
    }

    [Fact]
    public void A_deleted_draft_leaves_the_list_of_drafts_the_screen_shows()
    {
        var messages = new RecordingMessaging();
        var sale = NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        Line(sale, "A1", 1, 0, messages);
        sale.SaveDocumentTemp();

        var drafts = f.App.GetDocumentTempsViewModel();
        drafts.Messaging = messages;
        drafts.Load();
        var removed = new List<object>();
        // IsAssignableFrom both checks the interface and returns the cast collection; the handler
        // records every item a change notification reports as removed.
        Assert.IsAssignableFrom<INotifyCollectionChanged>(drafts.DocumentsTemps).CollectionChanged += (_, e) => removed.AddRange(e.OldItems.Cast<object>());
        // Single fails if the saved draft is missing from the list or listed twice.
        var draft = drafts.DocumentsTemps.Single(d => d.DocumentTempID == sale.DocBuilderBase.DocumentTempID);

        drafts.RemoveTemp(draft);
        // Exactly one item, the chosen draft, was reported as removed.
        Assert.Equal(new object[] { draft }, removed);
        f.App.LimpiarDocumento();
    }
}
