using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para SubcontractorProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class SubcontractorProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para SubcontractorProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public SubcontractorProductTransactionRowsReportFilter()
        {
            // Assigned before InitializeComponent so the supplier and production order row search
            // lists bind to this instance's view model from the start.
            DataContext = new SubcontractorProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
