namespace ERP.Core.Interfaces.ViewModels
{
    /// <summary>
    /// Defines the <see cref="ISendableViewModel" />.
    /// </summary>
    public interface ISendableViewModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsSendEnabled.
        /// </summary>
        bool IsSendEnabled { get; set; }

        /// <summary>
        /// Gets the SendCommand.
        /// </summary>
        DelegateCommand SendCommand { get; }

        /// <summary>
        /// The CanSend.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanSend();

        /// <summary>
        /// The Send.
        /// </summary>
        void Send();
    }
}
