/*
 * Turns pallets into outbound transactions for a given transaction type id, working through its
 * own view model.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionsPalletsToProductTransactions : UserControl
    {
        public DynaOutboundProductTransactionsPalletsToProductTransactions(int transactionTypeId)
        {
            this.DataContext = new DynaOutboundProductTransactionsPalletsToProductTransactionsViewModel(transactionTypeId);

            InitializeComponent();
        }

        /// <summary>
        /// Moves keyboard focus to the PalletsSSCCs element once the control has loaded, so typing
        /// goes there without a click first.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            PalletsSSCCs.Focus();
        }
    }
}
