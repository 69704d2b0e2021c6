/*
 * Shows unavailable stereo definitions and tools through a purchase order view model built from
 * the caller's collection, and cancels the grid's cell edits as they end, just as the enqueue
 * purchase order control does.
 */
using ERP.Core.ViewModels;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionsAndToolsManagement
{
    /// <summary>
    /// Interaction logic for StereoDefinitionsAndToolsManagementLightPurchaseOrder.xaml
    /// </summary>
    public partial class StereoDefinitionsAndToolsManagementLightPurchaseOrder : UserControl
    {
        public StereoDefinitionsAndToolsManagementLightPurchaseOrder(ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.UnavailableStereoDefinitionAndTool> purchaseOrderRows)
        {
            // Set ahead of InitializeComponent so the bindings see the view model from the start.
            DataContext = new StereoDefinitionsAndToolsManagementLightPurchaseOrderViewModel(purchaseOrderRows);
            InitializeComponent();
        }

        private void StereoDefinitionsAndToolsManagementLightPurchaseOrderDynaGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            // Cancelled for any cell and either edit action.
            e.Cancel = true;
        }
    }
}
