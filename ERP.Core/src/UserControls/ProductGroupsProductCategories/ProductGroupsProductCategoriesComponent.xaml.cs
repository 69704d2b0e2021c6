/*
 * A WPF user control that implements DynaUserControl and has two constructors; both only load the
 * XAML markup, and neither sets a DataContext in this code-behind.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductGroupsProductCategories
{
    /// <summary>
    /// Interação lógica para ProductGroupsProductCategoriesComponent.xaml
    /// </summary>
    public partial class ProductGroupsProductCategoriesComponent : UserControl, DynaUserControl
    {
        public ProductGroupsProductCategoriesComponent()
        {
            InitializeComponent();
        }


        public ProductGroupsProductCategoriesComponent(int productGroupId, int productCategoryId, int productId)
        {
            InitializeComponent();
        }
    }
}
