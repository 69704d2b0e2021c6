/*
 * Code-behind for a control that adds a return against an inbound row. Its second constructor
 * wraps the rows list view model and the return model in an add view model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows;

namespace ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    public partial class DynaInboundProductTransactionRowReturnAdd : UserControl, DynaUserControl
    {
        public DynaInboundProductTransactionRowReturnAdd()
        {
            InitializeComponent();
        }

        public DynaInboundProductTransactionRowReturnAdd(DynaInboundProductTransactionRowsInnerEditableListViewModel innerEditableListViewModel, DynaInboundProductTransactionRowReturnModel model)
        {
            // This is set before InitializeComponent so XAML bindings resolve against this view
            // model on first load.
            DataContext = new DynaInboundProductTransactionRowReturnAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
