/*
 * A user control that implements DynaUserControl. The parameterless constructor only loads the
 * markup. The other builds a ProductGroupProductCategoryAddViewModel from the inner editable list
 * view model and the model, and sets it as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductGroupsProductCategories
{
    /// <summary>
    /// Interação lógica para ProductGroupProductCategoryAdd.xaml
    /// </summary>
    public partial class ProductGroupProductCategoryAdd : UserControl, DynaUserControl
    {
        public ProductGroupProductCategoryAdd()
        {
            InitializeComponent();
        }

        public ProductGroupProductCategoryAdd(ProductGroupsProductCategoriesInnerEditableListViewModel editableListViewModel, ProductGroupProductCategoryModel model)
        {
            // The view model is set before InitializeComponent so that markup bindings resolve
            // against it.
            this.DataContext = new ProductGroupProductCategoryAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
