/*
 * Immutable item variant with a required code and name.
 */
namespace ERP.Core.Models.Entities;

/// <summary>Stok kartının renk/beden benzeri varyantı.</summary>
public sealed record ErpItemVariant
{
    public required string Code { get; init; }
    public required string Name { get; init; }
    /// <summary>
    /// An initializer that leaves out Characteristics gets an empty array rather than null.
    /// </summary>
    public IReadOnlyList<ErpItemVariantCharacteristic> Characteristics { get; init; } = Array.Empty<ErpItemVariantCharacteristic>();
}
