using System.Data;
using System.Text.Json;

namespace ERP.Core.Data;

/// <summary>
/// SqlClient/MySqlConnector'dan bagimsiz, tedarikci-agnostik parametre kaydi.
/// </summary>
public sealed record ErpSqlParameter
{
    public required string Name { get; init; }
    public required object Value { get; init; }
    public DbType? DbType { get; init; }
    public int? Size { get; init; }
    public ParameterDirection Direction { get; init; } = ParameterDirection.Input;

    /// <summary>
    /// Value is required and never null: a null or JSON-null input becomes DBNull.Value, so the
    /// provider always gets a value it can send as SQL NULL.
    /// </summary>
    public static ErpSqlParameter Of(string name, object? value, DbType? dbType = null, int? size = null)
        => new() { Name = name, Value = Normalize(value) ?? DBNull.Value, DbType = dbType, Size = size };

    /// <summary>
    /// System.Text.Json, object-tipli alanlarda degeri kendi JsonElement'ine sarar. Donusum burada
    /// yapilir ki DbParameter katmani degerin kaynagini bilmeden (string/sayi/bool/null) dogru tipi
    /// secebilsin.
    /// </summary>
    private static object? Normalize(object? value) => value switch
    {
        JsonElement el => el.ValueKind switch
        {
            JsonValueKind.String => el.GetString(),
            JsonValueKind.Number => el.TryGetInt64(out var l) ? l :
                                    el.TryGetDecimal(out var d) ? d :
                                    el.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.Undefined or JsonValueKind.Null => null,
            _ => el.GetRawText(), // dizi/nesne
        },
        _ => value,
    };
}
