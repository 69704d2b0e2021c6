/*
 * Advanced filter panel for purchase orders; the constructor wraps the search view model it is
 * given in a PurchaseOrdersAdvancedFilterViewModel and binds the XAML to it.
 */
using ERP.Core.UserControls.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Core.Models;

namespace ERP.Core.UserControls.PurchaseOrders
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrdersAdvancedFilter.xaml
    /// </summary>
    public partial class PurchaseOrdersAdvancedFilter : DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, with no view model attached.
        /// </summary>
        public PurchaseOrdersAdvancedFilter() => InitializeComponent();
        public PurchaseOrdersAdvancedFilter(BaseFilterViewModel<PurchaseOrderModel, PurchaseOrder> searchViewModel)
        {
            DataContext = new PurchaseOrdersAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
