/*
 * The parameterless constructor only loads the markup. The other constructor sets a new
 * ProductTransactionsAdvancedFilterViewModel as DataContext, created with no arguments, before
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Interaction logic for ProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class ProductTransactionsAdvancedFilter : DynaUserControl
    {
        public ProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }

        public ProductTransactionsAdvancedFilter(ViewModels.BaseFilterViewModel<Models.ProductTransactionModel, Database.ProductTransaction> searchViewModel)
        {
            DataContext = new ViewModels.ProductTransactionsAdvancedFilterViewModel();
            InitializeComponent();
        }
    }
}
