namespace ERP.Core.Models;

/// <summary>
/// Added, Updated and Deleted describe a write; Read describes a lookup.
/// </summary>
public enum ErpResultKind
{
    Read = 0,
    Added = 1,
    Updated = 2,
    Deleted = 3,
    Unchanged = 4,
    ErrorOccurred = 5
}

/// <summary>
/// Format of a raw passthrough payload.
/// </summary>
public enum ErpRawMode
{
    Json = 0,
    Xml = 1
}
