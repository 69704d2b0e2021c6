/*
 * Contracts for an ERP backend. A provider exposes its capabilities and opens sessions through
 * LoginAsync. A session carries the user, firm and period it works in, plus read and write
 * operations for each business entity. Capabilities answer feature checks and give field lists per
 * entity, and they are reachable from the provider without a session. Sessions are
 * async-disposable, so they fit await using.
 */
using ERP.Core.Models;
using ERP.Core.Models.Entities;

namespace ERP.Core.Contracts;

public interface IErpCapabilities
{
    string ProviderName { get; }
    string ProviderVersion { get; }
    string BackendVersion { get; }
    string SchemaFingerprint { get; }
    DateTimeOffset SchemaCapturedAt { get; }
    /// <summary>
    /// Checks one ErpFeature flag per call; the flags cover entity CRUD, SQL, raw passthrough,
    /// schema discovery and streaming.
    /// </summary>
    bool Supports(ErpFeature feature);
    /// <summary>
    /// Entities are named by string, not by type.
    /// </summary>
    bool HasField(string entity, string fieldName);
    IReadOnlyList<ErpFieldDefinition> ListFields(string entity);
    /// <summary>
    /// The values are untyped objects, so callers must cast each one.
    /// </summary>
    IReadOnlyDictionary<string, object> Metrics();
}

public interface IErpProvider
{
    string Name { get; }
    string Version { get; }
    IErpCapabilities Capabilities { get; }
    /// <summary>
    /// This is the one member in these contracts that produces a session.
    /// </summary>
    Task<IErpSession> LoginAsync(ErpLoginRequest request, CancellationToken cancellationToken);
}

public interface IErpSession : IAsyncDisposable
{
    ErpUserInfo User { get; }
    ErpFirm Firm { get; }
    ErpPeriod Period { get; }
    Task<IReadOnlyList<ErpFirm>> ListFirmsAsync(CancellationToken cancellationToken);
    /// <summary>
    /// Takes a firm number, so it is not limited to the session's current Firm.
    /// </summary>
    Task<IReadOnlyList<ErpPeriod>> ListPeriodsAsync(int firmNumber, CancellationToken cancellationToken);
    /// <summary>
    /// Single reads return an ErpResult wrapper rather than the bare entity. Queries stream their
    /// results as IAsyncEnumerable for await foreach. Deletes return a result with no payload.
    /// </summary>
    Task<ErpResult<ErpItem>> GetItemByCodeAsync(string code, CancellationToken cancellationToken);
    /// <summary>
    /// Items can also be looked up by their numeric logical reference.
    /// </summary>
    Task<ErpResult<ErpItem>> GetItemByRefAsync(long logicalRef, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpItem> QueryItemsAsync(ErpItemFilter filter, CancellationToken cancellationToken);
    /// <summary>
    /// Items, ARPs and GL accounts are keyed by code and written with one Upsert call. Invoices,
    /// vouchers and orders are keyed by number and have separate Create and Update calls.
    /// </summary>
    Task<ErpResult<ErpItem>> UpsertItemAsync(ErpItem item, CancellationToken cancellationToken);
    Task<ErpResult> DeleteItemAsync(string code, CancellationToken cancellationToken);
    Task<ErpResult<ErpArp>> GetArpByCodeAsync(string code, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpArp> QueryArpsAsync(ErpArpFilter filter, CancellationToken cancellationToken);
    Task<ErpResult<ErpArp>> UpsertArpAsync(ErpArp arp, CancellationToken cancellationToken);
    Task<ErpResult> DeleteArpAsync(string code, CancellationToken cancellationToken);
    Task<ErpResult<ErpSalesInvoice>> GetSalesInvoiceByNumberAsync(string number, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpSalesInvoice> QuerySalesInvoicesAsync(ErpSalesInvoiceFilter filter, CancellationToken cancellationToken);
    Task<ErpResult<ErpSalesInvoice>> CreateSalesInvoiceAsync(ErpSalesInvoice invoice, CancellationToken cancellationToken);
    Task<ErpResult<ErpSalesInvoice>> UpdateSalesInvoiceAsync(ErpSalesInvoice invoice, CancellationToken cancellationToken);
    Task<ErpResult> DeleteSalesInvoiceAsync(string number, CancellationToken cancellationToken);
    Task<ErpResult<ErpArapVoucher>> GetArapVoucherByNumberAsync(string number, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpArapVoucher> QueryArapVouchersAsync(ErpArapVoucherFilter filter, CancellationToken cancellationToken);
    Task<ErpResult<ErpArapVoucher>> CreateArapVoucherAsync(ErpArapVoucher voucher, CancellationToken cancellationToken);
    Task<ErpResult<ErpArapVoucher>> UpdateArapVoucherAsync(ErpArapVoucher voucher, CancellationToken cancellationToken);
    Task<ErpResult> DeleteArapVoucherAsync(string number, CancellationToken cancellationToken);
    Task<ErpResult<ErpSalesOrder>> GetSalesOrderByNumberAsync(string number, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpSalesOrder> QuerySalesOrdersAsync(ErpSalesOrderFilter filter, CancellationToken cancellationToken);
    Task<ErpResult<ErpSalesOrder>> CreateSalesOrderAsync(ErpSalesOrder order, CancellationToken cancellationToken);
    Task<ErpResult<ErpSalesOrder>> UpdateSalesOrderAsync(ErpSalesOrder order, CancellationToken cancellationToken);
    Task<ErpResult> DeleteSalesOrderAsync(string number, CancellationToken cancellationToken);
    Task<ErpResult<ErpGlAccount>> GetGlAccountByCodeAsync(string code, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpGlAccount> QueryGlAccountsAsync(ErpGlAccountFilter filter, CancellationToken cancellationToken);
    Task<ErpResult<ErpGlAccount>> UpsertGlAccountAsync(ErpGlAccount account, CancellationToken cancellationToken);
    Task<ErpResult> DeleteGlAccountAsync(string code, CancellationToken cancellationToken);
    Task<ErpResult<ErpGlVoucher>> GetGlVoucherByNumberAsync(string number, CancellationToken cancellationToken);
    IAsyncEnumerable<ErpGlVoucher> QueryGlVouchersAsync(ErpGlVoucherFilter filter, CancellationToken cancellationToken);
    Task<ErpResult<ErpGlVoucher>> CreateGlVoucherAsync(ErpGlVoucher voucher, CancellationToken cancellationToken);
    Task<ErpResult<ErpGlVoucher>> UpdateGlVoucherAsync(ErpGlVoucher voucher, CancellationToken cancellationToken);
    Task<ErpResult> DeleteGlVoucherAsync(string number, CancellationToken cancellationToken);
    /// <summary>
    /// Parameters map names to nullable values; rows come back one at a time as ErpRow.
    /// </summary>
    IAsyncEnumerable<ErpRow> ExecSqlReadAsync(string sql, IReadOnlyDictionary<string, object?> parameters, CancellationToken cancellationToken);
    /// <summary>
    /// Takes a raw payload and returns a single raw result, apart from the typed entity methods.
    /// </summary>
    Task<ErpRawResult> ExecRawAsync(ErpRawPayload payload, CancellationToken cancellationToken);
}
