/*
 * Code-behind for editing a product category: the full constructor builds a
 * ProductCategoryEditViewModel from the editable list's view model and a category id as
 * DataContext, and the parameterless one only loads XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductCategories
{
    public partial class ProductCategoryEdit : DynaUserControl
    {
        public ProductCategoryEdit()
        {
            InitializeComponent();
        }

        public ProductCategoryEdit(ProductCategoriesEditableListViewModel editableListViewModel, int productCategoryId)
        {
            DataContext = new ProductCategoryEditViewModel(editableListViewModel, productCategoryId);
            InitializeComponent();
        }
    }
}
