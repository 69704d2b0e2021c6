/*
 * Code-behind that loads the control's XAML and supplies a handler that cancels any cell edit a
 * DataGrid starts.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogRows
{
    /// <summary>
    /// Interaction logic for FoldingCartonQualityCatalogQualityRowsEditableList.xaml
    /// </summary>
    public partial class FoldingCartonQualityCatalogQualityRowsEditableList : UserControl, DynaUserControl
    {
        public FoldingCartonQualityCatalogQualityRowsEditableList()
        {
            InitializeComponent();
        }

        private void QualityCatalogQualityRowsDynaGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Cancelling here keeps the cell from entering edit mode, so any grid wired to this
            // handler shows its rows read-only.
            e.Cancel = true;
        }
    }
}
