/*
 * Turns UTF-8 catalog JSON into a QueryCatalog, and reports every format problem as a
 * CatalogException with the format-invalid code. Parse checks the root fields, passes each element
 * of "queries" to ParseQuery, and rejects repeated query ids. ParseQuery checks the id, version,
 * SQL placeholders, parameter names and types, and maxRows. Each check stops at the first problem
 * it finds. The returned catalog also carries a SHA-256 hash of the exact input bytes.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ERP.Core.Catalog;

/// <summary>Katalog ayristiricisi: kok JSON nesnesi, bos olmayan «queries» dizisi; sorgu alanlari
/// «id», «version», «sql», «parameters», «maxRows».</summary>
public static partial class QueryCatalogParser
{
    public static QueryCatalog Parse(byte[] utf8)
    {
        // A null array throws ArgumentNullException, not CatalogException.
        ArgumentNullException.ThrowIfNull(utf8);
        JsonDocument doc;
        try
        {
            doc = JsonDocument.Parse(utf8);
        }
        catch (JsonException ex)
        {
            // Malformed JSON is reported under the same format code as every other failure, and
            // the JSON parser's message is kept.
            throw Fail($"JSON cozulemedi: {ex.Message}");
        }

        // Disposing the document returns its pooled buffers, so every value is read out as a
        // string or int before this block ends.
        using (doc)
        {
            var root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
                throw Fail("Kok JSON nesnesi olmali.");
            var catalogId = RequiredString(root, "catalogId");
            if (!IsValidCatalogId(catalogId))
                throw Fail($"Gecersiz catalogId: '{catalogId}'.");
            var version = RequiredInt(root, "version");
            if (version < 1)
                throw Fail("version en az 1 olmali.");
            // A createdUtc value without an offset is read as UTC; a value with an offset keeps
            // it.
            if (!DateTimeOffset.TryParse(
                    RequiredString(root, "createdUtc"), CultureInfo.InvariantCulture,
                    DateTimeStyles.AssumeUniversal, out var created))
                throw Fail("createdUtc ISO tarih olmali.");
            if (!root.TryGetProperty("queries", out var queries) ||
                queries.ValueKind != JsonValueKind.Array || queries.GetArrayLength() == 0)
                throw Fail("queries bos olmayan dizi olmali.");

            // Ids compare without regard to case, so "top_items" after "Top_Items" counts as a
            // duplicate.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var list = new List<CatalogQuery>(queries.GetArrayLength());
            foreach (var q in queries.EnumerateArray())
            {
                var query = ParseQuery(q);
                if (!seen.Add(query.Id))
                    throw Fail($"Yinelenen sorgu kimligi: '{query.Id}'.");
                list.Add(query);
            }

            // The hash covers the raw bytes, so reformatting the same catalog changes it.
            return new QueryCatalog(catalogId, version, created, list,
                Convert.ToHexStringLower(SHA256.HashData(utf8)));
        }
    }

    private static CatalogQuery ParseQuery(JsonElement q)
    {
        if (q.ValueKind != JsonValueKind.Object)
            throw Fail("Sorgu JSON nesnesi olmali.");
        var id = RequiredString(q, "id");
        if (!QueryIdPattern().IsMatch(id))
            throw Fail($"Gecersiz sorgu kimligi: '{id}'.");
        var version = RequiredInt(q, "version");
        if (version < 1)
            throw Fail($"{id}: version en az 1 olmali.");
        var sql = RequiredString(q, "sql");
        if (string.IsNullOrWhiteSpace(sql))
            throw Fail($"{id}: sql bos.");
        // Yer tutuculari yalniz {P} ve {F}; bunun disindaki bilinmeyen yer tutucu (ornegin {XYZ})
        // katalog/yayin zamaninda REDDEDILIR — calisma zamanina kacmaz; dengesiz suslu (ornegin {F) de reddedilir.
        foreach (Match m in PlaceholderPattern().Matches(sql))
        {
            // Each brace pair must be exactly {P} or {F}, so "{p}" fails here, and so does
            // "{{P}}", which matches as "{{P}".
            if (m.Value is not ("{P}" or "{F}"))
                throw Fail($"{id}: bilinmeyen yer tutucu '{m.Value}' (yalniz {{P}} ve {{F}}).");
        }
        // This catches braces the regex cannot pair, such as "{F". After both placeholders are
        // removed, any leftover brace fails, even one inside a SQL string literal.
        if (sql.Replace("{P}", string.Empty, StringComparison.Ordinal)
               .Replace("{F}", string.Empty, StringComparison.Ordinal).AsSpan().IndexOfAny('{', '}') >= 0)
            throw Fail($"{id}: dengesiz suslu parantez (yalniz {{P}} ve {{F}} yer tutuculari).");

        // Parameter names compare without regard to case, so "from" and "From" in one object fail
        // as duplicates.
        var parameters = new Dictionary<string, CatalogParamType>(StringComparer.OrdinalIgnoreCase);
        if (q.TryGetProperty("parameters", out var ps))
        {
            if (ps.ValueKind != JsonValueKind.Object)
                throw Fail($"{id}: parameters nesne olmali.");
            foreach (var p in ps.EnumerateObject())
            {
                if (!ParamNamePattern().IsMatch(p.Name))
                    throw Fail($"{id}: gecersiz parametre adi '{p.Name}'.");
                // A value that is not a JSON string fails before TryParse is reached.
                if (p.Value.ValueKind != JsonValueKind.String ||
                    !CatalogParamType.TryParse(p.Value.GetString(), out CatalogParamType t))
                    throw Fail($"{id}: '{p.Name}' icin bilinmeyen tip.");
                if (!parameters.TryAdd(p.Name, t))
                    throw Fail($"{id}: yinelenen parametre '{p.Name}'.");
            }
        }

        // When maxRows is absent it stays null.
        int? maxRows = null;
        if (q.TryGetProperty("maxRows", out var mr))
        {
            // Zero, negative numbers, fractions, quoted numbers and values beyond the Int32 range
            // all fail.
            if (mr.ValueKind != JsonValueKind.Number || !mr.TryGetInt32(out var n) || n < 1)
                throw Fail($"{id}: maxRows pozitif tamsayi olmali.");
            maxRows = n;
        }

        return new CatalogQuery(id, version, sql, parameters, maxRows);
    }

    /// <summary>
    /// A null id returns false instead of throwing.
    /// </summary>
    public static bool IsValidCatalogId(string? id) => id is not null && CatalogIdPattern().IsMatch(id);

    private static string RequiredString(JsonElement o, string name)
    {
        if (!o.TryGetProperty(name, out var v) || v.ValueKind != JsonValueKind.String)
            throw Fail($"'{name}' metin alani eksik.");
        return v.GetString()!;
    }

    private static int RequiredInt(JsonElement o, string name)
    {
        // A number such as 1.5 or 3e10 fails TryGetInt32 and is reported as a missing field.
        if (!o.TryGetProperty(name, out var v) || v.ValueKind != JsonValueKind.Number || !v.TryGetInt32(out var n))
            throw Fail($"'{name}' tamsayi alani eksik.");
        return n;
    }

    /// <summary>
    /// This only builds the exception; each caller throws it. The code string equals
    /// CatalogErrorCodes.FormatInvalid.
    /// </summary>
    private static CatalogException Fail(string message) => new CatalogException("catalog_format_invalid", message);

    /// <summary>
    /// Lowercase letters, digits and hyphens, 1 to 64 characters, with no hyphen at either end:
    /// "sales-2" passes, while "-sales" and "Sales" fail.
    /// </summary>
    [GeneratedRegex("^[a-z0-9](?:[a-z0-9-]{0,62}[a-z0-9])?$")]
    private static partial Regex CatalogIdPattern();
    /// <summary>
    /// Letters, digits and underscores, 1 to 64 characters, ending in a letter or digit: "top_10"
    /// passes, "top_" fails.
    /// </summary>
    [GeneratedRegex("^[A-Za-z0-9_]{0,63}[A-Za-z0-9]$")]
    private static partial Regex QueryIdPattern();
    /// <summary>
    /// Starts with a letter or underscore and is 1 to 64 characters long in total.
    /// </summary>
    [GeneratedRegex("^[A-Za-z_][A-Za-z0-9_]{0,63}$")]
    private static partial Regex ParamNamePattern();
    /// <summary>
    /// Matches from an opening brace to the nearest closing brace; an opening brace with no closing
    /// brace yields no match.
    /// </summary>
    [GeneratedRegex(@"\{[^}]*\}")]
    private static partial Regex PlaceholderPattern();
}
