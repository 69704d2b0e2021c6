/*
 * A user control that implements DynaUserControl. The parameterless constructor only loads the
 * markup. The other builds a ProductGroupProductCategoryEditViewModel from the inner editable list
 * view model and the model, and sets it as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductGroupsProductCategories
{
    /// <summary>
    /// Interação lógica para ProductGroupProductCategoryEdit.xaml
    /// </summary>
    public partial class ProductGroupProductCategoryEdit : UserControl, DynaUserControl
    {
        public ProductGroupProductCategoryEdit()
        {
            InitializeComponent();
        }

        public ProductGroupProductCategoryEdit(ProductGroupsProductCategoriesInnerEditableListViewModel editableListViewModel, ProductGroupProductCategoryModel model)
        {
            // The view model is set before InitializeComponent so that markup bindings resolve
            // against it.
            this.DataContext = new ProductGroupProductCategoryEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
