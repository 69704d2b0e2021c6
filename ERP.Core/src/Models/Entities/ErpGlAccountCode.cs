namespace ERP.Core.Models.Entities;

/// <summary>Noktalı hesap planı kodu yardımcıları.</summary>
public static class ErpGlAccountCode
{
    /// <summary>Kod seviyesi: nokta sayısı + 1. Boş/boşluk → 0.</summary>
    public static int LevelOf(string? code)
    {
        // Null, empty and whitespace codes all give level 0, which TierOf maps to Kebir.
        if (string.IsNullOrWhiteSpace(code)) return 0;
        var level = 1;
        // Dots are counted as-is, so "1..120" gives level 3 even though AncestorPath skips the
        // empty segment.
        foreach (var ch in code)
            if (ch == '.') level++;
        return level;
    }

    /// <summary>Ebeveyn kodu: son <c>.</c> segmenti düşürülür; kökte null.</summary>
    public static string? ParentOf(string? code)
    {
        if (string.IsNullOrWhiteSpace(code)) return null;
        var dot = code.LastIndexOf('.');
        // A leading dot such as ".120" has dot == 0 and is treated as a root, giving null.
        return dot > 0 ? code[..dot] : null;
    }

    /// <summary>Seviyeden düzey etiketi: 1 ve altı Kebir, 2 Alt, 3 Muavin, üstü Detay.</summary>
    public static ErpGlAccountTier TierOf(int level) => level switch
    {
        <= 1 => ErpGlAccountTier.Kebir,
        2 => ErpGlAccountTier.Alt,
        3 => ErpGlAccountTier.Muavin,
        _ => ErpGlAccountTier.Detay,
    };
}
