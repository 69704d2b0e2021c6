namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// The answer to the order confirmation or pro forma print prompt.
    /// Abort comes first, so a dialog closed without an answer reads as Abort.
    /// </summary>
    public enum PrintResultType
    {
        Abort,
        Normal,
        OrderConfirmation,
        OrderConfirmationInternal,
        ProForma
    }
}
