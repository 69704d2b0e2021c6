/*
 * Code-behind for a view that adds a purchase order status. One constructor builds an add view
 * model from a starting model; the parameterless one relies on an inherited DataContext.
 */
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Database;
using MongoDB.Driver;

namespace ERP.Core.UserControls.PurchaseOrderStatuses
{
    /// <summary>
    /// UserControl to do add on a PurchaseOrderStatus/>
    /// </summary>
    public partial class PurchaseOrderStatusAdd : UserControl, DynaUserControl
    {
        public PurchaseOrderStatusAdd()
        {
            InitializeComponent();
        }
        public PurchaseOrderStatusAdd(PurchaseOrderStatusModel model)
        {
            // Null is passed for the list view model, so this add view model is built without a
            // link to any list.
            DataContext = new PurchaseOrderStatusAddViewModel(editableListViewModel: null , entityModel: model);
            InitializeComponent();
        }
    }
}
