/*
 * Add form for products values. Its view model starts with no product category and with a product
 * model wrapped around a newly constructed Database.Product entity.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsValues
{
    /// <summary>
    /// Interaction logic for ProductsValueAdd.xaml
    /// </summary>
    public partial class ProductsValueAdd : UserControl, DynaUserControl
    {
        public ProductsValueAdd()
        {
            DataContext = new ProductsValueAddViewModel(productCategory: null, product: new ProductModel(new Database.Product()));
            InitializeComponent();
        }
    }
}
