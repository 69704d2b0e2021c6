/*
 * Orders search list control: given an order id and an optional DynaWindow, it builds an
 * OrdersSearchListViewModel as DataContext; the parameterless constructor only loads XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrdersSearchList : UserControl, DynaUserControl
    {
        public OrdersSearchList()
        {
            InitializeComponent();
        }

        public OrdersSearchList(int orderId, DynaWindow dynaWindow = null)
        {
            DataContext = new OrdersSearchListViewModel(orderId, dynaWindow);
            InitializeComponent();
        }
    }
}
