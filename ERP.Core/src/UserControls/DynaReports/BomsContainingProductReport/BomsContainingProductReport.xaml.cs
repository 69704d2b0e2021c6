/*
 * Builds the report view by giving it its own view model, keyed by a fixed string, and then
 * loading the markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.DynaReports.BomsContainingProductReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.BomsContainingProductReport
{
    /// <summary>
    /// Lógica de interacción para BomsContainingProductReport.xaml
    /// </summary>
    public partial class BomsContainingProductReport : UserControl,DynaUserControl
    {
        public BomsContainingProductReport()
        {
            // This is set before InitializeComponent so that the markup's bindings find this model
            // when they are created.
            DataContext = new BomsContainingProductReportViewModel("BomsContainingProductReport");
            InitializeComponent();
        }
    }
}
