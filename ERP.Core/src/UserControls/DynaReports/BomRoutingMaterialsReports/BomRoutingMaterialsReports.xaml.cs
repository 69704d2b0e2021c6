/*
 * A report control that implements DynaUserControl. Before its XAML loads, it binds to a
 * BomRoutingMaterialsReportViewModel constructed with the key "BRMR".
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.BomRoutingMaterialsReports
{
    /// <summary>
    /// Interaction logic for BomRoutingMaterialsReports.xaml
    /// </summary>
    public partial class BomRoutingMaterialsReports : UserControl, DynaUserControl
    {
        public BomRoutingMaterialsReports()
        {
            DataContext = new BomRoutingMaterialsReportViewModel("BRMR");
            InitializeComponent();
        }
    }
}
