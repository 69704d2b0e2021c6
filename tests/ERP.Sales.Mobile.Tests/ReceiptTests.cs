/*
 * Opens a receipt for the master customer and picks its one open invoice, with a balance of 50000,
 * from the portfolio. It then confirms payment lines against that invoice. A payment of 60000 is
 * refused and adds no accounting line. A payment of 20000 is accepted, paid in cash and saved. The
 * saved receipt is read back with its payment and accounting lines to check that the 20000 reaches
 * the total, the cash line and the credit on the invoice.
 */
using ERP.Core.Mobile.Exceptions;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>A cash receipt paying part of an open invoice from the customer's portfolio.</summary>
[Collection("sales app")]
public class ReceiptTests
{
    private readonly SalesAppFixture f;
    public ReceiptTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public async Task A_receipt_pays_part_of_an_open_invoice_and_more_than_its_balance_is_refused()
    {
        var messages = new RecordingMessaging();
        f.App.LimpiarDocumento();
        f.App.DocumentIDEdit = null;
        f.App.TipodocIDEdit = MasterData.Receipt;
        var receipt = f.App.GetReceiptViewModel();
        receipt.Messaging = messages;
        receipt.Navigation = new RecordingNavigation();
        receipt.Cliente = receipt.UOW.GetRepository<tercero>().GetById(MasterData.Customer);

        var portfolio = f.App.CreateCurrentPortfolioViewModel(MasterData.Customer);
        portfolio.Messaging = messages;
        portfolio.LoadData();
        var invoice = Assert.Single(portfolio.saldoscartera);
        Assert.Equal(50000m, invoice.saldo);
        portfolio.SaldoCarteraSeleccionada = invoice;

        var payment = receipt.CreateNewReceiptPaymentLineVM();
        payment.InitializePay();
        payment.VrPagoneto = 60000m;
        // 60000 exceeds the 50000 balance, and the throw comes before any accounting line is
        // added.
        Assert.Throws<ValidationException>(() => receipt.ConfirmarPagoVM(payment));
        Assert.Empty(receipt.ReceiptDoc.Itcontabs);

        // The same payment view model is reused with a lower amount after the refusal.
        payment.VrPagoneto = 20000m;
        receipt.ConfirmarPagoVM(payment);
        // The cash payment-method line is created and confirmed after the invoice line, so the
        // receipt holds both before SaveAsync.
        receipt.ConfirmarItfpagoVM(receipt.CrearNuevoItfpagoVM(MasterData.Cash));
        await receipt.SaveAsync();
        Assert.True(receipt.isDocumentSaved, string.Join(" | ", messages.Messages));

        var saved = await f.App.UOWGenerator.Create().documentoRep.GetWithDetailsAsync(receipt.Documento.id, includeItfpago: true, includeItcontabs: true);
        Assert.Equal(20000m, saved.vrtotal);
        Assert.Equal(20000m, saved.itfpagos.Single().vrfpago);
        // The accounting line whose numdocr is "90" is the paid invoice's line; the payment is
        // credited on it.
        var paid = saved.itcontabs.Single(i => i.numdocr == "90");
        Assert.Equal(20000m, paid.credito);
    }
}
