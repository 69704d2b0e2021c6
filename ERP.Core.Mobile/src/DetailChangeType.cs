namespace ERP.Core.Mobile
{
    /// <summary>
    /// What happened to a document detail line (see DetailChangedEventArgs).
    /// </summary>
    public enum DetailChangeType
    {
        Added,
        Removed,
        Updated
    }
}
