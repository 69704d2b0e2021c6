/*
 * Code-behind for the product search's advanced filter panel. The filter constructor wraps the
 * caller's BaseDynaSearchFilterViewModel<ProductDynaSearchItem> in a
 * ProductsDynaSearchAdvancedFilterViewModel and sets it as DataContext.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.DynaSearchs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsView
{
    /// <summary>
    /// Interaction logic for ProductsDynaSearchAdvancedFilter.xaml
    /// </summary>
    public partial class ProductsDynaSearchAdvancedFilter : DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, leaving DataContext to be inherited from the parent element.
        /// </summary>
        public ProductsDynaSearchAdvancedFilter()
        {
            InitializeComponent();
        }

        public ProductsDynaSearchAdvancedFilter(BaseDynaSearchFilterViewModel<ProductDynaSearchItem> filterViewModel)
        {
            DataContext = new ProductsDynaSearchAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }
    }
}
