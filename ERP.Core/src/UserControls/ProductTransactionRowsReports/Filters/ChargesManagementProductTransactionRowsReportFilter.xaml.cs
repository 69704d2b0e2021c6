using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para ChargesManagementProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class ChargesManagementProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para ChargesManagementProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public ChargesManagementProductTransactionRowsReportFilter()
        {
            // DataContext is set ahead of InitializeComponent so the shipment check box, customer
            // list and dates bind on load. A new view model per control avoids shared filter
            // state.
            DataContext = new ChargesManagementProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
