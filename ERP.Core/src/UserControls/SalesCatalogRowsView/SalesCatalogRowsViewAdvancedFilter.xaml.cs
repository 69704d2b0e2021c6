/*
 * A filter control with two construction paths. Without arguments, it keeps whatever DataContext
 * it inherits. With a filter view model, it sets up its own view model around that filter before
 * the XAML bindings load.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SalesCatalogRowsView;
using ERP.Database.Views;
using System.Drawing.Imaging;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesCatalogRowsView
{
    public partial class SalesCatalogRowsViewAdvancedFilter : DynaUserControl
    {
        public SalesCatalogRowsViewAdvancedFilter()
        {
            InitializeComponent();
        }
        public SalesCatalogRowsViewAdvancedFilter( BaseViewFilterViewModel<SalesCatalogRowItem> filterViewModel)
        {
            this.DataContext = new SalesCatalogRowsViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
