/*
 * Dialog that edits the single Value of a DynamicCost. The value is buffered in Params between
 * OnOpen and OnSave, so cancelling leaves the cost unchanged.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    public class DynamicCostEditParamsViewModel : BaseCostEditParamsViewModel<DynamicCost>
    {
        private DynamicCostParams _params;
        public DynamicCostParams Params
        {
            get
            {
                if(_params == null)
                {
                    _params = new DynamicCostParams();
                }
                return _params;
            }
        }

        public DynamicCostEditParamsViewModel(DynamicCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
            
        }

        public override void OnOpen()
        {
            // Fills the buffer from the cost; needs a non-null Cost.
            Params.Value = Cost.Params.Value;
        }

        public override void OnSave()
        {
            // Commits the edited value into the cost's own parameters.
            Cost.Params.Value = Params.Value;
        }
    }
}
