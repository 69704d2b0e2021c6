namespace ERP.Core.Models.Entities;

/// <summary>
/// Hesap planı soy ağacı düğümü. Sanal (yapay/synthetic) düğümler bir
/// <see cref="ErpGlAccount"/> kaydına bağlı değildir; yalnız alt hesap koduna
/// ön eklenen üst düzey kodlardan türetilir. Örnek: <c>1.120.01.001</c> detay
/// kodu için <c>1</c> ve <c>1.120</c> sanal ağaçta gösterilir; gerçek bir
/// hesap kaydı olmadığında <see cref="IsSynthetic"/> true döner.
/// </summary>
public sealed class ErpGlAccountNode
{
    /// <summary>Hesap kodu — soy yolu.</summary>
    public required string Code { get; init; }

    /// <summary>Soy yolundaki derinlik (kök 0).</summary>
    public int Depth { get; init; }

    /// <summary>
    /// Map edilmiş hesap kaydı; kodu bir kayda denk gelen düğümde dolar. Kayıt
    /// bulunmayan ara düğüm sanal türetimle eklenir ve bu alan null kalır.
    /// </summary>
    public ErpGlAccount? Account { get; set; }

    /// <summary><c>Account is null</c> ile eşanlamlı; düğümün sanal/sentetik olup olmadığı.</summary>
    public bool IsSynthetic => Account is null;

    /// <summary>Düğümün kendisi ve altındaki tüm düğümlerdeki kayıtlı hesap sayısı.</summary>
    public int HesapSayisi { get; internal set; }

    /// <summary>Çocuk düğümler; <see cref="ErpGlAccountTree.Build"/> hazırlar.</summary>
    public List<ErpGlAccountNode> Children { get; } = [];
}

/// <summary>
/// Hesap planındaki düz listeyi ağaca dönüştürür: kodun soy yolu üretimi ve
/// kodun değer-grubu bölünmesiyle deterministik sıralama. Çekirdek kodu
/// noktalı ve değer-gruplu varsayar.
/// </summary>
public static class ErpGlAccountTree
{
    /// <summary>
    /// Hesap planından ağaç kurar; her kayıt yalnız kendi tam koduna eşlenir,
    /// üst düzeyler soy yolu olarak sanal türetilir. Aynı kod birden çok
    /// kayıtta varsa sonuncusu tutulur.
    /// </summary>
    public static IReadOnlyList<ErpGlAccountNode> Build(
        IEnumerable<ErpGlAccount> accounts)
    {
        ArgumentNullException.ThrowIfNull(accounts);

        var roots = new List<ErpGlAccountNode>();
        var index = new Dictionary<string, ErpGlAccountNode>(StringComparer.Ordinal);

        foreach (var account in accounts)
        {
            if (account is null || string.IsNullOrWhiteSpace(account.Code)) continue;
            // Every prefix of the path gets a node. Prefixes with no account of their own stay
            // synthetic with Account null.
            var path = AncestorPath(account.Code);
            if (path.Count == 0) continue;
            var siblings = roots;
            ErpGlAccountNode? node = null;
            for (var i = 0; i < path.Count; i++)
            {
                var code = path[i];
                // Lookups use ordinal keys, so a prefix shared by several accounts maps to one
                // node and is never added to its siblings twice.
                if (!index.TryGetValue(code, out var existing))
                {
                    existing = new ErpGlAccountNode
                    {
                        Code = code,
                        Depth = i,
                    };
                    index[code] = existing;
                    siblings.Add(existing);
                }
                siblings = existing.Children;
                node = existing;
            }
            // node is always non-null here: path.Count > 0 guarantees at least
            // one iteration of the loop above (see `if (path.Count == 0) continue;`).
            node!.Account = account;
        }

        // Nodes are created in input order, so sorting happens before counting to make the output
        // independent of that order.
        Sort(roots);
        foreach (var root in roots) Count(root);
        return roots;
    }

    /// <summary>
    /// Kodun üst düzeylerini soy yolu olarak döker: ilk segmentin her rakam
    /// öneki ayrı bir düzeydir, sonraki segmentler <c>"."</c> ile eklenir —
    /// <c>"120.01.001"</c> → <c>["1", "12", "120", "120.01", "120.01.001"]</c>.
    /// Boş segmentler atlanır. Boş/boşluk → boş liste.
    /// </summary>
    public static IReadOnlyList<string> AncestorPath(string? code)
    {
        var path = new List<string>();
        if (string.IsNullOrWhiteSpace(code)) return path;
        var parts = code.Trim().Split('.');
        var root = parts[0];
        if (root.Length == 0) return path;
        // Each digit prefix of the first segment becomes its own level, e.g. "120" gives "1",
        // "12", "120".
        for (var i = 1; i <= root.Length; i++)
            path.Add(root[..i]);
        var cur = root;
        for (var i = 1; i < parts.Length; i++)
        {
            // An empty segment (e.g. "1..120") is skipped rather than turned
            // into a bogus hierarchy level.
            var seg = parts[i];
            if (seg.Length == 0) continue;
            cur += "." + seg;
            path.Add(cur);
        }
        return path;
    }

    /// <summary>
    /// Noktalı kodları segment segment karşılaştırır, ortak segmentler eşitse
    /// daha az segmentli kod önce gelir — tam deterministik (aynı girdi aynı
    /// sıra, ortam kültüründen bağımsız). İki segment de sayıysa numerik
    /// karşılaştırılır; numerik eşitse ordinal tiebreak yapılır; aksi halde
    /// ordinal karşılaştırılır. <c>null</c> argüman atılan istisna:
    /// <see cref="ArgumentNullException"/>.
    /// </summary>
    public static int CompareCodes(string a, string b)
    {
        ArgumentNullException.ThrowIfNull(a);
        ArgumentNullException.ThrowIfNull(b);
        var pa = a.Split('.');
        var pb = b.Split('.');
        var n = Math.Min(pa.Length, pb.Length);
        for (var i = 0; i < n; i++)
        {
            // Comparing segment by segment keeps "1.9" before "1.10", which a plain string compare
            // would reverse.
            var c = CompareSegment(pa[i], pb[i]);
            if (c != 0) return c;
        }
        // When one code is a prefix of the other, the shorter one sorts first, so a parent
        // precedes its children.
        return pa.Length.CompareTo(pb.Length);
    }

    private static int CompareSegment(string a, string b)
    {
        // Segments are only compared numerically when both parse as long. Overflowing or
        // non-numeric segments fall back to ordinal order.
        if (long.TryParse(a, out var na) && long.TryParse(b, out var nb))
        {
            var c = na.CompareTo(nb);
            // "01" and "1" are numerically equal. The ordinal tiebreak puts "01" first so the
            // order stays total.
            return c != 0 ? c : string.CompareOrdinal(a, b);
        }
        return string.CompareOrdinal(a, b);
    }

    private static void Sort(List<ErpGlAccountNode> nodes)
    {
        nodes.Sort((a, b) => CompareCodes(a.Code, b.Code));
        // The sort recurses into every level, so children are ordered by the same rule as roots.
        foreach (var n in nodes) Sort(n.Children);
    }

    private static int Count(ErpGlAccountNode node)
    {
        // Synthetic nodes add nothing themselves. HesapSayisi only counts real accounts, the
        // node's own plus those in its subtree.
        var count = node.Account is not null ? 1 : 0;
        foreach (var child in node.Children) count += Count(child);
        node.HesapSayisi = count;
        return count;
    }
}
