using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para InvoiceCheckProductTransactionRowLorvotecReportFilter.xaml.
    /// </summary>
    public partial class InvoiceCheckProductTransactionRowLorvotecReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para InvoiceCheckProductTransactionRowLorvotecReportFilter.xaml.
        /// </summary>
        public InvoiceCheckProductTransactionRowLorvotecReportFilter()
        {
            // This filter has the same fields as the invoice check filter but binds to its own
            // view model type. It is assigned before InitializeComponent so the bindings find it
            // at load.
            DataContext = new InvoiceCheckProductTransactionRowLorvotecReportViewModel();
            InitializeComponent();
        }
    }
}
