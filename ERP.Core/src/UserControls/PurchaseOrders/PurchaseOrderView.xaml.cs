/*
 * WPF user control whose second constructor sets a PurchaseOrderViewViewModel as data context,
 * built from any IEditableListViewModel over PurchaseOrderModel and PurchaseOrder plus a model;
 * the parameterless one only loads the XAML.
 */
using ERP.Core.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.PurchaseOrders
{
    public partial class PurchaseOrderView : UserControl, DynaUserControl
    {
        public PurchaseOrderView() => this.InitializeComponent();

        public PurchaseOrderView(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel, PurchaseOrderModel model) 
        {
            this.DataContext = new PurchaseOrderViewViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
