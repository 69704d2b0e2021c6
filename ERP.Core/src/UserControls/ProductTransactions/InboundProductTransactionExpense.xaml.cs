/*
 * Wraps the supplied product transaction model in an InboundProductTransactionExpenseViewModel and
 * sets it as DataContext before loading the markup.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    public partial class InboundProductTransactionExpense : DynaUserControl
    {
        public InboundProductTransactionExpense(ProductTransactionModel model)
        {
            DataContext = new InboundProductTransactionExpenseViewModel(model);


            InitializeComponent();
        }
    }
}
