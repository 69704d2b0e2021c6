/*
 * Builds a view model for one product transaction row, given by its id, together with its pending
 * purchase order row and the database context, and makes it the data context before the XAML
 * loads.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionsAndToolsManagement
{
    /// <summary>
    /// Interaction logic for StereoDefinitionsAndToolsManagementLightInboundEdit.xaml
    /// </summary>
    public partial class StereoDefinitionsAndToolsManagementLightInboundEdit : UserControl
    {
        public StereoDefinitionsAndToolsManagementLightInboundEdit(int productTransactionRowId, StereoDefinitionsAndToolsManagementViewModel.PendantPurchaseOrderRow pendantPurchaseOrderRow, ErpDatabaseContainer dbContext)
        {
            // The three constructor arguments pass straight through in the same order.
            DataContext = new StereoDefinitionsAndToolsManagementLightInboundEditViewModel(productTransactionRowId, pendantPurchaseOrderRow, dbContext);
            InitializeComponent();
        }
    }
}
