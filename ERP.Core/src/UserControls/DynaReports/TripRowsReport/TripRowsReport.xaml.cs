/*
 * Builds the report view by assigning its own view model first and then loading the markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.DynaReports.TripRowsReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.TripRowsReport
{
    /// <summary>
    /// Lógica de interacción para TripRowsReport.xaml
    /// </summary>
    public partial class TripRowsReport : UserControl
    {
        public TripRowsReport()
        {
            // Because the model is set before loading, the bindings in the markup see it as soon
            // as they exist.
            DataContext = new TripRowsReportViewModel("TripRowsReport");
            InitializeComponent();
        }
    }
}
