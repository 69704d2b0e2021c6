using SAPBusinessObjects.WPF.Viewer;

namespace ERP.Core.Interfaces.ViewModels
{
    /// <summary>
    /// Defines the <see cref="ICrystalViewerViewModel" />.
    /// </summary>
    public interface ICrystalViewerViewModel
    {
        /// <summary>
        /// Gets or sets the CrystalReportsViewer.
        /// </summary>
        CrystalReportsViewer CrystalReportsViewer { get; set; }

        /// <summary>
        /// The InitializeViewModel.
        /// </summary>
        void InitializeViewModel();
    }
}
