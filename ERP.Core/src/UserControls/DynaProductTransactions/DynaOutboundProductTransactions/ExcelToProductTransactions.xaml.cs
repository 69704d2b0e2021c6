/*
 * Excel import screen for outbound transactions. The transaction type id is its only input and
 * goes to the view model that becomes its DataContext.
 */
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class ExcelToProductTransactions : UserControl
    {
        public ExcelToProductTransactions(int transactionTypeId)
        {
            this.DataContext = new ExcelToProductTransactionsViewModel(transactionTypeId);

            InitializeComponent();
        }
    }
}
