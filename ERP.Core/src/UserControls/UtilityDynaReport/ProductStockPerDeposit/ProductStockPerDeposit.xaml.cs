/*
 * Shows stock per deposit, binding its XAML to a new ProductStockPerDepositViewModel set as
 * DataContext before InitializeComponent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.ProductStockPerDeposit
{
    public partial class ProductStockPerDeposit : UserControl
    {
        public ProductStockPerDeposit()
        {
            DataContext = new ERP.Core.ViewModels.ProductStockPerDepositViewModel();
            InitializeComponent();
        }
    }
}
