/*
 * Code-behind for a control that edits an existing return identified by id. Its view model is
 * built from the inbound rows list view model and that id.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class DynaInboundProductTransactionRowReturnEdit : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionRowReturnEdit()
        {
            InitializeComponent();
        }

        public DynaInboundProductTransactionRowReturnEdit(DynaInboundProductTransactionRowsInnerEditableListViewModel innerEditableListViewModel, int id)
        {
            // This is assigned before InitializeComponent so bindings created while loading the
            // XAML already see this view model.
            DataContext = new DynaInboundProductTransactionRowReturnEditViewModel(innerEditableListViewModel, id);
            InitializeComponent();
        }
    }
}
