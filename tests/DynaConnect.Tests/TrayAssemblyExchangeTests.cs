/*
 * Runs the tray-assembly exchange against an in-process CDM hub that serves a CdmStore the tests
 * also hold, so each test can check through the Api helpers and directly in the store what
 * arrived. InitializeAsync must run first: it registers the only account the hub accepts, starts
 * the hub, reads back its bound URL and writes the settings that point the client at it. Tests
 * then call the Api helpers to push, list, read and delete records, and DisposeAsync stops the
 * hub. The Settings collection runs these tests one at a time beside any other class that replaces
 * the global settings.
 */
using CDMApi;
using DynaConnect.CDM.Objects;
using DynaConnect.CDM.Requests;
using ERP.Database;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using Microsoft.AspNetCore.Builder;

namespace DynaConnect.Tests;

/// <summary>
/// The main site pushes a transaction to the tray assembler through the CDM hub (here its
/// stand-in), as the MelsaNex object models; the assembler lists and reads it back.
/// </summary>
[Collection("Settings")]
public class TrayAssemblyExchangeTests : IAsyncLifetime
{
    /// <summary>
    /// Shared with the hub, so the store shows what really got stored, for example that a refused
    /// push left productTransactions empty.
    /// </summary>
    private readonly CdmStore _store = new();
    private WebApplication _hub;
    private string _url;

    public async Task InitializeAsync()
    {
        _store.AddAccount("main-site", "s3cret", "MAIN");
        // Port 0 lets the operating system pick a free port, so the real address is known only
        // after StartAsync and is read from Urls below.
        _hub = CdmHub.Create("http://127.0.0.1:0", _store);
        await _hub.StartAsync();
        _url = _hub.Urls.First();
        // The settings need the bound URL, so they can only be written after the hub has started.
        UseSettings(password: "s3cret");
    }

    public async Task DisposeAsync() => await _hub.DisposeAsync();

    private void UseSettings(string password, string url = null)
    {
        // Clearing the cached token means the next request has no session and must log in with the
        // credentials written below.
        Api.Client.Token = null;
        // The Descriptive product type is mapped to 9, the type id that Transfer gives its NOTE
        // row. This is why the encoded transfer carries only the goods row.
        Settings.Use(new()
        {
            ["DynaConnect.CDM.Url"] = url ?? _url,
            ["TrayAssembly.IsActive"] = "true",
            ["TrayAssembly.IsTrayAssembly"] = "false",
            ["TrayAssembly.Username"] = "main-site",
            ["TrayAssembly.Password"] = password,
            ["TrayAssembly.CompanyCode"] = "MAIN",
            ["Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive"] = "9",
        });
    }

    /// <summary>
    /// Builds an outgoing transfer with local Id 41: a goods row of 500 TRAY-20 and a descriptive
    /// row of quantity 0.
    /// </summary>
    private static ProductTransaction Transfer()
    {
        var transfer = new ProductTransaction
        {
            Id = 41,
            DocumentNumber = "DDT-0041",
            DocumentDate = new DateTime(2024, 5, 10),
            TransactionType = new TransactionType { Code = "TA-OUT", Description = "Out to assembly", TrayAssemblyActionType = 1 },
            Supplier = new Supplier { Code = "ASSEMBLER-1", Name1 = "Montaggi Srl" },
        };
        transfer.ProductTransactionRows.Add(Row(1, "TRAY-20", productTypeId: 3, quantity: 500m));
        // A descriptive line is not goods: it stays home.
        transfer.ProductTransactionRows.Add(Row(2, "NOTE", productTypeId: 9, quantity: 0m));
        return transfer;
    }

    private static ProductTransactionRow Row(int rowNumber, string productCode, int productTypeId, decimal quantity) => new()
    {
        RowNumber = rowNumber,
        MainQuantity = quantity,
        Product = new Product { Code = productCode, ProductGroup = new ProductGroup { Material = new Material { ProductTypeId = productTypeId } } },
    };

