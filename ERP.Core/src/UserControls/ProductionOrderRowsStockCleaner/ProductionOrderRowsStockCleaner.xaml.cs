/*
 * Hosts the stock cleaner for production order rows, binding it to a new view model before the
 * XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductionOrderRowsStockCleaner;

namespace ERP.Core.UserControls.ProductionOrderRowsStockCleaner
{
    /// <summary>
    /// Logica di interazione per ProductionOrderRowsStockCleaner.xaml
    /// </summary>
    public partial class ProductionOrderRowsStockCleaner : UserControl, DynaUserControl
    {
        public ProductionOrderRowsStockCleaner()
        {
            DataContext = new ProductionOrderRowsStockCleanerViewModel();
            InitializeComponent();
        }
    }
}
