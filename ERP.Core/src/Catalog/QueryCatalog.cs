using System.Text.Json.Serialization;

namespace ERP.Core.Catalog;

/// <summary>
/// Doğrulanmış sorgu kataloğu: catalog_id, version, created_utc, queries[] (id, version, sql,
/// params, max_rows) ve hash alanları.
/// </summary>
public sealed record QueryCatalog(
    [property: JsonPropertyName("catalog_id")] string CatalogId,
    [property: JsonPropertyName("version")] int Version,
    [property: JsonPropertyName("created_utc")] DateTimeOffset CreatedUtc,
    [property: JsonPropertyName("queries")] IReadOnlyList<CatalogQuery> Queries,
    [property: JsonPropertyName("hash")] string Hash)
{
    /// <summary>
    /// Query ids are case-sensitive, unlike parameter names; a null id from the builder becomes ""
    /// and matches nothing.
    /// </summary>
    public CatalogQuery? Find(string queryId) =>
        Queries.FirstOrDefault(q => string.Equals(q.Id, queryId, StringComparison.Ordinal));
}

public sealed record CatalogQuery(
    [property: JsonPropertyName("id")] string Id,
    [property: JsonPropertyName("version")] int Version,
    [property: JsonPropertyName("sql")] string Sql,
    [property: JsonPropertyName("params")] IReadOnlyDictionary<string, CatalogParamType> Parameters,
    [property: JsonPropertyName("max_rows")] int? MaxRows)
{
    /// <summary><c>{P}</c> (dönem öneki) kullanıyor mu — periodNo zorunluluğu.</summary>
    public bool UsesPeriod => Sql.Contains("{P}", StringComparison.Ordinal);
}
