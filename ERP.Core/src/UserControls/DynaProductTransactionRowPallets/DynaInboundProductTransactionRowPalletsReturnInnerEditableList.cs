/*
 * Code-behind for a pallet return control whose two list handlers clear any selection as soon as
 * it is made, so neither list keeps a highlighted row.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRowPallets;

public partial class DynaInboundProductTransactionRowPalletsReturnInnerEditableList : UserControl, DynaUserControl
{
    public DynaInboundProductTransactionRowPalletsReturnInnerEditableList()
    {
        InitializeComponent();
    }

    private void PalletsList_Selected(object sender, System.Windows.RoutedEventArgs e)
    {
        // Handles a routed selection event from _PalletsList and resets its selection to nothing.
        _PalletsList.SelectedItem = null;
    }

    private void DynaInboundRowPalletsReturnList_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        DynaInboundRowPalletsReturnList.SelectedItem = null;
    }
}
