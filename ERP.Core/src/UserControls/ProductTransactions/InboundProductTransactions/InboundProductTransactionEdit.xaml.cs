/*
 * Hosts the edit form for an inbound product transaction. The two-argument constructor makes an
 * InboundProductTransactionEditViewModel the data context, and a handler keeps the customers
 * combo's list closed.
 */
using System;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductTransactions.InboundProductTransactions
{
    /// <summary>
    /// Logica di interaction per InboundProductTransactionEdit.xaml
    /// </summary>
    public partial class InboundProductTransactionEdit : DynaUserControl
    {
        public InboundProductTransactionEdit()
        {
            InitializeComponent();
        }

        public InboundProductTransactionEdit(InboundProductTransactionsEditableListViewModel editableListViewModel, ProductTransactionModel model)
        {
            // Assigned ahead of InitializeComponent so bindings built from the markup see this
            // view model from the start.
            DataContext = new InboundProductTransactionEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        private void CustomersCombo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
