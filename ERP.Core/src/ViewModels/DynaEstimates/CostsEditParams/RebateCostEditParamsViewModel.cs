using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the rebate percentage (none: the customer's rebate) on a working copy; the cost is updated
    /// only on save.
    /// </summary>
    public class RebateCostEditParamsViewModel : BaseCostEditParamsViewModel<RebateCost>
    {
        private RebateCostParams _params;
        public RebateCostParams Params => _params ??= new RebateCostParams();

        public RebateCostEditParamsViewModel(RebateCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.Percentage = Cost.Params.Percentage;
        }

        public override void OnSave()
        {
            Cost.Params.Percentage = Params.Percentage;
        }
    }
}
