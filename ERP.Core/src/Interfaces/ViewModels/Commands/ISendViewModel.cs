namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="ISendViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface ISendViewModel<EntityModel, Entity>
    {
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

        /// <summary>
        /// Gets the CancelCommand.
        /// </summary>
        DelegateCommand CancelCommand { get; }

        /// <summary>
        /// The CanCancel.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanCancel();

        /// <summary>
        /// The Cancel.
        /// </summary>
        void Cancel();

        /// <summary>
        /// Gets or sets the Model.
        /// </summary>
        EntityModel Model { get; set; }
    }
}
