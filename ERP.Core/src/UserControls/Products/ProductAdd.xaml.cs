/*
 * Loads the product add form XAML; the second constructor first sets DataContext to a
 * ProductAddViewModel built from the owning editable list view model and the given ProductModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductAdd : UserControl, DynaUserControl
    {
        public ProductAdd()
        {
            InitializeComponent();
        }

        public ProductAdd(ProductsEditableListViewModel editableListViewModel, ProductModel model)
        {
            DataContext = new ProductAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
