/*
 * Prices the folding carton board for an estimate. FoldingCartonCostParams holds the price per kg
 * entered through FoldingCartonCostEditParams. FoldingCartonCost turns the BOM's sheet count, the
 * sheet area and the quality's grammage into kg.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The price per kg of the folding carton board.
    /// </summary>
    public class FoldingCartonCostParams : CostParams
    {
        private decimal? _costPerKg;

        public decimal? CostPerKg
        {
            get { return _costPerKg; }
            set
            {
                _costPerKg = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The cost of the folding carton board: the weight of the sheets the BOM takes in for the
    /// quantity (m² times the quality's grammage) at the price per kg.
    /// </summary>
    public class FoldingCartonCost : BaseCost
    {
        private FoldingCartonCostParams _params;

        public FoldingCartonCostParams Params => _params ??= new FoldingCartonCostParams();

        public override bool CanEditParams => true;

        public FoldingCartonCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // Marketed products and BOMs without a detail have no board to price, so they cost 0
            // and set no error.
            if (isMarketed || Bom.BomDetail == null) return 0;

            var productionQualityId = qualityId ?? Bom.BomDetail.ProductionQualityId;
            var grammage = DbContext.Qualities.Where(x => x.Id == productionQualityId).Select(x => x.Grammage).FirstOrDefault();
            // A missing or zero price or grammage would only give a zero cost, so it is reported
            // through ErrorMessage instead. This replaces any earlier message rather than adding
            // to it.
            if (Params.CostPerKg.IsNullOrZero() || grammage.IsNullOrZero())
            {
                ErrorMessage = Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label;
                return 0;
            }

            // Takes the sheet count for the requested quantity, as given by the BOM walk.
            var sheets = BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true);
            // Grammage is in grams per m², so dividing by 1000 gives kg. For example, 500 sheets
            // of 0.8 m² at 300 g/m² weigh 500 * 0.8 * 300 / 1000 = 120 kg, which at 1.5 per kg
            // costs 180.
            var kg = sheets * Bom.BomDetail.M2Sheet * grammage.Value / 1000M;
            return kg * Params.CostPerKg.Value;
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new FoldingCartonCostEditParams(this, saveCallback);
        }
    }
}
