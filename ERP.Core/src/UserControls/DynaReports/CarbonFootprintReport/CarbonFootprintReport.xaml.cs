/*
 * A report control that implements DynaUserControl. Before loading its XAML, it sets its data
 * context to a CarbonFootprintReportViewModel constructed with "CFR".
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.CarbonFootprintReport
{
    /// <summary>
    /// Interaction logic for CarbonFootprintReport.xaml
    /// </summary>
    public partial class CarbonFootprintReport : UserControl, DynaUserControl
    {
        public CarbonFootprintReport()
        {
            this.DataContext = new CarbonFootprintReportViewModel("CFR");
            InitializeComponent();
        }
    }
}
