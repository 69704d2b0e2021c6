/*
 * Filter control that gives each instance its own turnover report view model as its binding
 * source.
 */
using ERP.Core.ViewModels.DynaReports.TurnoverProductTransactionRowsReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para TurnoverProductTransactionRowsReportFilter.xaml
    /// </summary>
    public partial class TurnoverProductTransactionRowsReportFilter : UserControl, DynaUserControl
    {
        public TurnoverProductTransactionRowsReportFilter()
        {
            // Assigned before InitializeComponent so bindings resolve against it at load; a
            // DataContext set on the XAML root would override it.
            DataContext = new TurnoverProductTransactionRowsReportViewModel("XXX");
            InitializeComponent();
        }

    }
}
