using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The fixed amount of the product category's cost.
    /// </summary>
    public class FixProductCategoryCostParams : CostParams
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
    /// A fixed cost of the product category (FIXCAT): the fixed amount entered, whatever the
    /// quantity.
    /// </summary>
    public class FixProductCategoryCost : BaseCost
    {
        private FixProductCategoryCostParams _params;

        public FixProductCategoryCostParams Params => _params ??= new FixProductCategoryCostParams();

        public FixProductCategoryCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            return Params.Value.GetValueOrDefault();
        }
    }
}
