// Stand-in for MahApps.Metro's dialog results and styles, which NuGet does not serve here.
namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>The button a message dialog was closed with.</summary>
    public enum MessageDialogResult
    {
        Canceled = -1,
        Negative = 0,
        Affirmative = 1,
    }

    /// <summary>The buttons a message dialog shows.</summary>
    public enum MessageDialogStyle
    {
        Affirmative = 0,
        AffirmativeAndNegative = 1,
    }
}
