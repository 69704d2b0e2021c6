/*
 * Hosts the outbound pallet split view. It builds its view model from the caller's pallet list
 * view model and database context, and assigns it as DataContext before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;

namespace ERP.Core.UserControls.DynaProductTransactionRowPallets {
    /// <summary>
    /// Interaction logic for DynaOutboundProductTransactionRowPalletSplit.xaml
    /// </summary>
    public partial class DynaOutboundProductTransactionRowPalletSplit : UserControl, DynaUserControl {

        /// <summary>
        /// Both arguments go straight to the view model, and the control keeps no reference to
        /// either one.
        /// </summary>
        public DynaOutboundProductTransactionRowPalletSplit(DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel outboundProductTransactionRowPalletsInnerEditableListViewModel, ErpDatabaseContainer dbContext) {
            // DataContext is set before InitializeComponent, so bindings created while the XAML
            // loads resolve against this view model from the start.
            DataContext = new DynaOutboundProductTransactionRowPalletSplitViewModel(outboundProductTransactionRowPalletsInnerEditableListViewModel, dbContext);
            InitializeComponent();
        }
    }
}
