/*
 * Editor control for a markup cost, whose data context is a view model built from the cost.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsEditParams
{
    public partial class MarkUpCostEditParams : UserControl
    {
        /// <summary>
        /// Fully qualified type names stand in for the using directives found in the sibling
        /// editors.
        /// </summary>
        public MarkUpCostEditParams(MarkUpCost markUpCost, System.Action<System.Collections.Generic.List<ERP.Core.Models.EstimateModel>> saveCallback)
        {
            DataContext = new MarkUpCostEditParamsViewModel(markUpCost, saveCallback);
            InitializeComponent();
        }
    }
}
