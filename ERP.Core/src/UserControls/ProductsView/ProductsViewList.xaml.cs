/*
 * Code-behind that gives each product list its own new ProductsViewListViewModel as DataContext,
 * assigned before the XAML loads.
 */
using ERP.Core.ViewModels.ProductsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductsView
{
    /// <summary>
    /// Interaction logic for ProductsViewList.xaml
    /// </summary>
    public partial class ProductsViewList : UserControl
    {
        public ProductsViewList()
        {
            DataContext = new ProductsViewListViewModel();

            InitializeComponent();
        }
    }
}
