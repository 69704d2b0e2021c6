/*
 * Gives each ContractsReport control its own ContractsReportViewModel, built from a fixed string,
 * as the binding source for its XAML.
 */
using ERP.Core.ViewModels.DynaReports.ContractsReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ContractsReport
{
    /// <summary>
    /// Interaction logic for ContractsReport.xaml
    /// </summary>
    public partial class ContractsReport : UserControl
    {
        public ContractsReport()
        {
            // Assigned before InitializeComponent, so the bindings start against it.
            this.DataContext = new ContractsReportViewModel("CTR");

            InitializeComponent();
        }
    }
}
