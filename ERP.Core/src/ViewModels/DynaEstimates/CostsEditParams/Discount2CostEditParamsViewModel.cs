/*
 * Dialog that edits the Discount2 value of a Discount2Cost. The value is copied into Params on
 * open and written back to Cost.Params only on save.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    public class Discount2CostEditParamsViewModel : BaseCostEditParamsViewModel<Discount2Cost>
    {
        private Discount2CostParams _params;
        public Discount2CostParams Params
        {
            get
            {
                if (_params == null)
                {
                    _params = new Discount2CostParams();
                }
                return _params;
            }
        }

        public Discount2CostEditParamsViewModel(Discount2Cost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {

        }

        public override void OnOpen()
        {
            // Copies the cost's discount into the edit buffer; Cost must be set, or this throws.
            Params.Discount2 = Cost.Params.Discount2;
        }

        public override void OnSave()
        {
            // Writes the buffer back; the base Save runs this before closing the window.
            Cost.Params.Discount2 = Params.Discount2;
        }
    }
}
