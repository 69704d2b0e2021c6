/*
 * Code-behind for an actions control that only loads its XAML and sets no DataContext of its own.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionsEditableListActions : UserControl
    {
        public DynaOutboundProductTransactionsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
