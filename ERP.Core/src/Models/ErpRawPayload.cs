/*
 * Describes an untyped backend call by operation, mode, JSON or XML payload and filter.
 */
namespace ERP.Core.Models;

public enum ErpRawMode { Get, List, Save, Command }

public sealed record ErpRawPayload
{
    public required string Operation { get; init; }
    /// <summary>
    /// Required but nullable, so callers must set it explicitly even when it is null.
    /// </summary>
    public required int? DataType { get; init; }
    public ErpRawMode Mode { get; init; } = ErpRawMode.Command;
    public string? PayloadJson { get; init; }
    public string? PayloadXml { get; init; }
    public IReadOnlyDictionary<string, object?> Filter { get; init; } = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
}
