/*
 * Advanced filter for the product stocks view. It wraps the given filter view model in its own
 * DataContext before the XAML loads.
 */
using ERP.Core.ViewModels.ProductStocksView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductStocksView
{
    /// <summary>
    /// Interaction logic for ProductStocksViewAdvancedFilter.xaml
    /// </summary>
    public partial class ProductStocksViewAdvancedFilter : UserControl
    {
        public ProductStocksViewAdvancedFilter(ProductStocksViewFilterViewModel filterViewModel)
        {
            DataContext = new ProductStocksViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
