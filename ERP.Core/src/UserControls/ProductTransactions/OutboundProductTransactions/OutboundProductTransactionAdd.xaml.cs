/*
 * Hosts the add form for an outbound product transaction. Its data context is an
 * OutboundProductTransactionAddViewModel built from the list view model and the model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions
{
    /// <summary>
    /// Logica di interaction per OutboundProductTransactionAdd.xaml
    /// </summary>
    public partial class OutboundProductTransactionAdd : DynaUserControl
    {
        /// <summary>
        /// DataContext is left unset, so bindings use the one inherited from the parent element.
        /// </summary>
        public OutboundProductTransactionAdd()
        {
            InitializeComponent();
        }

        public OutboundProductTransactionAdd(OutboundProductTransactionsEditableListViewModel editableListViewModel, ProductTransactionModel model)
        {
            DataContext = new OutboundProductTransactionAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
