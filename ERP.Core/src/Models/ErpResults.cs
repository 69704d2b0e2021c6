namespace ERP.Core.Models;

/// <summary>
/// Added, Updated and Deleted describe a write; Read describes a lookup.
/// </summary>
public enum ErpResultKind
{
    /// <summary>
    /// No kind given: a result built without one.
    /// </summary>
    None = -1,
    Unknown = None,
    Read = 0,
    Added = 1,
    Updated = 2,
    Deleted = 3,
    Unchanged = 4,
    ErrorOccurred = 5
}
