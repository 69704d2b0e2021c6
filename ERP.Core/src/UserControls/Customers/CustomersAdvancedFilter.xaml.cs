/*
 * Code-behind for a customer advanced-filter control. It loads its markup, and when given the
 * shared filter view model it wraps that in a CustomersAdvancedFilterViewModel used as
 * DataContext.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Customers;

namespace ERP.Core.UserControls.Customers
{
    /// <summary>
    /// Logica di interazione per CustomersAdvancedFilter.xaml
    /// </summary>
    public partial class CustomersAdvancedFilter : UserControl
    {
        /// <summary>
        /// No DataContext is assigned by this constructor.
        /// </summary>
        public CustomersAdvancedFilter()
        {
            InitializeComponent();
        }

        public CustomersAdvancedFilter (BaseFilterViewModel<CustomerModel, Database.Customer> searchViewModel)
        {
            // The `as` cast yields null when the passed view model is not a
            // CustomersFilterViewModel, and that null is then what the wrapper receives.
            DataContext = new CustomersAdvancedFilterViewModel(searchViewModel as CustomersFilterViewModel);
            InitializeComponent();
        }
    }
}
