/*
 * Builds the expense view model from the given inbound transaction model and database context and
 * uses it as the control's binding source.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.DynaProductTransactions
{
    public partial class DynaInboundProductTransactionExpense : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionExpense(DynaInboundProductTransactionModel model, ErpDatabaseContainer dbContext)
        {
            // The view model is assigned before InitializeComponent, so XAML bindings resolve
            // against it as soon as the markup loads.
            DataContext = new DynaInboundProductTransactionExpenseViewModel(model, dbContext);

            InitializeComponent();
        }
    }
}
