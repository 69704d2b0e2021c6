/*
 * Builds the outbound row entry control, optionally wrapping the editable list and row model in an
 * OutboundProductTransactionRowAddViewModel as DataContext, then collapsing SecondGrid to zero
 * width.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.OutboundProductTransactionRows
{
    /// <summary>
    /// Interaction logic for OutboundProductTransactionRowAdd.xaml
    /// </summary>
    public partial class OutboundProductTransactionRowAdd : UserControl, DynaUserControl
    {
        public OutboundProductTransactionRowAdd()
        {
            this.InitializeComponent();
            // SecondGrid is created by InitializeComponent, so its width can only be set
            // afterwards.
            this.SecondGrid.Width = 0;
        }

        public OutboundProductTransactionRowAdd(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            // Assigned before InitializeComponent so bindings find this view model immediately.
            this.DataContext = new OutboundProductTransactionRowAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
            this.SecondGrid.Width = 0;
        }
    }
}
