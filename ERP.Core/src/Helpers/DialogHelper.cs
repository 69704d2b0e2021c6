namespace ERP.Core.Helpers
{
    /// <summary>
    /// The dialogs a view offers, handed on by an <see cref="Interfaces.IDialogProvider" />.
    /// </summary>
    public class DialogHelper
    {
    }
}
