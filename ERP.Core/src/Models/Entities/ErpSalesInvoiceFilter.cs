/*
 * Holds optional criteria for querying sales invoices: number prefix, customer account, date
 * range, invoice type and paging.
 */
namespace ERP.Core.Models.Entities;

using System.Text.Json.Serialization;

public sealed record ErpSalesInvoiceFilter
{
    public string? NumberPrefix { get; init; }
    public string? ArpCode { get; init; }
    public DateOnly? DateFrom { get; init; }
    public DateOnly? DateTo { get; init; }
    [JsonConverter(typeof(LenientJsonStringEnumConverter<ErpSalesInvoiceType>))]
    public ErpSalesInvoiceType? InvoiceType { get; init; }
    public int Skip { get; init; }
    /// <summary>
    /// Unless set, Skip is 0 and Take is 100.
    /// </summary>
    public int Take { get; init; } = 100;
}
