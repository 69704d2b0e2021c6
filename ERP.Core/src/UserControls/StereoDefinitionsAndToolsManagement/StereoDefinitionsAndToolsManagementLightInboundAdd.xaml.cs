/*
 * Builds a view model from the caller's pending purchase order rows and database context, and
 * makes it the data context before the XAML loads; the control has no other logic.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionsAndToolsManagement
{
    /// <summary>
    /// Interaction logic for StereoDefinitionsAndToolsManagementLightInboundAdd.xaml
    /// </summary>
    public partial class StereoDefinitionsAndToolsManagementLightInboundAdd : UserControl
    {
        public StereoDefinitionsAndToolsManagementLightInboundAdd(ObservableCollection<StereoDefinitionsAndToolsManagementViewModel.PendantPurchaseOrderRow> purchaseOrderRows, ErpDatabaseContainer dbContext)
        {
            // Both arguments pass unchanged to the view model, and the control keeps no other
            // reference to them.
            DataContext = new StereoDefinitionsAndToolsManagementLightInboundAddViewModel(purchaseOrderRows, dbContext);
            InitializeComponent();
        }
    }
}
