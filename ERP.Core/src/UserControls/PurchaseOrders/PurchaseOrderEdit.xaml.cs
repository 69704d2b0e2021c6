/*
 * Hosts the purchase-order edit form, which receives only an order id and builds a
 * PurchaseOrderEditViewModel from it and the owning list view model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrderEdit.xaml
    /// </summary>
    public partial class PurchaseOrderEdit : DynaUserControl
    {
        public PurchaseOrderEdit() => InitializeComponent();

        /// <summary>
        /// With the defaults, a plain call edits an order that was not opened from a purchase
        /// request, and userProductGroups is passed on as null, unchanged.
        /// </summary>
        public PurchaseOrderEdit(IEditableListViewModel<PurchaseOrderModel, PurchaseOrder> editableListViewModel, int purchaseorderId, bool isFromPurchaseRequest = false, List<int> userProductGroups = null)
        {
            DataContext = new PurchaseOrderEditViewModel(editableListViewModel, purchaseorderId, isFromPurchaseRequest, userProductGroups);
            InitializeComponent();
        }
    }
}
