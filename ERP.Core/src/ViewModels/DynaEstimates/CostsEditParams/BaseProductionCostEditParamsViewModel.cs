using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the corrugator height of a production cost on a working copy; the cost is updated
    /// only on save.
    /// </summary>
    public class BaseProductionCostEditParamsViewModel : BaseCostEditParamsViewModel<BaseProductionCost>
    {
        private BaseProductionCostParams _params;

        public BaseProductionCostParams Params => _params ??= new BaseProductionCostParams();

        public BaseProductionCostEditParamsViewModel(BaseProductionCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.SelectedHeight = Cost.Params.SelectedHeight;
        }

        public override void OnSave()
        {
            Cost.Params.SelectedHeight = Params.SelectedHeight;
        }
    }
}
