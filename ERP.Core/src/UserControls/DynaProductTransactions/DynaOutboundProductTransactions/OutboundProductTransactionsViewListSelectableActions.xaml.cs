/*
 * Selectable-row action bar that reuses the OutboundProductTransactionsViewListViewModel passed
 * in, so its bindings operate on the same list state.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class OutboundProductTransactionsViewListSelectableActions : UserControl
    {
        public OutboundProductTransactionsViewListSelectableActions(OutboundProductTransactionsViewListViewModel dataContext)
        {
            this.DataContext = dataContext;
            InitializeComponent();
        }
    }
}
