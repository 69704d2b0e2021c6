/*
 * Loads the layout of a WPF user control that also implements DynaUserControl. The constructor
 * does nothing beyond loading the XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.BomRoutingMaterialsReports
{
    /// <summary>
    /// Interaction logic for BomRoutingMaterialsReportWindowActions.xaml
    /// </summary>
    public partial class BomRoutingMaterialsReportWindowActions : UserControl, DynaUserControl
    {
        public BomRoutingMaterialsReportWindowActions()
        {
            InitializeComponent();
        }
    }
}
