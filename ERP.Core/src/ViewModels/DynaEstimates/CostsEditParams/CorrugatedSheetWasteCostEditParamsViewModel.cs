using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the waste percentage of the corrugated sheet on a working copy; the cost is updated
    /// only on save (none entered: the percentage of the sheet's square metres band).
    /// </summary>
    public class CorrugatedSheetWasteCostEditParamsViewModel : BaseCostEditParamsViewModel<CorrugatedSheetWasteCost>
    {
        private CorrugatedSheetWasteCostParams _params;

        public CorrugatedSheetWasteCostParams Params => _params ??= new CorrugatedSheetWasteCostParams();

        public CorrugatedSheetWasteCostEditParamsViewModel(CorrugatedSheetWasteCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.WastePercentage = Cost.Params.WastePercentage;
        }

        public override void OnSave()
        {
            Cost.Params.WastePercentage = Params.WastePercentage;
        }
    }
}
