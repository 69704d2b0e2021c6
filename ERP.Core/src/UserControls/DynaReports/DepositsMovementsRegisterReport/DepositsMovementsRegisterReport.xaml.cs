/*
 * Each DepositsMovementsRegisterReport, which also implements DynaUserControl, creates a
 * DepositsMovementsRegisterReportViewModel from a fixed string and uses it as its DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.DepositsMovementsRegisterReport
{
    /// <summary>
    /// Interaction logic for DepositsMovementsRegisterReport.xaml
    /// </summary>
    public partial class DepositsMovementsRegisterReport : UserControl, DynaUserControl
    {
        public DepositsMovementsRegisterReport()
        {
            // Set before InitializeComponent, so the XAML bindings see it as soon as they load.
            this.DataContext = new DepositsMovementsRegisterReportViewModel("RMM");

            InitializeComponent();
        }
    }
}
