using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    public partial class InboundProductTransactionsViewListActions : UserControl
    {
        /// <summary>
        /// A button bar only; it inherits the list's DataContext.
        /// </summary>
        public InboundProductTransactionsViewListActions()
        {
            InitializeComponent();
        }
    }
}
