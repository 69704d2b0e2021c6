/*
 * Code-behind for the product view's advanced filter panel. The filter constructor wraps the
 * caller's BaseViewFilterViewModel<ProductItem> in a ProductsViewAdvancedFilterViewModel, which
 * becomes DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsView
{
    /// <summary>
    /// Interaction logic for ProductsViewAdvancedFilter.xaml
    /// </summary>
    public partial class ProductsViewAdvancedFilter : DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, so DataContext comes from the parent element.
        /// </summary>
        public ProductsViewAdvancedFilter()
        {
            InitializeComponent();
        }
        
        public ProductsViewAdvancedFilter(BaseViewFilterViewModel<ProductItem> filterViewModel)
        {
            DataContext = new ProductsViewAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }
    }
}
