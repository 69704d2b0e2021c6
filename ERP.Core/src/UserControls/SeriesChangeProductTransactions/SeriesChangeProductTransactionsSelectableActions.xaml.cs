/*
 * Holds the selectable actions for series change product transactions; it only loads the XAML and
 * inherits its DataContext from its parent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.SeriesChangeProductTransactions
{
    /// <summary>
    /// Interaction logic for SeriesChangeProductTransactionsSelectableActions.xaml
    /// </summary>
    public partial class SeriesChangeProductTransactionsSelectableActions : UserControl
    {
        public SeriesChangeProductTransactionsSelectableActions()
        {
            InitializeComponent();
        }
    }
}
