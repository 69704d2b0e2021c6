using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the subcontracted work amounts per quantity on a working copy (the params keep clones);
    /// the cost is updated only on save.
    /// </summary>
    public class EasySubcontractorWorkCostEditParamsViewModel : BaseCostEditParamsViewModel<EasySubcontractorWorkCost>
    {
        private EasySubcontractorWorkCostParams _params;
        public EasySubcontractorWorkCostParams Params => _params ??= new EasySubcontractorWorkCostParams(Cost.EstimatesBuilder, Cost.Params.DefaultValue);

        public EasySubcontractorWorkCostEditParamsViewModel(EasySubcontractorWorkCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.EstimateSubcontractorWorkCosts = Cost.Params.EstimateSubcontractorWorkCosts;
        }

        public override void OnSave()
        {
            Cost.Params.EstimateSubcontractorWorkCosts = Params.EstimateSubcontractorWorkCosts;
        }
    }
}
