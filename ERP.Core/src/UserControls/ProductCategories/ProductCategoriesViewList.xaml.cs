/*
 * Code-behind that only loads the control's XAML content; it sets no DataContext, so it uses the
 * inherited one.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.ProductCategories
{
    public partial class ProductCategoriesViewList : DynaUserControl
    {
        public ProductCategoriesViewList()
        {
            InitializeComponent();
        }
    }
}
