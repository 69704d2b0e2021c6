/*
 * OnOpen loads the trip amount from the cost into a working params object, and OnSave writes it
 * back.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the trip's additional charge on a working copy; the cost is updated only on save.
    /// </summary>
    public class TripAdditionalCostEditParamsViewModel : BaseCostEditParamsViewModel<TripAdditionalCost>
    {
        private TripAdditionalCostParams _params;
        public TripAdditionalCostParams Params => _params ??= new TripAdditionalCostParams();

        public TripAdditionalCostEditParamsViewModel(TripAdditionalCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            // Reloaded on every open, so an unsaved value from an earlier open is dropped.
            Params.AdditionalCost = Cost.Params.AdditionalCost;
        }

        public override void OnSave()
        {
            Cost.Params.AdditionalCost = Params.AdditionalCost;
        }
    }
}
