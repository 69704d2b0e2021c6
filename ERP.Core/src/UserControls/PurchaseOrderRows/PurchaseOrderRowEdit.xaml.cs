/*
 * Code-behind for the control that edits a purchase order row. It mirrors the add control: each
 * overload with arguments wraps its list view model and row model in a
 * PurchaseOrderRowEditViewModel and assigns it before the XAML loads.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRows
{
    public partial class PurchaseOrderRowEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings use whatever context the control inherits or is
        /// given later.
        /// </summary>
        public PurchaseOrderRowEdit()
        {
            this.InitializeComponent();
        }

        public PurchaseOrderRowEdit(IEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> editableListViewModel, PurchaseOrderRowModel entityModel)
        {
            this.DataContext = new PurchaseOrderRowEditViewModel(editableListViewModel, entityModel);
            this.InitializeComponent();
        }
        /// <summary>
        /// Unlike the add control's inner-list overload, this one takes no supplier.
        /// </summary>
        public PurchaseOrderRowEdit(BaseInnerEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> innerEditableListViewModel, PurchaseOrderRowModel entityModel)
        {
            this.DataContext = new PurchaseOrderRowEditViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
