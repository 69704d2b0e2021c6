/*
 * Lets the user edit the four per-m² rates of CorrugatedSheetExtraCost. OnOpen copies them from
 * the cost into a separate params object that the dialog edits, and OnSave copies them back.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the extra sheet cost's rates per m² on a working copy; the cost is updated only on save.
    /// </summary>
    public class CorrugatedSheetExtraCostEditParamsViewModel : BaseCostEditParamsViewModel<CorrugatedSheetExtraCost>
    {
        private CorrugatedSheetExtraCostParams _params;
        /// <summary>
        /// Built from the cost's EstimatesBuilder on first use and reused for every later open.
        /// </summary>
        public CorrugatedSheetExtraCostParams Params => _params ??= new CorrugatedSheetExtraCostParams(Cost.EstimatesBuilder);

        public CorrugatedSheetExtraCostEditParamsViewModel(CorrugatedSheetExtraCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            // Runs on each open, so edits abandoned earlier do not carry over into the working
            // copy.
            Params.CostPerM2A = Cost.Params.CostPerM2A;
            Params.CostPerM2B = Cost.Params.CostPerM2B;
            Params.CostPerM2C = Cost.Params.CostPerM2C;
            Params.CostPerM2D = Cost.Params.CostPerM2D;
        }

        public override void OnSave()
        {
            // All four rates are written back together. A rate added to the params must be copied
            // here and in OnOpen, or its edits are lost.
            Cost.Params.CostPerM2A = Params.CostPerM2A;
            Cost.Params.CostPerM2B = Params.CostPerM2B;
            Cost.Params.CostPerM2C = Params.CostPerM2C;
            Cost.Params.CostPerM2D = Params.CostPerM2D;
        }
    }
}
