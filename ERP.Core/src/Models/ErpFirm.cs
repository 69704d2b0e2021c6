using System.Diagnostics.CodeAnalysis;

namespace ERP.Core.Models;

/// <summary>
/// Firma kaydı — numara, ad, vergi numarası ve etkinlik durumu.
/// </summary>
public sealed record ErpFirm
{
    /// <summary>Firma numarası.</summary>
    public required int Number { get; init; }

    /// <summary>Firma adı.</summary>
    public required string Name { get; init; }

    /// <summary>Vergi numarası.</summary>
    public string? TaxNumber { get; init; }

    /// <summary>Firma etkin mi (pasif/arşiv değil).</summary>
    public bool IsActive { get; init; } = true;
}
