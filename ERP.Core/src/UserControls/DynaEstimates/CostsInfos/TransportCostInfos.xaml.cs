/*
 * Code-behind for a WPF control that presents one transport cost: the passed TransportCost is
 * wrapped in a TransportCostInfosViewModel and assigned as data context before the XAML loads.
 */
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    /// <summary>
    /// Interação lógica para TransportCostInfos.xam
    /// </summary>
    public partial class TransportCostInfos : UserControl
    {
        public TransportCostInfos(TransportCost transportCost)
        {
            DataContext = new TransportCostInfosViewModel(transportCost);
            InitializeComponent();
        }
    }
}
