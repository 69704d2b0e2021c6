/*
 * Wraps one row of named cell values as a read-only dictionary whose column lookups ignore case,
 * and converts cells to requested types.
 */
using System.Collections;
using System.Globalization;

namespace ERP.Core.Models;

public sealed class ErpRow : IReadOnlyDictionary<string, object?>
{
    private readonly Dictionary<string, object?> _cells;

    public ErpRow(IDictionary<string, object?> cells)
    {
        ArgumentNullException.ThrowIfNull(cells);
        // Copies the input, so later changes to the caller's dictionary don't show here; keys
        // differing only in case make this constructor throw.
        _cells = new Dictionary<string, object?>(cells, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Throws KeyNotFoundException for an unknown column, unlike GetAs.
    /// </summary>
    public object? this[string columnName] => _cells[columnName];
    public IEnumerable<string> Keys => _cells.Keys;
    public IEnumerable<object?> Values => _cells.Values;
    public int Count => _cells.Count;
    public bool ContainsKey(string columnName) => _cells.ContainsKey(columnName);

    public bool TryGetValue(string columnName, out object? value) => _cells.TryGetValue(columnName, out value);

    public T? GetAs<T>(string columnName)
    {
        // A missing column, null or DBNull gives default(T).
        if (!_cells.TryGetValue(columnName, out var raw) || raw is null or DBNull)
            return default;

        if (raw is T typed) return typed;
        // Converts with the invariant culture to the nullable's underlying type; for example,
        // "3.5" read as decimal? becomes 3.5m.
        return (T)Convert.ChangeType(raw, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
    }

    public IEnumerator<KeyValuePair<string, object?>> GetEnumerator() => _cells.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
