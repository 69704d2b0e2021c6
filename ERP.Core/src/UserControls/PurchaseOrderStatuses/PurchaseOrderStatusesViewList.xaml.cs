/*
 * Code-behind for the purchase order status list view; each instance creates its own list view
 * model, so separate instances share no list state.
 */
using Humanizer;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PurchaseOrderStatuses;
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using ERP.Core.Models;


namespace ERP.Core.UserControls.PurchaseOrderStatuses
{
    /// <summary>
    /// to see the PurchaseOrderStatuses List View/>
    /// </summary>
    public partial class PurchaseOrderStatusesViewList : UserControl
    {
        public PurchaseOrderStatusesViewList()
        {
            // The DataContext is assigned before the XAML loads, so its bindings see this view
            // model at once.
            DataContext = new PurchaseOrderStatusesViewListViewModel();
            InitializeComponent();
        }
    }
}
