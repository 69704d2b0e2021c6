/*
 * Feeds hand-built MIME messages to the two readers of the ordering portal's mail.
 * DynaOrdOrders.ParseOrders turns order attachments into orders to import, and
 * WebordManager.ParseInbounds turns delivery-note attachments into inbound product transactions.
 * Both scan every attachment of a message, and each keeps only the JSON shape it reads, passing
 * over the other kind, non-JSON files and broken JSON. The last test checks that fetching orders
 * from a mailbox that cannot be reached throws a socket error instead of returning an empty
 * result.
 */
using System.Net.Sockets;
using System.Text;
using DynaConnect.Components;
using DynaConnect.WebOrd;
using DynaConnect.WebOrd.Requests.Orders;
using MimeKit;

namespace DynaConnect.Tests;

/// <summary>
/// The web ordering portal mails each document as a JSON attachment; the importer reads
/// customers' orders and suppliers' delivery notes out of the messages.
/// </summary>
[Collection("Settings")]
public class WebOrdImportTests
{
    /// <summary>
    /// Each attachment is added as UTF-8 bytes under its file name. MessageId, Date and Subject are
    /// fixed so the parsed order can be checked against them.
    /// </summary>
    private static MimeMessage PortalMessage(params (string name, string content)[] attachments)
    {
        var body = new BodyBuilder { TextBody = "DynaOrd" };
        foreach (var (name, content) in attachments)
            body.Attachments.Add(name, Encoding.UTF8.GetBytes(content));
        return new MimeMessage
        {
            MessageId = "order-77@portal",
            Date = new DateTimeOffset(2024, 5, 10, 9, 30, 0, TimeSpan.Zero),
            Subject = "Ordine 77",
            Body = body.ToMessageBody(),
        };
    }

    /// <summary>
    /// CustomerReference has spaces around it to show both the trimmed and the untrimmed copies the
    /// parser keeps. The three scores add up to 400 + 600 + 400 = 1400, the sheet width.
    /// </summary>
    private const string OrderJson = """
        {
          "CustomerId": 15, "CustomerName": "Scatolificio Rossi", "CustomerReference": " PO-2024-77 ",
          "CustomerReferenceDate": "2024-05-09T00:00:00",
          "Rows": [
            { "ProductionQualityId": 4, "SheetWidth": 1400, "SheetLength": 1000, "Quantity": 300, "MeasureUnitId": 2,
              "Price": 0.45, "ProductionDate": "2024-05-20T00:00:00", "DeliveryDate": "2024-05-22T00:00:00", "DeliveryModeId": 1,
              "Scores": [ { "TypeId": 3, "Value": 400 }, { "TypeId": 3, "Value": 600 }, { "TypeId": 3, "Value": 400 } ] }
          ]
        }
        """;

    [Fact]
    public void MailedOrderBecomesAnOrderToImport()
    {
        // The PDF attachment yields no order, so exactly one order comes out of the message.
        var order = Assert.Single(DynaOrdOrders.ParseOrders(PortalMessage(("order.json", OrderJson), ("order.pdf", "%PDF-1.4"))));

        Assert.Equal(15, order.CustomerId);
        Assert.Equal("PO-2024-77", order.CustomerReference);
        Assert.Equal(" PO-2024-77 ", order.UntrimmedCustomerReference);
        Assert.Equal("order-77@portal", order.MessageId);
        Assert.Equal(WebOrdInterface.Json, order.Interface);
        Assert.Equal(0, order.OrderId);
        // The attachment is written to disk, and the order keeps the path to that file.
        Assert.True(File.Exists(order.AttachmentPath));
        var row = Assert.Single(order.Rows);
        // Width times length scaled to square metres: 1400 × 1000 / 1,000,000 = 1.4.
        Assert.Equal(1.4m, row.M2Sheet);
        Assert.Equal(1400, row.Scores.Sum(x => x.Value));
        Assert.True(order.Validate());

        // Once every row is removed in the importer the order cannot be imported.
        row.IsDeleted = true;
        Assert.False(order.Validate());
    }

    [Fact]
    public void MailedDeliveryNoteBecomesAnInboundOfTheChosenType()
    {
        const string deliveryNote = """
            { "documentNumber": "BOLLA-9", "documentDate": "2024-05-10T00:00:00",
              "transactionType": { "code": "SUPPLIER-OUT" }, "supplier": { "code": "CARTIERA" },
              "productTransactionRows": [ { "rowNumber": 1, "mainQuantity": 12.5, "product": { "code": "ROLL-90" } } ] }
            """;

        // The message mixes a delivery note, an order and broken JSON. Only the note may become an
        // inbound, and the broken file must not stop the others from being read.
        var message = PortalMessage(("ddt.json", deliveryNote), ("order.json", OrderJson), ("broken.json", "{ not json"));
        // The transaction type comes from the caller, not from the note. The note's
        // transactionType object is dropped, so TransactionType is null and TransactionTypeId is
        // 31.
        var inbound = Assert.Single(WebordManager.ParseInbounds(message, transactionTypeId: 31));

        Assert.Equal("BOLLA-9", inbound.DocumentNumber);
        Assert.Equal(31, inbound.TransactionTypeId);
        Assert.Null(inbound.TransactionType);
        Assert.Equal("CARTIERA", inbound.Supplier.Code);
        Assert.Equal(12.5m, Assert.Single(inbound.ProductTransactionRows).MainQuantity);
        // The order in the same message is not a delivery note, and the order reader skips the note.
        Assert.Single(DynaOrdOrders.ParseOrders(message));
    }

    [Fact]
    public async Task UnreachableMailboxFailsTheLoad()
    {
        // The POP host is the local machine on port 1, where the connection is expected to be
        // refused, as the assertion below requires.
        Settings.Use(new()
        {
            ["Webord.MailSettings.POP"] = "127.0.0.1",
            ["Webord.MailSettings.PopPort"] = "1",
            ["Webord.MailSettings.Sender"] = "orders@example.com",
            ["Webord.MailSettings.Password"] = "x",
        });

        // The importer shows its loading error when this throws.
        await Assert.ThrowsAsync<SocketException>(() => DynaOrdOrders.GetOrders(20));
    }
}
