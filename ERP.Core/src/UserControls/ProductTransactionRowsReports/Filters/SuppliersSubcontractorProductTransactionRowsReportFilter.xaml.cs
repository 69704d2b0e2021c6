using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para SuppliersSubcontractorProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class SuppliersSubcontractorProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para SuppliersSubcontractorProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public SuppliersSubcontractorProductTransactionRowsReportFilter()
        {
            // DataContext comes first so the date, supplier and series controls bind to this view
            // model when InitializeComponent loads the XAML. Each instance gets its own view
            // model.
            DataContext = new SuppliersSubcontractorProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
