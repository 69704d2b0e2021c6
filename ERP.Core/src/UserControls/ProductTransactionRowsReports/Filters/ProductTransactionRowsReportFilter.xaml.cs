using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para ProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class ProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para ProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public ProductTransactionRowsReportFilter()
        {
            // Set before InitializeComponent so the check boxes, radio buttons and date range bind
            // to this filter's own view model on load.
            DataContext = new ProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
