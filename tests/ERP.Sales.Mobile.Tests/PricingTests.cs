/*
 * Builds an A1 invoice line with the SalesDocumentTests helpers and gives it both references. It
 * then checks that RecalculePrecioBase sets the list price of 1000 from MasterData, and finally
 * clears the shared app's document.
 */
namespace ERP.Sales.Mobile.Tests;

/// <summary>The base price of sales lines from the local price list.</summary>
[Collection("sales app")]
public class PricingTests
{
    private readonly SalesAppFixture f;
    public PricingTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public void A_line_outside_a_kit_with_both_references_is_priced_from_the_list()
    {
        var messages = new RecordingMessaging();
        var sale = SalesDocumentTests.NewSale(f, MasterData.Invoice, messages, new RecordingNavigation());
        var line = SalesDocumentTests.Line(sale, "A1", 1, 0, messages);
        line.item.ref1 = "R1";
        line.item.ref2 = "R2";

        sale.DocBuilderSales.RecalculePrecioBase(line.item);

        Assert.Equal(1000m, line.item.vrprecio);
        f.App.LimpiarDocumento();
    }
}
