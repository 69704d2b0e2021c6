/*
 * Code-behind for a SAP dashboard control. It creates its own view model and makes it the data
 * context before the markup loads.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaConnect.SAP;
using ERP.Core.UserControls.Styles.Components;

namespace ERP.Core.UserControls.DynaConnect.ApiSAP
{
    /// <summary>
    /// Interaction logic for SAPDashboard.xaml
    /// </summary>
    public partial class SAPDashboard : UserControl
    {
        public SAPDashboard()
        {
            // Setting the data context before InitializeComponent lets the bindings created while
            // the markup loads resolve against this view model straight away.
            DataContext = new SAPDashboardViewModel();

            InitializeComponent();
        }
    }
}
