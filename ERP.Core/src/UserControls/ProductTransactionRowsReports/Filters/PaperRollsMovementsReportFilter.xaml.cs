using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para PaperRollsMovementsReportFilter.xaml.
    /// </summary>
    public partial class PaperRollsMovementsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para PaperRollsMovementsReportFilter.xaml.
        /// </summary>
        public PaperRollsMovementsReportFilter()
        {
            // DataContext is set before InitializeComponent so the date pickers bind straight to
            // this filter's own view model rather than to the parent's context.
            DataContext = new PaperRollsMovementsReportViewModel();
            InitializeComponent();
        }
    }
}
