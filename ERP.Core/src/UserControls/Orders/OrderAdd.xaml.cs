/*
 * Code-behind for an order-adding control whose DataContext is an OrderAddViewModel, built from a
 * new list view model and an empty OrderModel, or from the caller's.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderAdd : UserControl, DynaUserControl
    {
        public OrderAdd()
        {
            // DataContext is assigned before InitializeComponent, so bindings created from the
            // XAML find it immediately.
            DataContext = new OrderAddViewModel(new OrdersEditableListViewModel(true), new OrderModel());
            InitializeComponent();
        }

        public OrderAdd(OrdersEditableListViewModel editableListViewModel, OrderModel orderModel)
        {
            DataContext = new OrderAddViewModel(editableListViewModel, orderModel);
            InitializeComponent();
        }
    }
}
