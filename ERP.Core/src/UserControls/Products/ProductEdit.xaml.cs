/*
 * Loads the product edit form XAML; the second constructor first sets DataContext to a
 * ProductEditViewModel built from the editable list view model and a product id.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductEdit : UserControl, DynaUserControl
    {
        public ProductEdit()
        {
            InitializeComponent();
        }

        public ProductEdit(ProductsEditableListViewModel editableListViewModel, int productId)
        {
            DataContext = new ProductEditViewModel(editableListViewModel, productId);
            InitializeComponent();
        }
    }
}
