/*
 * Code-behind for the customers advanced filter, which either inherits its DataContext or wraps a
 * shared filter view model over CustomerItem rows in its own view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomersView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.CustomersView
{
    /// <summary>
    /// Logica di interazione per CustomersViewAdvancedFilter.xaml
    /// </summary>
    public partial class CustomersViewAdvancedFilter : UserControl, DynaUserControl
    {
        public CustomersViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public CustomersViewAdvancedFilter(BaseViewFilterViewModel<CustomerItem> filterViewModel)
        {
            // Because the filter view model is handed in, this control and its caller can share
            // the same filter object; the new view model is set before the XAML loads.
            DataContext = (object)new CustomersViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
