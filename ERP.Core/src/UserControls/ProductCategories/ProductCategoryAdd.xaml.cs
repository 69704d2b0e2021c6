/*
 * Code-behind for adding a product category: the full constructor passes the editable list's view
 * model and a ProductCategoryModel to a new ProductCategoryAddViewModel used as DataContext, and
 * the parameterless one only loads XAML.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductCategories
{
    public partial class ProductCategoryAdd : DynaUserControl
    {
        public ProductCategoryAdd()
        {
            InitializeComponent();
        }

        public ProductCategoryAdd(ProductCategoriesEditableListViewModel editableListViewModel,
            ProductCategoryModel model)
        {
            DataContext = new ProductCategoryAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
