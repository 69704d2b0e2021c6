/*
 * Builds the outbound row edit control, pairing the editable list and row model in an
 * OutboundProductTransactionRowEditViewModel used as DataContext, and hides SecondGrid by giving
 * it zero width.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.OutboundProductTransactionRows
{
    /// <summary>
    /// Interaction logic for OutboundProductTransactionRowEdit.xaml
    /// </summary>
    public partial class OutboundProductTransactionRowEdit : UserControl, DynaUserControl
    {
        public OutboundProductTransactionRowEdit()
        {
            this.InitializeComponent();
            // SecondGrid is null until InitializeComponent creates it, so this step must follow
            // that call.
            this.SecondGrid.Width = 0;
        }

        public OutboundProductTransactionRowEdit(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            // Setting the DataContext first lets the XAML bindings resolve on their first pass.
            this.DataContext = new OutboundProductTransactionRowEditViewModel(editableListViewModel, model);
            this.InitializeComponent();
            this.SecondGrid.Width = 0;
        }
    }
}
