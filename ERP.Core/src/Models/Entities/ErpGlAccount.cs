namespace ERP.Core.Models.Entities;

/// <summary>
/// Hesap planı kartı.
/// <para>
/// <b>Kod sözleşmesi:</b> noktalı, değer-gruplu seviye-hiyerarşi kodu
/// (<c>1.120.01.001</c>). Ebeveyn kodu son noktadan önceki kısımdır.
/// </para>
/// <para>
/// <b>Parent bütünlüğü:</b> eklenen hesabın üst kodlarının önceden var olma
/// zorunluluğu çekirdeğin dışındadır; çekirdek <see cref="ParentCode"/>
/// alanını taşır.
/// </para>
/// </summary>
public sealed record ErpGlAccount
{
    /// <summary>Hesap kodu: <c>"1.120.01.001"</c>.</summary>
    public required string Code { get; init; }

    /// <summary>Hesap adı.</summary>
    public required string Name { get; init; }

    /// <summary>Hesap türü.</summary>
    public ErpGlAccountType AccountType { get; init; }

    /// <summary>Hesap seviyesi.</summary>
    public int Level { get; init; }

    /// <summary>Aktif/Pasif yüzeyi.</summary>
    public ErpRecordStatus Status { get; init; } = ErpRecordStatus.Active;

    /// <summary>Belge detay varsayılanı (özel kod).</summary>
    public string? SpecodeDefault { get; init; }

    /// <summary>Yetki kodu — masum etiket.</summary>
    public string? CyphCode { get; init; }

    /// <summary>Varsayılan para birimi kodu.</summary>
    public string? CurrencyCode { get; init; }

    /// <summary>
    /// Ebeveyn kodu (son <c>.</c> segmenti düşürülür, kökte null). Bütünlük
    /// zarfı (parent-exists) çağıranındır.
    /// </summary>
    public string? ParentCode { get; init; }

    /// <summary>Genel/uzmanlık sütun ayrımı için ek alanlar.</summary>
    public ErpFieldBag Extensions { get; init; } = new();

    /// <summary>Kaydın kimlik/atıf bilgisi.</summary>
    public ErpProvenance Provenance { get; init; }
}
