/*
 * Each PaperRollsMovementsReport, a UserControl that also implements DynaUserControl, takes a new
 * PaperRollsMovementsReportViewModel built from a fixed string as its DataContext.
 */
using ERP.Core.ViewModels.DynaReports.PaperRollsMovementsReport;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.PaperRollsMovementsReport
{
    /// <summary>
    /// Interaction logic for PaperRollsMovementsReport.xaml
    /// </summary>
    public partial class PaperRollsMovementsReport : UserControl, DynaUserControl
    {
        public PaperRollsMovementsReport()
        {
            // Set before InitializeComponent, so the XAML bindings load against it.
            this.DataContext = new PaperRollsMovementsReportViewModel("BB61");

            InitializeComponent();
        }
    }
}
