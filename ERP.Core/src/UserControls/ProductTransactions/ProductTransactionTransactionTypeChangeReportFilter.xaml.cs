/*
 * Creates its own ProductTransactionTransactionTypeChangeReportViewModel with no arguments before
 * loading the markup. Each instance of this filter therefore gets a fresh view model as its
 * DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Interaction logic for ProductTransactionTransactionTypeChangeReportFilter.xaml
    /// </summary>
    public partial class ProductTransactionTransactionTypeChangeReportFilter : DynaUserControl
    {
        public ProductTransactionTransactionTypeChangeReportFilter()
        {
            DataContext = new ProductTransactionTransactionTypeChangeReportViewModel();
            InitializeComponent();
        }
    }
}
