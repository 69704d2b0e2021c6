using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para InvoiceCheckProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class InvoiceCheckProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para InvoiceCheckProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public InvoiceCheckProductTransactionRowsReportFilter()
        {
            // The view model is created before InitializeComponent so the deposit, supplier,
            // customer and machine selectors bind to it as the XAML is loaded.
            DataContext = new InvoiceCheckProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
