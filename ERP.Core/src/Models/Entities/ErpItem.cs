
/*
 * Immutable record for an item or service card. It holds codes, VAT rates, and optional barcode,
 * price and variant data. It also carries extension fields and the source of the data. Changed
 * copies are made with with-expressions, not by mutation.
 */
namespace ERP.Core.Models.Entities;

/// <summary>Ürün / hizmet kartı.</summary>
public sealed record ErpItem
{
    /// <summary>
    /// Code and Name are required, so any object initializer that leaves out either one fails to
    /// compile.
    /// </summary>
    public required string Code { get; init; }
    public required string Name { get; init; }
    public string? Name2 { get; init; }
    public string? AuxilCode { get; init; }
    public ErpItemCardType CardType { get; init; }
    public string? UnitSetCode { get; init; }
    public decimal? VatRate { get; init; }
    /// <summary>
    /// A record built without setting Status starts out Active.
    /// </summary>
    public ErpRecordStatus Status { get; init; } = ErpRecordStatus.Active;

    public string? SpecodeDefault { get; init; }
    public string? CyphCode { get; init; }
    public string? MainUnitCode { get; init; }
    public decimal? SalesVatRate { get; init; }
    public decimal? ReturnVatRate { get; init; }
    public string? GroupCode { get; init; }
    public string? SpecialCode2 { get; init; }
    public string? SpecialCode3 { get; init; }
    public string? SpecialCode4 { get; init; }
    public string? SpecialCode5 { get; init; }
    public string? ProducerCode { get; init; }
    public string? GtipCode { get; init; }
    public int? TrackType { get; init; }
    public bool? LocationTracking { get; init; }

    /// <summary>
    /// These lists and prices are nullable, so null and an empty list are distinct states for
    /// callers to handle.
    /// </summary>
    public IReadOnlyList<ErpItemBarcode>? Barcodes { get; init; }
    public ErpItemPrice? SalesPrice { get; init; }
    public ErpItemPrice? PurchasePrice { get; init; }
    public IReadOnlyList<ErpItemVariant>? Variants { get; init; }

    /// <summary>Ek modüllerin verisi.</summary>
    public ErpFieldBag Extensions { get; init; } = new();

    /// <summary>Veriyi getiren sağlayıcı ve tarih bilgisi.</summary>
    public ErpProvenance? Provenance { get; init; }
}
