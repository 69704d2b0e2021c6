/*
 * Selectable actions control with no parameterless constructor: the caller's
 * OrdersEditableListViewModel or OrderRowsViewListViewModel becomes DataContext before the XAML
 * loads, so bindings resolve against it.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.OrderRowsViews;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrdersEditableListSelectableActions : UserControl
    {
        public OrdersEditableListSelectableActions(OrdersEditableListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }

        public OrdersEditableListSelectableActions(OrderRowsViewListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
