/*
 * Action bar for the outbound transactions list. It only loads its XAML and sets no DataContext
 * itself.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class OutboundProductTransactionsViewListActions : UserControl
    {
        public OutboundProductTransactionsViewListActions()
        {
            InitializeComponent();
        }
    }
}
