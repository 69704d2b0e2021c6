/*
 * Advanced filter control for order row views: the parameterless constructor only loads XAML,
 * while the other wraps the given BaseViewFilterViewModel<OrderRowItem> in an
 * OrderRowsViewAdvancedFilterViewModel as DataContext.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database.Views;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderRowsViewAdvancedFilter : UserControl, DynaUserControl
    {
        public OrderRowsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public OrderRowsViewAdvancedFilter(BaseViewFilterViewModel<OrderRowItem> filterViewModel)
        {
            DataContext = new OrderRowsViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
