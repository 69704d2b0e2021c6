using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The value of a dynamic cost.
    /// </summary>
    public class DynamicCostParams : CostParams
    {
        private decimal? _value;

        public decimal? Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// A dynamic cost of the estimate structure: the amount set on its structure line, or the one
    /// entered in the estimate.
    /// </summary>
    public class DynamicCost : BaseCost
    {
        private DynamicCostParams _params;

        public DynamicCostParams Params => _params ??= new DynamicCostParams();

        public override bool CanEditParams => true;

        public DynamicCost(EstimatesBuilder estimatesBuilder, decimal value) : base(estimatesBuilder)
        {
            Params.Value = value;
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            return Params.Value.GetValueOrDefault();
        }
    }
}
