namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// The answer to the internal or external purchase order print choice.
    /// Abort comes first, so a dialog closed without an answer reads as Abort.
    /// </summary>
    public enum PurchaseOrderPrintType
    {
        Abort,
        Internal,
        External
    }
}
