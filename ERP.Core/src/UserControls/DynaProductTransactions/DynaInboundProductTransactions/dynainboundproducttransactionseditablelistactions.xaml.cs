/*
 * Code-behind for the actions view of the inbound editable list. It only loads its XAML and sets
 * no DataContext, so its bindings resolve against the DataContext it inherits from its parent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions
{
    /// <summary>
    /// Interaction logic for DynaInboundProductTransactionsEditableListActions.xaml
    /// </summary>
    public partial class DynaInboundProductTransactionsEditableListActions : UserControl
    {
        public DynaInboundProductTransactionsEditableListActions()
        {
            this.InitializeComponent();
        }
    }
}
