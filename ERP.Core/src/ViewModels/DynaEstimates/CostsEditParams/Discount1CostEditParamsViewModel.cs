/*
 * Dialog that edits the Discount1 value of a Discount1Cost through a separate Params object.
 * OnOpen copies the value in and OnSave writes it back, so the cost is untouched until saved.
 */
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.Models;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    public class Discount1CostEditParamsViewModel : BaseCostEditParamsViewModel<Discount1Cost>
    {
        private Discount1CostParams _params;
        public Discount1CostParams Params
        {
            get
            {
                if(_params == null)
                {
                    _params = new Discount1CostParams();
                }
                return _params;
            }
        }

        public Discount1CostEditParamsViewModel(Discount1Cost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
            
        }

        public override void OnOpen()
        {
            // Loads the current discount into the buffer; Cost must already be set.
            Params.Discount1 = Cost.Params.Discount1;
        }

        public override void OnSave()
        {
            // The only point where the edited discount reaches the cost itself.
            Cost.Params.Discount1 = Params.Discount1;
        }
    }
}
