/*
 * Hosts the edit form for an inbound product transaction row, and both constructors hide the grid
 * named SecondGrid by giving it zero width.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.ProductTransactionRows.InboundProductTransactionRows
{
    public partial class InboundProductTransactionRowEdit : UserControl, DynaUserControl
    {
        public InboundProductTransactionRowEdit()
        {
            InitializeComponent();
            // SecondGrid exists only after InitializeComponent has run, so this must follow it;
            // zero width hides the grid while leaving it in the layout.
            SecondGrid.Width = 0;
        }
        public InboundProductTransactionRowEdit(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new InboundProductTransactionRowEditViewModel(editableListViewModel, model);
            InitializeComponent();
            SecondGrid.Width = 0;
        }
    }
}
