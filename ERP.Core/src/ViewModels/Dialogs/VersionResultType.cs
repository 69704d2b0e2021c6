namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// The answer to the duplicate-or-new-version prompt.
    /// Abort comes first, so a dialog closed without an answer reads as Abort.
    /// </summary>
    public enum VersionResultType
    {
        Abort,
        Version,
        NewVersion,
        Duplicate
    }
}
