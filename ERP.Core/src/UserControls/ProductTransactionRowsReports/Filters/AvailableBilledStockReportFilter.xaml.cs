using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para AvailableBilledStockReportFilter.xaml.
    /// </summary>
    public partial class AvailableBilledStockReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para AvailableBilledStockReportFilter.xaml.
        /// </summary>
        public AvailableBilledStockReportFilter()
        {
            // Set before InitializeComponent so the customer search list and date range bind to
            // this view model on load; every filter instance owns a fresh one.
            DataContext = new AvailableBilledStockReportViewModel();
            InitializeComponent();
        }
    }
}
