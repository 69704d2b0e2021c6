/*
 * Code-behind for the WPF control that adds a purchase order row. Each overload with arguments
 * builds a PurchaseOrderRowAddViewModel from what it receives and sets it as DataContext before
 * InitializeComponent runs, so the XAML bindings see it as soon as they are created.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;
namespace ERP.Core.UserControls.PurchaseOrderRows
{
    public partial class PurchaseOrderRowAdd : UserControl, DynaUserControl
    {
        public PurchaseOrderRowAdd()
        {
            this.InitializeComponent();
        }

        public PurchaseOrderRowAdd(IEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> editableListViewModel, PurchaseOrderRowModel entityModel)
        {
            this.DataContext = new PurchaseOrderRowAddViewModel(editableListViewModel, entityModel);
            this.InitializeComponent();
        }

        /// <summary>
        /// Only this inner-list overload passes a supplier on to the view model.
        /// </summary>
        public PurchaseOrderRowAdd(BaseInnerEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow> innerEditableListViewModel, PurchaseOrderRowModel entityModel, Supplier supplier)
        {
            this.DataContext = new PurchaseOrderRowAddViewModel(innerEditableListViewModel, entityModel, supplier);
            this.InitializeComponent();
        }
    }
}
