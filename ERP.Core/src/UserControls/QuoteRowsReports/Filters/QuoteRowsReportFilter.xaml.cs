/*
 * Quote rows report filter that creates a fresh QuoteRowsReportViewModel and makes it the
 * DataContext before building its XAML.
 */
namespace ERP.Core.UserControls.QuoteRowsReports.Filters
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for QuoteRowsReportFilter.xaml
    /// </summary>
    public partial class QuoteRowsReportFilter : UserControl, DynaUserControl
    {
        public QuoteRowsReportFilter()
        {
            this.DataContext = new ViewModels.QuoteRowsReportViewModel();
            this.InitializeComponent();
        }
    }
}
