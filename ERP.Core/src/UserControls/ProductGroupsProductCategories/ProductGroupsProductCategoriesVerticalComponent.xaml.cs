/*
 * A WPF user control that implements DynaUserControl and has two constructors, one parameterless
 * and one taking three integers; both only load the XAML markup, and neither sets a DataContext in
 * this code-behind.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductGroupsProductCategories
{
    /// <summary>
    /// Interação lógica para ProductGroupsProductCategoriesVerticalComponent.xaml
    /// </summary>
    public partial class ProductGroupsProductCategoriesVerticalComponent : UserControl, DynaUserControl
    {
        public ProductGroupsProductCategoriesVerticalComponent()
        {
            InitializeComponent();
        }


        public ProductGroupsProductCategoriesVerticalComponent(int productGroupId, int productCategoryId, int productId)
        {
            InitializeComponent();
        }
    }
}
