/*
 * Outbound product transaction view that builds its view model from the editable list it belongs
 * to and the model being shown.
 */
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions
{
    public partial class OutboundProductTransactionView : UserControl, DynaUserControl
    {
        public OutboundProductTransactionView()
        {
            this.InitializeComponent();
        }

        public OutboundProductTransactionView(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel model)
        {
            // The list view model and the model are handed on together, so the view model can work
            // with both the shown transaction and the list that owns it.
            this.DataContext = new OutboundProductTransactionViewViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
