/*
 * Code-behind for a WPF control that displays one paper cost by wrapping the passed PaperCost in a
 * PaperCostInfosViewModel that serves as data context.
 */
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    /// <summary>
    /// Interação lógica para PaperCostInfos.xam
    /// </summary>
    public partial class PaperCostInfos : UserControl
    {
        public PaperCostInfos(PaperCost paperCost)
        {
            DataContext = new PaperCostInfosViewModel(paperCost);
            InitializeComponent();
        }
    }
}
