/*
 * Code-behind for a WPF control that shows one row read-only. Each overload takes a different kind
 * of parent list view model with the row model, and builds the same view model type from them.
 * Unlike the add and edit controls, it leaves its layout unchanged.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRows.TransformationProductTransactionRows
{
    
    public partial class TransformationProductTransactionRowView : UserControl, DynaUserControl
    {
        public TransformationProductTransactionRowView()
        {
            // Without arguments, no data context is set here, so bindings use whatever the control
            // inherits or receives later.
            InitializeComponent();
        }
        /// <summary>
        /// Use this overload when the row sits inside an inner editable list.
        /// </summary>
        public TransformationProductTransactionRowView(ProductTransactionRowsInnerViewEditableListViewModel innerViewEditableListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new TransformationProductTransactionRowViewViewModel(innerViewEditableListViewModel, model);
            InitializeComponent();
        }
        /// <summary>
        /// Use this overload when the row sits directly in an editable list.
        /// </summary>
        public TransformationProductTransactionRowView(ProductTransactionRowsEditableListViewModel editableListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new TransformationProductTransactionRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
        /// <summary>
        /// Use this overload when the row sits in a read-only view list.
        /// </summary>
        public TransformationProductTransactionRowView(ProductTransactionRowsViewListViewModel viewListViewModel, ProductTransactionRowModel model)
        {
            DataContext = new TransformationProductTransactionRowViewViewModel(viewListViewModel, model);
            InitializeComponent();
        }
    }
}
