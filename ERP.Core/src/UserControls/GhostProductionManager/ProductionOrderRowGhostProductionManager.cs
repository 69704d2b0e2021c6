/*
 * Shows the ghost production view for one production order row: the row id given to the
 * constructor goes straight into a new view model, which becomes the data context.
 */
using ERP.Core.ViewModels.GhostProductionManager;
using System.Windows.Controls;

namespace ERP.Core.UserControls.GhostProductionManager
{
    /// <summary>
    /// Logica di interazione per ProductionOrderRowGhostProductionManager.xaml
    /// </summary>
    public partial class ProductionOrderRowGhostProductionManager : UserControl
    {
        public ProductionOrderRowGhostProductionManager(int productionOrderRowId)
        {
            DataContext = new ProductionOrderRowGhostProductionManagerViewModel(productionOrderRowId);
            InitializeComponent();
        }
    }
}
