/*
 * Builds executable SQL and typed parameters from a catalog query. Build finds the query by exact
 * id and checks the firm and period numbers. It then fills the {P} and {F} table prefixes and
 * checks the caller's parameters against the catalog definitions. Each value is converted through
 * ConvertValue, and the catalog and request row limits are combined into one cap. Every validation
 * failure surfaces as a CatalogException.
 */
using System.Globalization;
using System.Text.Json;
using ERP.Core.Data;

namespace ERP.Core.Catalog;

/// <summary>
/// Katalog sorgusunu parametrelerle tam SQL'e çevirir: <c>{F}</c> → firma öneki,
/// <c>{P}</c> → dönem öneki (katalogda varsa DIŞARIDAN verilen <c>periodNo</c> ile).
/// SQL'de ham literal YOK: değerler parametre olarak bağlanır; her değer katalogdaki tipine
/// göre denetlenir.
/// </summary>
public static class CatalogSqlBuilder
{
    /// <summary>
    /// Dates are accepted only in the dashed year-month-day form or the compact eight-digit form;
    /// any other layout fails the parameter.
    /// </summary>
    private static readonly string[] DateFormats = ["yyyy-MM-dd", "yyyyMMdd"];

    /// <exception cref="CatalogException">Bilinmeyen sorgu / parametre uyumsuzlugu
    /// (<c>catalog_query_unknown</c>, <c>catalog_param_invalid</c>).</exception>
    public static CatalogSqlBuildResult Build(
        QueryCatalog catalog,
        string queryId,
        int firmNo,
        int? periodNo,
        IReadOnlyDictionary<string, object?>? parameters,
        int? requestMaxRows)
    {
        ArgumentNullException.ThrowIfNull(catalog);

        var query = catalog.Find(queryId ?? "")
            ?? throw new CatalogException("catalog_query_unknown",
                $"Katalogda sorgu yok: '{queryId}' ({catalog.CatalogId}@{catalog.Version}).");

        if (firmNo is < 1 or > 999)
        {
            throw Param($"firmNo 1-999 olmali.");
        }

        // For example, firmNo 7 yields "LG_007_"; the three-digit padding fits the 1-999 range
        // checked above.
        var prefix = "LG_" + firmNo.ToString("000", CultureInfo.InvariantCulture) + "_";
        var sql = query.Sql;
        // When the SQL has no {P}, periodNo is never inspected, so even an out-of-range or null
        // value passes.
        if (query.UsesPeriod)
        {
            if (periodNo is null or < 1 or > 99)
            {
                throw Param("periodNo 1-99 olmali (sorgu donem tablosu kullaniyor).");
            }

            // The period prefix extends the firm prefix, so firm 7 and period 3 give "LG_007_03_".
            sql = sql.Replace("{P}",
                prefix + periodNo.Value.ToString("00", CultureInfo.InvariantCulture) + "_",
                StringComparison.Ordinal);
        }
        sql = sql.Replace("{F}", prefix, StringComparison.Ordinal);

        var given = parameters ?? new Dictionary<string, object?>();
        // Keys differing only in case, such as "Material" and "material", count as duplicates and
        // are rejected. Unknown keys are rejected too, so each given key matches exactly one
        // catalog parameter.
        var givenNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var key in given.Keys)
        {
            if (!givenNames.Add(key))
            {
                throw Param($"Parametre iki kez verildi: '{key}'.");
            }
            if (!query.Parameters.ContainsKey(key))
            {
                throw Param($"Katalogda tanimsiz parametre: '{key}'.");
            }
        }

        var sqlParams = new List<ErpSqlParameter>(query.Parameters.Count);
        // Every catalog parameter is required; there are no defaults, so a missing one aborts the
        // build.
        foreach (var (name, type) in query.Parameters)
        {
            // Büyük/küçük harf duyarsız eşleşme: "Material" kataloğa "material" verilebilsin.
            var giv = given.FirstOrDefault(kv =>
                string.Equals(kv.Key, name, StringComparison.OrdinalIgnoreCase));
            // When nothing matches, FirstOrDefault returns a default pair whose Key is null, which
            // is how a missing parameter is detected.
            if (giv.Key is null)
            {
                throw Param($"Eksik parametre: '{name}'.");
            }

            sqlParams.Add(ConvertValue(name, type, giv.Value));
        }

