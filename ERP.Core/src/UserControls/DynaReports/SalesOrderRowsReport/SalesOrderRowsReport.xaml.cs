/*
 * Builds the report view by assigning its view model first and then loading the markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.DynaReports.SalesOrderRowsReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.SalesOrderRowsReport
{
    /// <summary>
    /// Lógica de interacción para SalesOrderRowsReport.xaml
    /// </summary>
    public partial class SalesOrderRowsReport : UserControl
    {
        public SalesOrderRowsReport()
        {
            // The view model is created per instance, and the fixed string goes to it unchanged.
            DataContext = new SalesOrderRowsReportViewModel("SO01");
            InitializeComponent();
        }
    }
}
