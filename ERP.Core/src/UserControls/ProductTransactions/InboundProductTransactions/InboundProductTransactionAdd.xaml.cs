/*
 * Hosts the add form for an inbound product transaction, with an
 * InboundProductTransactionAddViewModel as data context, and keeps the customers combo's drop-down
 * list from showing.
 */
using System;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductTransactions.InboundProductTransactions
{
    /// <summary>
    /// Logica di interaction per InboundProductTransactionAdd.xaml
    /// </summary>
    public partial class InboundProductTransactionAdd : DynaUserControl
    {
        public InboundProductTransactionAdd()
        {
            InitializeComponent();
        }

        public InboundProductTransactionAdd(InboundProductTransactionsEditableListViewModel editableListViewModel, ProductTransactionModel model)
        {
            // Set before InitializeComponent so the markup's bindings resolve against this view
            // model when they are first created.
            DataContext = new InboundProductTransactionAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
        private void CustomersCombo_DropDownOpened(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            // Closing the list as soon as it opens means it never shows.
            combo.IsDropDownOpen = false;
        }
    }
}
