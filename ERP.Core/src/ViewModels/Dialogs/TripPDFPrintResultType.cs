namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// The answer to the trip PDF choice.
    /// Abort comes first, so a dialog closed without an answer reads as Abort.
    /// </summary>
    public enum TripPDFPrintResultType
    {
        Abort,
        Trip,
        TripClosed,
        TripDocument
    }
}
