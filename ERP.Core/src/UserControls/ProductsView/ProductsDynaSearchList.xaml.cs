/*
 * Code-behind for a product search list built around one product. It sets a
 * ProductsDynaSearchListViewModel as DataContext before loading the XAML.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.ProductsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsView
{
    /// <summary>
    /// Interaction logic for ProductsDynaSearchList.xaml
    /// </summary>
    public partial class ProductsDynaSearchList : DynaUserControl
    {
        public ProductsDynaSearchList(ProductModel productModel, bool shouldPaginate = true, string dialogHostIdentifier = "SearchList_DialogHost", DynaWindow window = null)
        {
            // productModel and its Entity are both dereferenced here, so neither may be null; a
            // null window is passed on unchanged.
            DataContext = new ProductsDynaSearchListViewModel(productModel.Entity.Id, window, true);

            InitializeComponent();
        }

        public ProductsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
