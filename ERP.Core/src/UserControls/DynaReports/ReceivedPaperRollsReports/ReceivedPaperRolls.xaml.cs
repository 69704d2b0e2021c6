/*
 * Gives the report view a new view model, keyed by a fixed string, and then loads its markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ReceivedPaperRollsReports
{
    /// <summary>
    /// Lógica de interacción para ReceivedPaperRollsReport.xaml
    /// </summary>
    public partial class ReceivedPaperRollsReport : UserControl, DynaUserControl
    {
        public ReceivedPaperRollsReport()
        {
            // Setting this first lets the markup's bindings attach to the model as soon as they
            // are built.
            this.DataContext = new ReceivedPaperRollsReportViewModel("ReceivedPaperRollsReport");
            InitializeComponent();
        }
    }
}
