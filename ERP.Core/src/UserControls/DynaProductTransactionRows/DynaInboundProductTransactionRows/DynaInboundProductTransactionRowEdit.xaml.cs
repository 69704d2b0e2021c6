/*
 * Code-behind for a control that edits one inbound product transaction row. Its second constructor
 * builds the edit view model from the owning inner editable list view model and the row id.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Database;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class DynaInboundProductTransactionRowEdit : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionRowEdit()
        {
            InitializeComponent();
        }

        public DynaInboundProductTransactionRowEdit(
            BaseInnerEditableListViewModel<ERP.Core.Models.DynaInboundProductTransactionRowModel, ProductTransactionRow>
                innerEditableListViewModel, int inboundProductTransactionRowId)
        {
            // DataContext is set before InitializeComponent so the elements loaded from XAML
            // inherit this view model when their bindings are first created.
            DataContext = new DynaInboundProductTransactionRowEditViewModel(innerEditableListViewModel, inboundProductTransactionRowId);
            InitializeComponent();
        }
    }
}
