/*
 * Hosts the edit form for an outbound product transaction. The two-argument constructor wraps the
 * list view model and the model in an OutboundProductTransactionEditViewModel and sets it as data
 * context.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions
{
    /// <summary>
    /// Logica di interaction per OutboundProductTransactionEdit.xaml
    /// </summary>
    public partial class OutboundProductTransactionEdit : DynaUserControl
    {
        public OutboundProductTransactionEdit()
        {
            InitializeComponent();
        }

        public OutboundProductTransactionEdit(OutboundProductTransactionsEditableListViewModel editableListViewModel, ProductTransactionModel model)
        {
            // Set before InitializeComponent so the bindings are created against it.
            DataContext = new OutboundProductTransactionEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
