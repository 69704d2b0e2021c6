// Stand-in for the sales and management web API (not in this repository): the server's data.
// Rows are kept per table as JSON objects, each stamped with the sync version of the change that
// wrote it, so a device can ask for everything or only for what changed after its version.
using System.Text.Json.Nodes;

namespace ERP.Sales.WebApi;

public sealed class SalesStore
{
    private readonly object _lock = new();
    private readonly Dictionary<string, List<(long Version, JsonObject Row)>> _tables = new(StringComparer.OrdinalIgnoreCase);
    private int _lastDocumentId;

    /// <summary>Sync version of the latest change.</summary>
    public long Version { get; private set; }

    /// <summary>
    /// Stores the rows under one new version; a row whose key matches a stored row replaces it.
    /// The key is the given fields, else "id", else "codigo".
    /// </summary>
    public long Put(string table, IEnumerable<JsonObject> rows, string[] keyFields = null)
    {
        lock (_lock)
        {
            long version = ++Version;
            var list = Table(table);
            foreach (var row in rows)
            {
                string key = KeyOf(row, keyFields);
                int index = key == null ? -1 : list.FindIndex(r => KeyOf(r.Row, keyFields) == key);
                if (index >= 0)
                    list[index] = (version, row);
                else
                    list.Add((version, row));
            }
            return version;
        }
    }

    /// <summary>Rows of a table, all of them or those changed after the given version.</summary>
    public List<JsonObject> Get(string table, long? changedAfter = null)
    {
        lock (_lock)
        {
            return Table(table).Where(r => changedAfter == null || r.Version > changedAfter)
                               .Select(r => (JsonObject)r.Row.DeepClone()).ToList();
        }
    }

    /// <summary>Latest version that changed the table (0 when it holds nothing).</summary>
    public long TableVersion(string table)
    {
        lock (_lock)
        {
            var list = Table(table);
            return list.Count == 0 ? 0 : list.Max(r => r.Version);
        }
    }

    /// <summary>
    /// Keeps a posted document and returns the id the server gives it, or null when a document of
    /// the same type and number is already kept.
    /// </summary>
    public int? AddDocument(JsonObject document)
    {
        lock (_lock)
        {
            string tipo = Text(document, "tipo"), numero = Text(document, "numero");
            if (Table("documento").Any(r => Text(r.Row, "tipo") == tipo && Text(r.Row, "numero") == numero))
                return null;
            int id = ++_lastDocumentId;
            document["idservidor"] = id;
            Table("documento").Add((++Version, document));
            return id;
        }
    }

    public static string Text(JsonObject row, string field)
    {
        var pair = row.FirstOrDefault(p => string.Equals(p.Key, field, StringComparison.OrdinalIgnoreCase));
        return pair.Value?.ToString();
    }

    private static string KeyOf(JsonObject row, string[] keyFields) =>
        keyFields is { Length: > 0 } ? string.Join("|", keyFields.Select(k => Text(row, k))) : Text(row, "id") ?? Text(row, "codigo");

    private List<(long Version, JsonObject Row)> Table(string table)
    {
        if (!_tables.TryGetValue(table, out var list))
            _tables[table] = list = new List<(long, JsonObject)>();
        return list;
    }
}
