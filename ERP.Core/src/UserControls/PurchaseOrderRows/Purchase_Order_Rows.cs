/*
 * Holds two purchase order row controls. The list control only loads its XAML. The row view
 * control can take either an editable list view model or a read-only list view model plus a row
 * model, and in both cases wraps them in a row view view model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    public partial class PurchaseOrderRowsViewList : UserControl, DynaUserControl
    {
        public PurchaseOrderRowsViewList()
        {
            InitializeComponent();
        }

    }
}


namespace ERP.Core.UserControls.PurchaseOrderRows
{
    public partial class PurchaseOrderRowView : UserControl, DynaUserControl
    {
        public PurchaseOrderRowView()
        {
          
            InitializeComponent();
        }

        /// <summary>
        /// Overload used from the editable row list; the row model and the list view model go to
        /// the row view model.
        /// </summary>
        public PurchaseOrderRowView(PurchaseOrderRowsEditableListViewModel editableListViewModel, PurchaseOrderRowModel model)
        {
            DataContext = new PurchaseOrderRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        /// <summary>
        /// Overload used from the view-only row list; it builds the same row view model type from a
        /// different list view model.
        /// </summary>
        public PurchaseOrderRowView(PurchaseOrderRowsViewListViewModel editableListViewModel, PurchaseOrderRowModel model)
        {
            DataContext = new PurchaseOrderRowViewViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
