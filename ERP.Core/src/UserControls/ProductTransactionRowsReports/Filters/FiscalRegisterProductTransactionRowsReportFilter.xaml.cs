using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
    /// <summary>
    /// Lógica de interacción para FiscalRegisterProductTransactionRowsReportFilter.xaml.
    /// </summary>
    public partial class FiscalRegisterProductTransactionRowsReportFilter : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para FiscalRegisterProductTransactionRowsReportFilter.xaml.
        /// </summary>
        public FiscalRegisterProductTransactionRowsReportFilter()
        {
            // The view model must exist before InitializeComponent, because the combo box and date
            // pickers bind to it as soon as the XAML loads. A new instance per control keeps each
            // filter's state separate.
            DataContext = new FiscalRegisterProductTransactionRowsReportViewModel();
            InitializeComponent();
        }
    }
}
