/*
 * Each PaperRollsWithoutPaperTypeReport, which also implements DynaUserControl, binds its XAML to
 * a new PaperRollsWIthoutPaperTypeViewModel made from a fixed string.
 */
using ERP.Core.ViewModels.DynaReports.PaperRollsWIthoutPaperTypeReport;
using System.Windows.Controls;


namespace ERP.Core.UserControls.DynaReports.PaperRollsWithoutPaperTypeReport
{
    /// <summary>
    /// Interaction logic for PaperRollsWithoutPaperTypeReport.xaml
    /// </summary>
    public partial class PaperRollsWithoutPaperTypeReport : UserControl, DynaUserControl
    {
        public PaperRollsWithoutPaperTypeReport()
        {
            // Set before InitializeComponent, so the view model is in place when the XAML and its
            // bindings load.
            this.DataContext = new PaperRollsWIthoutPaperTypeViewModel("BB62");

            InitializeComponent();
        }

    }
}
