/*
 * Code-behind for the customer prospect advanced filter; the second constructor hands the
 * CustomerItem filter view model to a CustomersProspectViewAdvancedFilterViewModel and sets that
 * as DataContext, while the parameterless one inherits it.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomersProspect;
using ERP.Database;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomersProspect
{
    public partial class CustomersProspectViewAdvancedFilter : UserControl, DynaUserControl
    {
        public CustomersProspectViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public CustomersProspectViewAdvancedFilter(BaseViewFilterViewModel<CustomerItem> filterViewModel)
        {
            DataContext = new CustomersProspectViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
