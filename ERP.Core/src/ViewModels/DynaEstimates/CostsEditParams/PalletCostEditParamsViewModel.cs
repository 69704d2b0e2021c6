using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the pallet cost's parameters (whether it is charged, the overridden pallet and routing
    /// prices, the pallets per quantity) on a working copy; the cost is updated only on save.
    /// </summary>
    public class PalletCostEditParamsViewModel : BaseCostEditParamsViewModel<PalletCost>
    {
        private PalletCostParams _params;
        public PalletCostParams Params => _params ??= new PalletCostParams(Cost.EstimatesBuilder, Cost.Params.QuantityPerPallet);

        public PalletCostEditParamsViewModel(PalletCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.ShouldCalculate = Cost.Params.ShouldCalculate;
            Params.OverridedPalletCost = Cost.Params.OverridedPalletCost;
            Params.OverridedPalletEstimateRoutingPrice = Cost.Params.OverridedPalletEstimateRoutingPrice;
            Params.QuantityPalletCosts = Cost.Params.QuantityPalletCosts;
        }

        public override void OnSave()
        {
            Cost.Params.ShouldCalculate = Params.ShouldCalculate;
            Cost.Params.OverridedPalletCost = Params.OverridedPalletCost;
            Cost.Params.OverridedPalletEstimateRoutingPrice = Params.OverridedPalletEstimateRoutingPrice;
            Cost.Params.QuantityPalletCosts = Params.QuantityPalletCosts;
        }
    }
}
