/*
 * The parameterless constructor only loads the markup, leaving the DataContext to WPF inheritance
 * from the parent. The other constructor wraps the given search view model in an
 * InboundProductTransactionsAdvancedFilterViewModel and sets it first.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class InboundProductTransactionsAdvancedFilter : DynaUserControl
    {
        public InboundProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }

        public InboundProductTransactionsAdvancedFilter(ViewModels.BaseFilterViewModel<Models.ProductTransactionModel, Database.ProductTransaction> searchViewModel)
        {
            DataContext = new InboundProductTransactionsAdvancedFilterViewModel(searchViewModel);

            InitializeComponent();
        }
    }
}
