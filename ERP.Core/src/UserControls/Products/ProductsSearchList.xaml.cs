/*
 * Loads the products search list XAML; the first constructor sets DataContext to a
 * ProductsSearchListViewModel built from the given product's entity id and the optional
 * DynaWindow, which defaults to null.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.Products
{
    /// <summary>
    /// Interaction logic for ProductsSearchList.xaml
    /// </summary>
    public partial class ProductsSearchList : UserControl, DynaUserControl
    {
        public ProductsSearchList(ProductModel productModel, bool shouldPaginate = true, string dialogHostIdentifier = "SearchList_DialogHost", DynaWindow window = null)
        {
            // productModel and its Entity must both be non-null here, or reading Entity.Id throws.
            DataContext = new ProductsSearchListViewModel(productModel.Entity.Id,window);
            InitializeComponent();
        }

        public ProductsSearchList()
        {
            InitializeComponent();
        }
    }
}
