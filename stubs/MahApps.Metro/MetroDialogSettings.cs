// Stand-in for MahApps.Metro.Controls.Dialogs.MetroDialogSettings, which NuGet does not serve here: button texts and the cancel result of a dialog.
namespace MahApps.Metro.Controls.Dialogs
{
    public class MetroDialogSettings
    {
        public string AffirmativeButtonText { get; set; } = "OK";

        public string NegativeButtonText { get; set; } = "Cancel";

        /// <summary>What a dialog closed without a button (Esc, the window's close box) returns.</summary>
        public MessageDialogResult DialogResultOnCancel { get; set; } = MessageDialogResult.Canceled;
    }
}
