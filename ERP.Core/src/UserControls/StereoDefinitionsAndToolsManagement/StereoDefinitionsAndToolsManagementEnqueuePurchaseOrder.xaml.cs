/*
 * Shows the caller's collection of unavailable stereo definitions and tools through a view model
 * built from it, which becomes the data context, and cancels the grid's cell edits as they end.
 */
using ERP.Core.ViewModels;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionsAndToolsManagement
{
    /// <summary>
    /// Interaction logic for StereoDefinitionsAndToolsManagementEnqueuePurchaseOrder.xaml
    /// </summary>
    public partial class StereoDefinitionsAndToolsManagementEnqueuePurchaseOrder : UserControl
    {
        public StereoDefinitionsAndToolsManagementEnqueuePurchaseOrder(ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.UnavailableStereoDefinitionAndTool> purchaseOrderRows)
        {
            // Assigned before InitializeComponent, so the XAML bindings find this view model as
            // soon as they attach.
            DataContext = new StereoDefinitionsAndToolsManagementEnqueuePurchaseOrderViewModel(purchaseOrderRows);
            InitializeComponent();
        }

        private void StereoDefinitionsAndToolsManagementEnqueuePurchaseOrderDynaGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancels every edit-ending event on the grid, whatever the cell or the edit action.
            e.Cancel = true;
        }
    }
}
