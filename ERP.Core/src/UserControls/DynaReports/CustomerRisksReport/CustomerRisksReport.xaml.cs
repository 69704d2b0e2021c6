/*
 * Each CustomerRisksReport control creates its own CustomerRisksReportViewModel from a fixed
 * string and uses it as the binding source for its XAML.
 */
using ERP.Core.ViewModels.DynaReports.CustomerRisksReport;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.CustomerRisksReport
{
    /// <summary>
    /// Interaction logic for CustomerRisksReport.xaml
    /// </summary>
    public partial class CustomerRisksReport : UserControl
    {
        public CustomerRisksReport()
        {
            // Set ahead of InitializeComponent, so the XAML bindings find it when they load.
            this.DataContext = new CustomerRisksReportViewModel("CRS");

            InitializeComponent();
        }

    }
}
