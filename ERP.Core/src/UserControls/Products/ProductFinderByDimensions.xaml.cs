/*
 * Binds this control's XAML to a products advanced-filter view model supplied by the caller.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Products
{
    /// <summary>
    /// Logica di interazione per ProductFinderByDimensions.xaml
    /// </summary>
    public partial class ProductFinderByDimensions : UserControl, DynaUserControl
    {
        public ProductFinderByDimensions(ProductsAdvancedFilterViewModel advancedFilterViewModel)
        {
            // Set before InitializeComponent so XAML elements inherit this context as they are
            // created.
            DataContext = advancedFilterViewModel;
            InitializeComponent();
        }
    }
}
