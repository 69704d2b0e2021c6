/*
 * Advanced filter panel for outbound product transactions, whose view model wraps the search view
 * model passed in.
 */
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Logica di interazione per OutboundProductTransactionsAdvancedFilter.xaml
    /// </summary>
    public partial class OutboundProductTransactionsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// DataContext stays unset, so it is inherited from the parent.
        /// </summary>
        public OutboundProductTransactionsAdvancedFilter()
        {
            InitializeComponent();
        }

        public OutboundProductTransactionsAdvancedFilter(ViewModels.BaseFilterViewModel<Models.ProductTransactionModel, ProductTransaction> searchViewModel)
        {
            DataContext = new ViewModels.OutboundProductTransactionsAdvancedFilterViewModel(searchViewModel);

            InitializeComponent();
        }
    }
}
