/*
 * Code-behind for a WPF user control that implements DynaUserControl; the constructor only loads
 * the XAML markup and sets no DataContext here.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductGroupsProductCategories
{
    /// <summary>
    /// Interação lógica para ProductGroupsProductCategoriesEditableList.xaml
    /// </summary>
    public partial class ProductGroupsProductCategoriesEditableList : UserControl, DynaUserControl
    {
        public ProductGroupsProductCategoriesEditableList()
        {
            InitializeComponent();
        }
    }
}
