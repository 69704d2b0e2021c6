using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the sales agent's commission percentage (none: that of the customer's agent) on a working
    /// copy; the cost is updated only on save.
    /// </summary>
    public class SalesAgentCommissionRuleEditParamViewModel : BaseCostEditParamsViewModel<SalesAgentCommissionCost>
    {
        private SalesAgentCommissionCostParams _params;
        public SalesAgentCommissionCostParams Params => _params ??= new SalesAgentCommissionCostParams();

        public SalesAgentCommissionRuleEditParamViewModel(SalesAgentCommissionCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.Commission = Cost.Params.Commission;
        }

        public override void OnSave()
        {
            Cost.Params.Commission = Params.Commission;
        }
    }
}
