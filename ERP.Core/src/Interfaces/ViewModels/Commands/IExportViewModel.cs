using ERP.Database;

namespace ERP.Core.Interfaces.ViewModels.Commands
{
    /// <summary>
    /// Defines the <see cref="IExportViewModel{EntityModel, Entity}" />.
    /// </summary>
    /// <typeparam name="EntityModel"></typeparam>
    /// <typeparam name="Entity"></typeparam>
    public interface IExportViewModel<EntityModel, Entity>
        where EntityModel : class
        where Entity : BaseEntity
    {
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
        /// Gets the ExportCommand.
        /// </summary>
        DelegateCommand ExportCommand { get; }

        /// <summary>
        /// The CanExport.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        bool CanExport();

        /// <summary>
        /// The Export.
        /// </summary>
        void Export();
    }
}
