/*
 * Fills two XAML-defined slots with child controls, one for a FixProductionCost and one for a
 * FixStartupCost, and sets no data context of its own.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    /// <summary>
    /// Interação lógica para SpecialProductionStartupCostInfos.xam
    /// </summary>
    public partial class SpecialProductionStartupCostInfos : UserControl
    {
        public SpecialProductionStartupCostInfos(FixProductionCost fixProductionCost, FixStartupCost startupProductionCost)
        {
            // This runs first because the named slots filled below do not exist until the XAML is
            // loaded.
            InitializeComponent();

            ProductionCost.Content = new ProductionCostInfos(fixProductionCost);
            StartupCost.Content = new StartupCostInfos(startupProductionCost);
        }
    }
}
