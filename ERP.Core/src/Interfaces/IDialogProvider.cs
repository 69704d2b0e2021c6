using ERP.Core.Helpers;

namespace ERP.Core.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IDialogProvider" />.
    /// </summary>
    public interface IDialogProvider
    {
        /// <summary>
        /// Gets the DialogHelper.
        /// </summary>
        DialogHelper DialogHelper { get; }
    }
}
