/*
 * Holds the selectable actions for tray assembly self-consumption product transactions; it only
 * loads the XAML and inherits its DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblySelfConsumptionProductTransactions
{
    /// <summary>
    /// Interaction logic for TrayAssemblySelfConsumptionProductTransactionsSelectableActions.xaml
    /// </summary>
    public partial class TrayAssemblySelfConsumptionProductTransactionsSelectableActions : UserControl
    {
        public TrayAssemblySelfConsumptionProductTransactionsSelectableActions()
        {
            InitializeComponent();
        }
    }
}
