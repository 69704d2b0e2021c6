namespace ERP.Core.Models.Entities;

/// <summary>
/// Bir cari kartın (ARP) hangi iş süreçlerinde de kullanıldığını gösteren bayraklar.
/// Cari Kartı formundaki "Kullanabilecekleri İşlemler" kutucuklarının çekirdek
/// tam-değer (value-type) karşılığıdır.
/// </summary>
/// <param name="Purchase">Mal Alım — ARP taraf gerektirir.</param>
/// <param name="Sales">Mal Satış — ARP taraf gerektirir.</param>
/// <param name="Import">İthalat — sadece yabancı tarafta.</param>
/// <param name="Export">İhracat — sadece yabancı tarafta.</param>
/// <param name="Finance">Finans — her ARP'de, sabit açık.</param>
public readonly record struct ErpArpUsage(
    bool Purchase,
    bool Sales,
    bool Import,
    bool Export,
    bool Finance)
{
    /// <summary>
    /// Tür ve taraflığa göre varsayılan bayraklar: forma varsayılan olarak
    /// seçili gelen değer. Alıcı yalnız Satış, tedarikçi yalnız Alım seçili
    /// gelir; yabancı tarafta Alım açıksa İthalat, Satış açıksa İhracat da
    /// seçili gelir; Finans daima açıktır.
    /// </summary>
    public static ErpArpUsage Default(ErpArpKind kind, bool foreign = false)
    {
        // Both turns on Purchase and Sales together; any other kind leaves each of them off.
        var purchase = kind is ErpArpKind.Supplier or ErpArpKind.Both;
        var sales = kind is ErpArpKind.Customer or ErpArpKind.Both;
        // Import and Export can only be on when foreign is true and their matching side is on.
        // Finance does not depend on kind and is always on.
        return new ErpArpUsage(
            purchase,
            sales,
            Import: foreign && purchase,
            Export: foreign && sales,
            Finance: true);
    }

    /// <summary>
    /// Taraftan otomatik-türetilir: Ülke alanı boş veya Türkiye (TR/TUR/Türkiye/Turkey/
    /// 90/+90) ise yerli (İthalat/İhracat kapalı); aksi halde yabancı.
    /// </summary>
    public static bool IsForeign(string? countryCode, string? countryName)
    {
        // A non-blank country code wins over the name. The name is only consulted when the code is
        // null or whitespace.
        var raw = string.IsNullOrWhiteSpace(countryCode) ? countryName : countryCode;
        var c = raw?.Trim();
        if (string.IsNullOrEmpty(c)) return false;
        // Upper-casing first, then folding İ and Ü, lets "Türkiye" match "TURKIYE". The comparison
        // is ordinal, so any other spelling counts as foreign.
        var normalized = c.ToUpperInvariant()
            .Replace('İ', 'I')
            .Replace('Ü', 'U');
        return normalized is not ("TR" or "TUR" or "TURKIYE" or "TURKEY" or "90" or "+90");
    }
}
