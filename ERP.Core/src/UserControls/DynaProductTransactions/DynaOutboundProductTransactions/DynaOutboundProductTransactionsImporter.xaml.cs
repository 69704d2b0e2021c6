/*
 * Import screen for outbound transactions of one transaction type. The type's model is handed to a
 * view model that is created as the DataContext before the XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionsImporter : UserControl
    {
        public DynaOutboundProductTransactionsImporter(DynaTransactionTypeModel transactionTypeModel)
        {
            this.DataContext = new DynaOutboundProductTransactionsImporterViewModel(transactionTypeModel);

            InitializeComponent();
        }
    }
}
