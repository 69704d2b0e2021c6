/*
 * Seeds a customer, an invoice type, a credit payment form and two invoices into a fresh SQLite
 * file, then reads the customer's open balances with GetCarteraCliente. Exactly one balance is
 * expected, and it must point back to the invoice it came from.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;

namespace ERP.Sales.Mobile.Tests;

/// <summary>A customer's open balances read from the device's own database.</summary>
public sealed class CustomerPortfolioTests : IDisposable
{
    private readonly string path = Path.Combine(Path.GetTempPath(), "portfolio-" + Guid.NewGuid().ToString("N") + ".db");
    private readonly UnitOfWorkSL uow;

    public CustomerPortfolioTests() => uow = new UnitOfWorkSL(path, false, true);

    [Fact]
    public void An_unsent_credit_invoice_is_listed_with_its_own_document_id()
    {
        var db = uow.DB.Connection;
        db.Insert(new tercero { id = "C1", nombre = "Tienda", nombrecompleto = "Tienda", escliente = true });
        db.Insert(new tipodoc { codigo = "FV1", nombre = "Factura", clasedoc = "FV" });
        db.Insert(new fpago { codigo = "CR", detalle = "Crédito", cuentaID = "1305", escuentaporcobrar = true });
        // Invoice 6 has estadolocal "E" and no payment line; Assert.Single below requires that it
        // yields no balance.
        db.Insert(new documento { tipo = "FV1", numero = "6", fecha = DateTime.Today, terceroID1 = "C1", estadolocal = "E" });
        // Invoice 7 is still "N" and is paid fully on the credit form, whose escuentaporcobrar
        // makes it a receivable.
        var invoice = new documento { tipo = "FV1", numero = "7", fecha = DateTime.Today, terceroID1 = "C1", estadolocal = "N", vrtotal = 100 };
        // Insert fills invoice.id, which the payment line and the final check both use.
        db.Insert(invoice);
        db.Insert(new itfpago { documentID = invoice.id, orden = 1, num = "1", fpagoID = "CR", vrfpago = 100 });

        var balance = Assert.Single(uow.terceroRep.GetCarteraCliente("C1", null, null, 0, null));

        Assert.Equal(invoice.id, balance.docrelaID);
    }

    public void Dispose()
    {
        uow.DB.Connection.Close();
        uow.DB.AsyncConnection.CloseAsync().Wait();
        try { File.Delete(path); } catch (IOException) { }
    }
}
