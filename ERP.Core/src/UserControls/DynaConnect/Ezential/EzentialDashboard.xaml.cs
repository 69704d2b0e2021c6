/*
 * Code-behind for the Ezential dashboard control. It creates a dedicated view model, sets it as
 * the data context, and only then builds the markup.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.DynaConnect.Ezential;

namespace ERP.Core.UserControls.DynaConnect.Ezential
{
    /// <summary>
    /// Interaction logic for EzentialDashboard.xaml
    /// </summary>
    public partial class EzentialDashboard : UserControl
    {
        public EzentialDashboard()
        {
            // The view model is created per control instance, so its data lives as long as this
            // dashboard and is not shared.
            DataContext = new EzentialDashboardViewModel();  

            InitializeComponent(); 
        }
    }
}
