using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// Exports the labels of a deposit location's pallets to PDF.
    /// </summary>
    public partial class PalletLabelsExport : UserControl
    {
        /// <summary>
        /// Leaves DataContext unset; the caller hands in the export view model.
        /// </summary>
        public PalletLabelsExport()
        {
            InitializeComponent();
        }
    }
}
