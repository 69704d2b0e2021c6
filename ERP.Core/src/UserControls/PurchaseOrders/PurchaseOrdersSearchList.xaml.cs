/*
 * Search list of purchase orders, driven by a PurchaseOrdersSearchListViewModel created from a
 * purchase-order id and an optional hosting window.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrdersSearchList.xaml
    /// </summary>
    public partial class PurchaseOrdersSearchList : DynaUserControl
    {
        public PurchaseOrdersSearchList() => InitializeComponent();

        /// <summary>
        /// dynaWindow defaults to null and is passed unchanged to the view model.
        /// </summary>
        public PurchaseOrdersSearchList(int purchaseOrderId, DynaWindow dynaWindow = null)
        {
            DataContext = new PurchaseOrdersSearchListViewModel(purchaseOrderId, dynaWindow);
            InitializeComponent();
        }
    }
}
