using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the folding carton board's price per kg on a working copy; the cost is updated only on
    /// save.
    /// </summary>
    public class FoldingCartonCostEditParamsViewModel : BaseCostEditParamsViewModel<FoldingCartonCost>
    {
        private FoldingCartonCostParams _params;
        public FoldingCartonCostParams Params => _params ??= new FoldingCartonCostParams();

        public FoldingCartonCostEditParamsViewModel(FoldingCartonCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.CostPerKg = Cost.Params.CostPerKg;
        }

        public override void OnSave()
        {
            Cost.Params.CostPerKg = Params.CostPerKg;
        }
    }
}
