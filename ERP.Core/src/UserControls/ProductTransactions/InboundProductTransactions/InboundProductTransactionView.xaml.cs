/*
 * Hosts a view form for a product transaction. The two-argument constructor accepts any editable
 * list view model over ProductTransactionModel and ProductTransaction, not just the inbound one,
 * and wraps it in an InboundProductTransactionViewViewModel.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.UserControls.ProductTransactions.InboundProductTransactions
{
    /// <summary>
    /// Logica di interaction per InboundProductTransactionView.xaml
    /// </summary>
    public partial class InboundProductTransactionView : DynaUserControl
    {
        /// <summary>
        /// No data context is set here, so the control uses the one it inherits from its parent.
        /// </summary>
        public InboundProductTransactionView()
        {
            InitializeComponent();
        }

        public InboundProductTransactionView(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model)
        {
            DataContext = new InboundProductTransactionViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
