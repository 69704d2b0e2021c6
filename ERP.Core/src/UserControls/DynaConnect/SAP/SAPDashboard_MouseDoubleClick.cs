/*
 * Code-behind for a SAPDashboard control in the SAP namespace, a class separate from the one in
 * ApiSAP. Its constructor creates the same kind of view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaConnect.SAP;

namespace ERP.Core.UserControls.DynaConnect.SAP
{
    /// <summary>
    /// Interaction logic for SAPDashboard.xaml
    /// </summary>
    public partial class SAPDashboard : UserControl
    {
        public SAPDashboard()
        {
            DataContext = new SAPDashboardViewModel();

            InitializeComponent();
        }
    }
}
