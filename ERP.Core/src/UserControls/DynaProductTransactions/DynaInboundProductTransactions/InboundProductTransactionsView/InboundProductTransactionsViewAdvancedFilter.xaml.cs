/*
 * Hosts the advanced filter panel for the inbound transaction view list, wrapping the shared
 * search view model in a dedicated advanced filter view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionsViewAdvancedFilter.xaml
    /// </summary>
    public partial class InboundProductTransactionsViewAdvancedFilter : UserControl
    {
        public InboundProductTransactionsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public InboundProductTransactionsViewAdvancedFilter(BaseViewFilterViewModel<InboundProductTransactionItem> searchViewModel)
        {
            // The as cast yields null when the search view model is not an
            // InboundProductTransactionsViewFilterViewModel, and the advanced filter view model
            // then receives that null.
            DataContext = new InboundProductTransactionsViewAdvancedFilterViewModel(searchViewModel as InboundProductTransactionsViewFilterViewModel);
            InitializeComponent();
        }
    }
}
