/*
 * Advanced filter panel for the outbound transactions view, built around the search view model it
 * is given.
 */
using ERP.Core.ViewModels;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class OutboundProductTransactionsViewAdvancedFilter : UserControl, DynaUserControl
    {
        public OutboundProductTransactionsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The `as` cast yields null when the search view model is not an
        /// OutboundProductTransactionsViewFilterViewModel, so the new view model receives null
        /// rather than an exception being thrown here.
        /// </summary>
        public OutboundProductTransactionsViewAdvancedFilter(BaseViewFilterViewModel<OutboundProductTransactionItem> searchViewModel)
        {
            this.DataContext = new OutboundProductTransactionsViewAdvancedFilterViewModel(searchViewModel as OutboundProductTransactionsViewFilterViewModel);
            InitializeComponent();
        }
    }
}
