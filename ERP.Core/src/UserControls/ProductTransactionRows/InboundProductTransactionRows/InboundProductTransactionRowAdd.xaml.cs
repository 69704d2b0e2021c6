/*
 * Builds the inbound row entry control, optionally creating its view model from the owning
 * editable list and the row model, then collapsing the named SecondGrid to zero width.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.InboundProductTransactionRows
{
    /// <summary>
    /// Interaction logic for InboundProductTransactionRowAdd.xaml
    /// </summary>
    public partial class InboundProductTransactionRowAdd : UserControl, DynaUserControl
    {
        public InboundProductTransactionRowAdd()
        {
            this.InitializeComponent();
            // SecondGrid exists only after InitializeComponent has run, so the width can be set
            // only at this point; no DataContext is assigned, so bindings use one inherited from
            // the parent element.
            this.SecondGrid.Width = 0;
        }

        public InboundProductTransactionRowAdd(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            // The view model is assigned before InitializeComponent so the XAML bindings resolve
            // against it as the elements are built.
            this.DataContext = new InboundProductTransactionRowAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
            this.SecondGrid.Width = 0;
        }

        public InboundProductTransactionRowAdd(BaseInnerEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> innerEditableListViewModel, ProductTransactionRowModel model)
        {
        }
    }
}
