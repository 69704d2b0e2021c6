/*
 * Lists the product stocks view, with a new list view model as DataContext set before the XAML
 * loads.
 */
using ERP.Core.ViewModels.ProductStocksView;

namespace ERP.Core.UserControls.ProductStocksView
{
    /// <summary>
    /// Interaction logic for ProductStocksViewList.xaml
    /// </summary>
    public partial class ProductStocksViewList
    {
        public ProductStocksViewList()
        {
            DataContext = new ProductStocksViewListViewModel();
            InitializeComponent();
        }
    }
}
