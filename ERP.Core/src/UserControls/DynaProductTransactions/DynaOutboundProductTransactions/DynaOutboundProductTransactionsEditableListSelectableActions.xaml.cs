/*
 * Action bar that takes the editable list's existing view model instead of building one, so its
 * bindings act on that same list state.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionsEditableListSelectableActions : UserControl
    {
        public DynaOutboundProductTransactionsEditableListSelectableActions(DynaOutboundProductTransactionsEditableListViewModel dataContext)
        {
            this.DataContext = dataContext;
            InitializeComponent();
        }
    }
}
