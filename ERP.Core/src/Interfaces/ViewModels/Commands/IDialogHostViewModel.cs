namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IDialogHostViewModel" />.
    /// </summary>
    public interface IDialogHostViewModel
    {
        /// <summary>
        /// Gets the ShowDialogCommand.
        /// </summary>
        DelegateCommand ShowDialogCommand { get; }

        /// <summary>
        /// The CanShowDialog.
        /// </summary>
        /// <param name="param">The param<see cref="object"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanShowDialog(object param);

        /// <summary>
        /// The ShowDialog.
        /// </summary>
        /// <param name="param">The param<see cref="object"/>.</param>
        void ShowDialog(object param);
    }
}
