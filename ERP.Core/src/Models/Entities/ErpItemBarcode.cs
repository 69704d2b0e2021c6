/*
 * Immutable barcode entry; only the barcode text must be set.
 */
namespace ERP.Core.Models.Entities;

/// <summary>Ürüne tanımlı barkod/GTIN kaydı.</summary>
public sealed record ErpItemBarcode
{
    public required string Barcode { get; init; }
    public string? UnitCode { get; init; }
}
