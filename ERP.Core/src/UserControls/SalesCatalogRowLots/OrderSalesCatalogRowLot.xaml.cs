/*
 * Code-behind for a WPF user control whose view model is built from a sales catalog row lot model
 * and a database context.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesCatalogRowLots
{
    public partial class OrderSalesCatalogRowLot : UserControl, DynaUserControl
    {
        public OrderSalesCatalogRowLot()
        {
            InitializeComponent();
        }

        public OrderSalesCatalogRowLot(SalesCatalogRowLotModel model, ErpDatabaseContainer dbContext)
        {
            // Set before InitializeComponent so elements created while the XAML loads bind to this
            // view model.
            DataContext = new OrderSalesCatalogRowLotViewModel(model, dbContext);
            InitializeComponent();
        }
    }
}
