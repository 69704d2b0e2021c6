/*
 * Code-behind with two constructors: one builds a ProductCategoriesSearchListViewModel from a
 * category id and an optional DynaWindow before loading XAML, and the parameterless one sets no
 * DataContext, so the inherited one applies.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductCategories
{
    public partial class ProductCategoriesSearchList : DynaUserControl
    {
        public ProductCategoriesSearchList(int productCategoryId, DynaWindow dynaWindow = null)
        {
            DataContext = new ProductCategoriesSearchListViewModel(productCategoryId, dynaWindow);
            InitializeComponent();
        }

        public ProductCategoriesSearchList()
        {
            InitializeComponent();
        }
    }
}
