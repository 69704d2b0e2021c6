namespace ERP.Core;

/// <summary>
/// Identifica el tipo de cambio realizado a un detalle del documento
/// </summary>
public enum DetailChangeType
{
    /// <summary>
    /// Added, Removed and Updated take the values 0, 1 and 2 in declaration order.
    /// </summary>
    Added,
    Removed,
    Updated
}
