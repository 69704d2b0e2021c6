using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para InboundProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class InboundProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para InboundProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public InboundProductTransactionRowsReportFilter()
        {
            // Each filter instance creates its own view model, so the date ranges, supplier list
            // and deposit choice are not shared between open filters. It is set before
            // InitializeComponent so bindings resolve on load.
            DataContext = new InboundProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
