/*
 * Advanced filter control for orders: the parameterless constructor only loads XAML, while the
 * other wraps the given BaseFilterViewModel<OrderModel, Order> in an OrdersAdvancedFilterViewModel
 * as DataContext.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrdersAdvancedFilter : UserControl, DynaUserControl
    {
        public OrdersAdvancedFilter()
        {
            InitializeComponent();
        }

        public OrdersAdvancedFilter(BaseFilterViewModel<OrderModel, Order> filterViewModel)
        {
            DataContext = new OrdersAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
