/*
 * Order status control whose constructors only load XAML; neither assigns a DataContext, so its
 * bindings use whatever DataContext WPF inherits from the hosting element.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderStatusView : UserControl, DynaUserControl
    {
        public OrderStatusView()
        {
            InitializeComponent();
        }

        public OrderStatusView(OrdersEditableListViewModel editableListViewModel, OrderModel orderModel)
        {
            InitializeComponent();
        }
    }
}
