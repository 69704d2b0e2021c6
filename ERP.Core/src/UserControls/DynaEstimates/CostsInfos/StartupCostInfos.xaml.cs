/*
 * Displays a startup cost via a StartupCostInfosViewModel built from the given BaseStartupCost,
 * assigned as DataContext before the XAML is loaded.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    /// <summary>
    /// Interaction logic for StartupCostInfos.xaml
    /// </summary>
    public partial class StartupCostInfos : UserControl
    {

        public StartupCostInfos(BaseStartupCost baseStartupCost)
        {
            DataContext = new StartupCostInfosViewModel(baseStartupCost);
            InitializeComponent();
        }
    }
}
