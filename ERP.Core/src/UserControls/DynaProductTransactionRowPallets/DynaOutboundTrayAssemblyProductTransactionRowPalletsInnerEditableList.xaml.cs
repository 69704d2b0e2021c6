/*
 * Code-behind for the outbound tray assembly pallet list that only loads its XAML, so its
 * DataContext must come from a parent element or from the code that creates it.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaProductTransactionRowPallets {
    /// <summary>
    /// Interaction logic for DynaOutboundTrayAssemblyProductTransactionRowPalletsInnerEditableList.xaml
    /// </summary>
    public partial class DynaOutboundTrayAssemblyProductTransactionRowPalletsInnerEditableList : UserControl, DynaUserControl {
        public DynaOutboundTrayAssemblyProductTransactionRowPalletsInnerEditableList() {
            InitializeComponent();
        }
    }
}
