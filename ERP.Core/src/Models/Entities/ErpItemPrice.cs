/*
 * Immutable price with optional currency and unit; an unset Price is zero.
 */
namespace ERP.Core.Models.Entities;

/// <summary>Ürün fiyatı.</summary>
public sealed record ErpItemPrice
{
    public decimal Price { get; init; }
    public int? CurrencyType { get; init; }
    public bool IncludesVat { get; init; }
    public string? UnitCode { get; init; }
}
