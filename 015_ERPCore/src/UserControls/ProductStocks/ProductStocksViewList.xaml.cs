using ERP.Core.ViewModels.ProductStocksView;

namespace ERP.Core.UserControls.ProductStocks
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
