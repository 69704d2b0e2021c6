/*
 * Loads the product view XAML; the second constructor first sets DataContext to a
 * ProductViewViewModel built from any IViewListViewModel over ProductModel and Product, plus the
 * ProductModel to show.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;

namespace ERP.Core.UserControls.Products
{
    public partial class ProductView : UserControl, DynaUserControl
    {
        public ProductView()
        {
            InitializeComponent();
        }

        public ProductView(IViewListViewModel<ProductModel, Product> viewListViewModel, ProductModel model)
        {
            DataContext = new ProductViewViewModel(viewListViewModel, model);
            InitializeComponent();
        }
    }
}
