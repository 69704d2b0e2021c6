/*
 * Code-behind for a WPF control that adds a purchase quote row, binding to a view model built from
 * the owning list and the row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseQuoteRows
{
    public partial class PurchaseQuoteRowAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// This constructor sets no DataContext, so bindings fall back to any inherited one.
        /// </summary>
        public PurchaseQuoteRowAdd()
        {
            InitializeComponent();
        }

        public PurchaseQuoteRowAdd(PurchaseQuoteRowsInnerEditableListViewModel innerEditableListViewModel, PurchaseQuoteRowModel model)
        {
            // The owning inner list view model and the row model are both passed to the add view
            // model.
            DataContext = new PurchaseQuoteRowAddViewModel(innerEditableListViewModel, model);
            InitializeComponent();
        }
    }
}
