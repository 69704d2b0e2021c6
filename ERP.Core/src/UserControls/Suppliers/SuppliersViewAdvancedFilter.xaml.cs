/*
 * Advanced filter for the suppliers view, wrapping the given supplier filter view model in its own
 * DataContext.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database.Views;

namespace ERP.Core.UserControls.Suppliers
{
    public partial class SuppliersViewAdvancedFilter : UserControl, DynaUserControl
    {
        public SuppliersViewAdvancedFilter(BaseViewFilterViewModel<SupplierItem> filterViewModel)
        {
            DataContext = new SuppliersViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
