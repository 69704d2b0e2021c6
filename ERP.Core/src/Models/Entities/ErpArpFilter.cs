namespace ERP.Core.Models.Entities;

/// <summary>
/// Cari kartı arama/listeleme sorgusu: durum + tür + kod/unvan ekseni.
/// </summary>
public sealed record ErpArpFilter
{
    /// <summary>Kod (önek) filtresi.</summary>
    public string? CodePrefix { get; init; }

    /// <summary>Ünvan içinde aranan metin.</summary>
    public string? TitleContains { get; init; }

    /// <summary>Kart türü filtresi.</summary>
    public ErpArpKind? Kind { get; init; }

    /// <summary>Durum filtresi.</summary>
    public ErpRecordStatus? Status { get; init; }

    /// <summary>Atlanacak kayıt sayısı.</summary>
    public int Skip { get; init; }

    /// <summary>Sayfa boyutu.</summary>
    public int Take { get; init; } = 100;
}
