/*
 * Gives each ExpectedProductionReport control a new ExpectedProductionReportViewModel, created
 * from a fixed string, as the binding source for its XAML.
 */
using ERP.Core.ViewModels.DynaReports.ExpectedProductionReport;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.ExpectedProductionReport
{
    /// <summary>
    /// Interaction logic for ExpectedProductionReport.xaml
    /// </summary>
    public partial class ExpectedProductionReport : UserControl
    {
        public ExpectedProductionReport()
        {
            // Assigned before InitializeComponent, so the bindings resolve against it when the
            // XAML loads.
            this.DataContext = new ExpectedProductionReportViewModel("EPR");

            InitializeComponent();
        }
    }
}
