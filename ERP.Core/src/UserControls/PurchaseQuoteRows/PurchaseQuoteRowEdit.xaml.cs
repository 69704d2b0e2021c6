/*
 * Code-behind for a WPF control that edits a purchase quote row through a view model built from
 * the owning list and row.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseQuoteRows
{
    public partial class PurchaseQuoteRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no DataContext is set, so the control relies on an inherited one.
        /// </summary>
        public PurchaseQuoteRowEdit()
        {
            InitializeComponent();
        }

        public PurchaseQuoteRowEdit(PurchaseQuoteRowsInnerEditableListViewModel innerEditableListViewModel, PurchaseQuoteRowModel model)
        {
            // The edit view model receives the owning list view model together with the row being
            // edited.
            DataContext = new PurchaseQuoteRowEditViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
