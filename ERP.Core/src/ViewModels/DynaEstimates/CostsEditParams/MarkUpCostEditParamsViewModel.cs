using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the mark-up percentage (none: the customer's mark-up) on a working copy; the cost is
    /// updated only on save.
    /// </summary>
    public class MarkUpCostEditParamsViewModel : BaseCostEditParamsViewModel<MarkUpCost>
    {
        private MarkUpCostParams _params;
        public MarkUpCostParams Params => _params ??= new MarkUpCostParams();

        public MarkUpCostEditParamsViewModel(MarkUpCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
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
