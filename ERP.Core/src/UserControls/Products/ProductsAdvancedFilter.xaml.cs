/*
 * Loads the products advanced filter XAML; given a BaseFilterViewModel over ProductModel and
 * Product, it first sets DataContext to a ProductsAdvancedFilterViewModel that wraps that search
 * view model as given.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductsAdvancedFilter : UserControl, DynaUserControl
    {
        public ProductsAdvancedFilter()
        {
            InitializeComponent();
        }

        public ProductsAdvancedFilter(BaseFilterViewModel<ProductModel, Product> searchViewModel)
        {
            DataContext = new ProductsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
