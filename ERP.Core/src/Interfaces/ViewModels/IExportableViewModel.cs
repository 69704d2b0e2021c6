namespace ERP.Core.Interfaces.ViewModels
{
    /// <summary>
    /// Defines the <see cref="IExportableViewModel" />.
    /// </summary>
    public interface IExportableViewModel
    {
        /// <summary>
        /// Gets a value indicating whether IsExportEnabled.
        /// </summary>
        bool IsExportEnabled { get; }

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