        // Null means the request sets no limit; zero or a negative value is rejected instead of
        // being treated as unlimited.
        if (requestMaxRows is < 1)
        {
            throw Param("maxRows en az 1 olmali.");
        }
        // Sorgu ve istek sınırlarından küçüğü geçerli.
        int? effectiveMaxRows = (query.MaxRows, requestMaxRows) switch
        {
            ({ } sqlMax, { } reqMax) => Math.Min(sqlMax, reqMax),
            ({ } sqlMax, null) => sqlMax,
            (null, { } reqMax) => reqMax,
            _ => null,
        };

        return new CatalogSqlBuildResult(sql, sqlParams, effectiveMaxRows, query.Id);
    }

    private static ErpSqlParameter ConvertValue(string name, CatalogParamType type, object? raw)
    {
        // Non-JSON inputs are serialized to a JsonElement so one set of kind checks covers both
        // sources; a CLR int, for example, becomes a Number element.
        var element = raw is JsonElement je ? je : JsonSerializer.SerializeToElement(raw);
        switch (type.Kind)
        {
            case CatalogParamKind.Date:
                if (element.ValueKind == JsonValueKind.String &&
                    DateTime.TryParseExact(element.GetString(), DateFormats, CultureInfo.InvariantCulture,
                        DateTimeStyles.None, out var date))
                {
                    // Only the date part is kept, and the parameter is bound as DbType.Date.
                    return ErpSqlParameter.Of(name, date.Date, System.Data.DbType.Date);
                }
                break;
            case CatalogParamKind.DateTime:
                // AdjustToUniversal turns an input with an offset or Z marker into UTC instead of
                // converting it to local time; input without either stays unspecified.
                if (element.ValueKind == JsonValueKind.String &&
                    DateTime.TryParse(element.GetString(), CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal, out var dateTime))
                {
                    return ErpSqlParameter.Of(name, dateTime, System.Data.DbType.DateTime2);
                }
                break;
            case CatalogParamKind.Int:
                // TryGetInt32 fails for fractional or out-of-range numbers, such as 1.5 or
                // 3000000000, which then fall through to the error.
                if (element.ValueKind == JsonValueKind.Number && element.TryGetInt32(out var i32))
                {
                    return ErpSqlParameter.Of(name, i32, System.Data.DbType.Int32);
                }
                break;
            case CatalogParamKind.Decimal:
                if (element.ValueKind == JsonValueKind.Number && element.TryGetDecimal(out var dec))
                {
                    return ErpSqlParameter.Of(name, dec, System.Data.DbType.Decimal);
                }
                break;
            case CatalogParamKind.Bool:
                if (element.ValueKind is JsonValueKind.True or JsonValueKind.False)
                {
                    return ErpSqlParameter.Of(name, element.GetBoolean(), System.Data.DbType.Boolean);
                }
                break;
            case CatalogParamKind.String:
                // A JSON null has ValueKind Null, not String, so it is rejected before GetString
                // is called.
                if (element.ValueKind == JsonValueKind.String &&
                    element.GetString()!.Length <= type.MaxLength)
                {
                    return ErpSqlParameter.Of(name, element.GetString(),
                        System.Data.DbType.String, type.MaxLength);
                }
                break;
        }
        // Every case that fails its check breaks to here, as does any Kind not listed.
        throw Param($"'{name}' degeri {type} tipine uymuyor.");
    }

    /// <summary>
    /// All parameter failures share the catalog_param_invalid code and differ only in the message.
    /// </summary>
    private static CatalogException Param(string message) =>
        new("catalog_param_invalid", message);
}
