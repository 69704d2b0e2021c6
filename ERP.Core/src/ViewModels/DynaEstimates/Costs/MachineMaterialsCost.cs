using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The prices of the machine materials: paint and ink per m², glue per unit.
    /// </summary>
    public class MachineMaterialsCostParams : CostParams
    {
        private decimal? _m2PaintCost;
        private decimal? _m2InkCost;
        private decimal? _glueCostPerUnit;

        public decimal? M2PaintCost { get { return _m2PaintCost; } set { _m2PaintCost = value; NotifyPropertyChanged(); } }
        public decimal? M2InkCost { get { return _m2InkCost; } set { _m2InkCost = value; NotifyPropertyChanged(); } }
        public decimal? GlueCostPerUnit { get { return _glueCostPerUnit; } set { _glueCostPerUnit = value; NotifyPropertyChanged(); } }
    }

    /// <summary>
    /// The materials the machines use (MATMAC): the BOM's painted and inked m² per unit at their
    /// price per m², and the glue per unit, for the quantity.
    /// </summary>
    public class MachineMaterialsCost : BaseCost
    {
        private MachineMaterialsCostParams _params;

        public MachineMaterialsCostParams Params => _params ??= new MachineMaterialsCostParams();

        public MachineMaterialsCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            if (Bom.BomDetail == null) return 0;

            var paint = Bom.BomDetail.M2Paint.GetValueOrDefault() * Params.M2PaintCost.GetValueOrDefault() * quantity;
            var ink = Bom.BomDetail.M2Ink.GetValueOrDefault() * Params.M2InkCost.GetValueOrDefault() * quantity;
            var glue = Params.GlueCostPerUnit.GetValueOrDefault() * quantity;
            return paint + ink + glue;
        }
    }
}
