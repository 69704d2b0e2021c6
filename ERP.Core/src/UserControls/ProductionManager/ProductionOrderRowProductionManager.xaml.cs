/*
 * Shows production management for one production order row. It builds its view model from the row
 * id, passing true, and then loads the XAML.
 */
using ERP.Core.ViewModels.GhostProductionManager;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionManager
{
    /// <summary>
    /// Interaction logic for ProductionOrderRowProductionManager.xaml
    /// </summary>
    public partial class ProductionOrderRowProductionManager : UserControl
    {        
        public ProductionOrderRowProductionManager(int productionOrderRowId)
        {
            DataContext = new ProductionOrderRowProductionManagerViewModel(productionOrderRowId, true);
            InitializeComponent();
        }
    }
}
