/*
 * Checks that a receipt line is measured against the invoice balance by the whole amount it
 * applies: the financial discount plus the net payment, not the net payment alone. The test opens
 * a receipt for the master customer and selects its single open invoice from the portfolio view
 * model. It then confirms a payment that must be refused without adding an accounting line.
 */
using ERP.Core.Mobile.Exceptions;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>The amount a receipt line applies to an open invoice.</summary>
[Collection("sales app")]
public class ReceiptBalanceTests
{
    private readonly SalesAppFixture f;
    public ReceiptBalanceTests(SalesAppFixture fixture) => f = fixture;

    [Fact]
    public void A_net_payment_below_the_balance_is_refused_when_the_discount_takes_the_gross_amount_above_it()
    {
        var messages = new RecordingMessaging();
        // The app's document and edit id are cleared and the receipt type set before
        // GetReceiptViewModel, since the fixture's app is shared by the whole collection.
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
        // Assert.Single fails unless the customer has exactly one open invoice.
        portfolio.SaldoCarteraSeleccionada = Assert.Single(portfolio.saldoscartera);

        var payment = receipt.CreateNewReceiptPaymentLineVM();
        payment.InitializePay();
        payment.VrDtoFin = 2000m;
        payment.VrPagoneto = 49000m;

        // 2000 discount + 49000 net = 51000 applied to the invoice.
        Assert.Equal(51000m, payment.VrPagoReal);
        var refused = Assert.Throws<ValidationException>(() => receipt.ConfirmarPagoVM(payment));
        Assert.Equal("El valor afectado es mayor que el saldo del comprobante", refused.Message);
        Assert.Empty(receipt.ReceiptDoc.Itcontabs);
        // Cleared again so the unsaved receipt does not reach the next test.
        f.App.LimpiarDocumento();
    }
}