    [Fact]
    public async Task TransferIsEncodedPushedAndReadBackByTheAssembler()
    {
        // Encoding happens before the push and only the encoded model is sent, so rows the encoder
        // drops never reach the hub.
        ProductTransactionObjectModel encoded = ProductTransactionMelsaNexParser.EncodeForAssembly(Transfer());
        // The first argument is the transfer's local Id. A null result means the push failed.
        ProductTransactionObjectModel sent = await Api.TryCreateProductTransaction(41, encoded);

        Assert.NotNull(sent);
        Assert.False(string.IsNullOrEmpty(sent._id));
        // trayAssemblyCode carries the supplier's code, which is the value the assembler filters
        // on below.
        Assert.Equal("ASSEMBLER-1", sent.trayAssemblyCode);

        // The assembler asks for what the main site sent it.
        var forAssembler = await Api.TryGetManyProductTransactions(new List<RequestFilter>
        {
            new("isFromTrayAssembly", "false"),
            new("trayAssemblyCode", "ASSEMBLER-1"),
        });
        // isFromTrayAssembly false together with the assembler's code selects what the main site
        // sent to that assembler.
        var received = Assert.Single(forAssembler);
        Assert.Equal("DDT-0041", received.documentNumber);
        // A single row comes back because the descriptive NOTE row was dropped when encoding.
        var row = Assert.Single(received.productTransactionRows);
        Assert.Equal("TRAY-20", row.product.code);
        Assert.Equal(500m, row.mainQuantity);

        // The record is read by the hub's _id returned from the push, not by the local id 41.
        ProductTransactionObjectModel read = await CDM.Requests.ProductTransactions.Helper.TryGet(sent._id);
        Assert.Equal("TA-OUT", read.transactionType.code);
    }

    [Fact]
    public async Task RefusedLoginSendsNothing()
    {
        // The account was registered with a different password, so the hub refuses this login.
        UseSettings(password: "wrong");

        Assert.Null(await CDM.Requests.Authentication.Helper.TryAuthenticate("main-site", "wrong", "MAIN"));
        // Without a session the push gives null, which the sender reports as a failed transaction.
        Assert.Null(await Api.TryCreateProductTransaction(41, ProductTransactionMelsaNexParser.EncodeForAssembly(Transfer())));
        Assert.Empty(_store.All("productTransactions"));
        // LastError keeps the outcome of the failed call, here starting with the HTTP 401 status.
        Assert.StartsWith("401", Api.LastError);
    }

    [Fact]
    public async Task UnreachableHubGivesNullNotAnException()
    {
        // Points the client at a port nothing answers on. Every helper must then report failure
        // through its return value and LastError instead of throwing.
        UseSettings(password: "s3cret", url: "http://127.0.0.1:1");

        Assert.Null(await Api.TryCreateBom(7, new BomObjectModel { code = "B-7" }));
        // A failed list gives an empty collection, not null, so callers can enumerate it directly.
        Assert.Empty(await Api.TryGetManyBoms());
        Assert.False(await Api.TryDeleteProductTransaction("abc"));
        Assert.NotNull(Api.LastError);
    }

    [Fact]
    public async Task SendingARecordAgainReplacesItAndDeletedDocumentsAreGone()
    {
        // Both pushes use local id 12. The hub keeps one record, the second push overwrites its
        // fields, and the shared _id and the lone match on "ORD-12/B" show it.
        var first = await Api.TryCreateOrder(12, new OrderObjectModel { documentNumber = "ORD-12" });
        var again = await Api.TryCreateOrder(12, new OrderObjectModel { documentNumber = "ORD-12/B" });

        Assert.Equal(first._id, again._id);
        var order = Assert.Single(await CDM.Requests.Orders.Helper.GetMany(new List<RequestFilter> { new("documentNumber", "ORD-12/B") }));
        Assert.Equal(first._id, order._id);

        var sent = await Api.TryCreateProductTransaction(41, ProductTransactionMelsaNexParser.EncodeForAssembly(Transfer()));
        Assert.True(await Api.TryDeleteProductTransaction(sent._id));
        Assert.Null(await CDM.Requests.ProductTransactions.Helper.TryGet(sent._id));
        // Deleting an id that is already gone returns false instead of throwing.
        Assert.False(await Api.TryDeleteProductTransaction(sent._id));
    }

    [Fact]
    public async Task CustomerIsFoundByItsCodeOnly()
    {
        // Customers are created through the request helper directly, so the lookups below have
        // data to find.
        await CDM.Requests.Customers.Helper.TryCreateMany(new List<CustomerObjectModel>
        {
            new() { code = "C-1", name1 = "Alfa" },
            new() { code = "C-2", name1 = "Beta" },
        });

        Assert.Equal("Beta", (await Api.TryGetCustomer("C-2")).name1);
        Assert.Null(await Api.TryGetCustomer("C-3"));
        // A blank code gives null, as an unknown code does.
        Assert.Null(await Api.TryGetCustomer(" "));
    }
}
