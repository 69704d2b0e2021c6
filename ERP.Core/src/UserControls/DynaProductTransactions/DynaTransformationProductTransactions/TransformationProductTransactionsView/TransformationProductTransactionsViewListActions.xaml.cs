/*
 * Code-behind for the transformation list's action bar. It only loads its XAML and assigns no
 * DataContext itself.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions.TransformationProductTransactionsView
{
    public partial class TransformationProductTransactionsViewListActions : UserControl
    {
        public TransformationProductTransactionsViewListActions()
        {
            InitializeComponent();
        }
    }
}
