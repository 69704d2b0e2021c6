using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Edits the bought corrugated sheet's parameters (the catalogue supplier, the prices entered
    /// per quantity) on a working copy; the cost is updated only on save.
    /// </summary>
    public class CorrugatedSheetCostEditParamsViewModel : BaseCostEditParamsViewModel<CorrugatedSheetCost>
    {
        private CorrugatedSheetCostParams _params;

        public CorrugatedSheetCostParams Params => _params ??= new CorrugatedSheetCostParams(Cost.EstimatesBuilder);

        public CorrugatedSheetCostEditParamsViewModel(CorrugatedSheetCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback)
        {
        }

        public override void OnOpen()
        {
            Params.QualityCatalogSupplierId = Cost.Params.QualityCatalogSupplierId;
            Params.CorrugatedSheetPrices = Cost.Params.CorrugatedSheetPrices;
            // A price entered on the copy clears the copy's supplier, not the cost's.
            foreach (var price in Params.CorrugatedSheetPrices) price.SetQualityCatalogSupplierNull = () => Params.QualityCatalogSupplierId = null;
        }

        public override void OnSave()
        {
            Cost.Params.QualityCatalogSupplierId = Params.QualityCatalogSupplierId;
            Cost.Params.CorrugatedSheetPrices = Params.CorrugatedSheetPrices;
            foreach (var price in Cost.Params.CorrugatedSheetPrices) price.SetQualityCatalogSupplierNull = () => Cost.Params.QualityCatalogSupplierId = null;
        }
    }
}
