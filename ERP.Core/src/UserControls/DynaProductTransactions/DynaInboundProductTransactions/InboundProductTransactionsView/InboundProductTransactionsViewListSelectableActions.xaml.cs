using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    public partial class InboundProductTransactionsViewListSelectableActions : UserControl
    {
        /// <summary>
        /// Shares the list's view model, so its print acts on that list's selection.
        /// </summary>
        public InboundProductTransactionsViewListSelectableActions(InboundProductTransactionsViewListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
