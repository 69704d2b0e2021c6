/*
 * Hosts the purchase-order creation form: each constructor that takes arguments wraps the caller's
 * list view model and order model in a PurchaseOrderAddViewModel and sets it as DataContext before
 * loading the XAML.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrderAdd.xaml
    /// </summary>
    public partial class PurchaseOrderAdd : DynaUserControl
    {
        public PurchaseOrderAdd() => InitializeComponent();

        public PurchaseOrderAdd(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel, PurchaseOrderModel entityModel)
        {
            // Assigned before InitializeComponent so bindings created while the XAML loads already
            // resolve against the view model.
            DataContext = new PurchaseOrderAddViewModel(editableListViewModel, entityModel);
            InitializeComponent();
        }


        public PurchaseOrderAdd(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel, PurchaseOrderModel entityModel, bool isSubcontractorWork)
        {
            // Passes the subcontractor-work flag on to the view model; the two-argument
            // constructor leaves it out.
            DataContext = new PurchaseOrderAddViewModel(editableListViewModel, entityModel, isSubcontractorWork);
            InitializeComponent();
        }
    }
}
