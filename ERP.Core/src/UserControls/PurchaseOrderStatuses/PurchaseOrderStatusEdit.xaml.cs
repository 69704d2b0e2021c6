/*
 * Code-behind for a view that edits one purchase order status by id. The parameterless constructor
 * leaves the DataContext to come from the parent element.
 */
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Database;
using MongoDB.Driver;
using MongoDB.Bson;

namespace ERP.Core.UserControls.PurchaseOrderStatuses
{
    /// <summary>
    /// UserControl to do edit on a PurchaseOrderStatus/>
    /// </summary>
    public partial class PurchaseOrderStatusEdit : UserControl, DynaUserControl
    {
        public PurchaseOrderStatusEdit()
        {
            InitializeComponent();
        }
        public PurchaseOrderStatusEdit(int PurchaseOrderStatusId)
        {
            // No list view model is supplied; only the status id reaches the edit view model,
            // given by named arguments.
            DataContext = new PurchaseOrderStatusEditViewModel(editableListViewModel: null, PurchaseOrderStatusId: PurchaseOrderStatusId);
            InitializeComponent();
        }
    }
}
