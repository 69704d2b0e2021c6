/*
 * A report control that implements DynaUserControl. Before loading its XAML, it sets its data
 * context to a RecycledPaperBalanceReportViewModel constructed with "RPB", so bindings resolve on
 * load.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.RecycledPaperBalanceReport
{
    /// <summary>
    /// Interaction logic for RecycledPaperBalanceReport.xaml
    /// </summary>
    public partial class RecycledPaperBalanceReport : UserControl, DynaUserControl
    {
        public RecycledPaperBalanceReport()
        {
            DataContext = new RecycledPaperBalanceReportViewModel("RPB");
            InitializeComponent();
        }
    }
}
