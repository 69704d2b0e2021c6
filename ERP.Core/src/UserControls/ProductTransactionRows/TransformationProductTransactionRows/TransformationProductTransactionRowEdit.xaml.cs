/*
 * Code-behind for a WPF control that edits a row, optionally wrapping its list view model and row
 * model in a dedicated view model, then collapsing an element named SecondGrid.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.TransformationProductTransactionRows
{
    
    public partial class TransformationProductTransactionRowEdit : UserControl, DynaUserControl
    {
        public TransformationProductTransactionRowEdit()
        {
            InitializeComponent();
            // SecondGrid exists only after InitializeComponent, so its width can be zeroed only at
            // this point.
            SecondGrid.Width = 0;
        }
        public TransformationProductTransactionRowEdit(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            // Setting the data context before loading XAML lets bindings resolve against this view
            // model at creation.
            DataContext = new TransformationProductTransactionRowEditViewModel(editableListViewModel, model);
            InitializeComponent();
            SecondGrid.Width = 0;
        }
    }
}
