namespace ERP.Core.Models.Entities;

/// <summary>Hesap planı arama/listeleme sorgusu (durum + kod öneki + ad/tür ekseni).</summary>
public sealed record ErpGlAccountFilter
{
    /// <summary>Kod (önek) filtresi.</summary>
    public string? CodePrefix { get; init; }

    /// <summary>Ad içinde aranan metin.</summary>
    public string? NameContains { get; init; }

    /// <summary>Türev hesap türü filtresi.</summary>
    public ErpGlAccountType? AccountType { get; init; }

    /// <summary>Durum filtresi.</summary>
    public ErpRecordStatus? Status { get; init; }

    /// <summary>Atlanacak kayıt sayısı.</summary>
    public int Skip { get; init; }

    /// <summary>Sayfa boyutu.</summary>
    public int Take { get; init; } = 100;
}
