using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The fixed amount and the percentage of a dynamic discount.
    /// </summary>
    public class DynamicDiscountCostParams : CostParams
    {
        private decimal? _value;
        private decimal? _valuePercentage;

        public decimal? Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyPropertyChanged();
            }
        }

        public decimal? ValuePercentage
        {
            get { return _valuePercentage; }
            set
            {
                _valuePercentage = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// A dynamic discount (DYNS): its fixed amount plus its percentage of the estimate lines it is
    /// linked to (the structure line's linked costs: structure line ids, or cost codes).
    /// </summary>
    public class DynamicDiscountCost : BaseCost
    {
        private DynamicDiscountCostParams _params;

        public DynamicDiscountCostParams Params => _params ??= new DynamicDiscountCostParams();

        public DynaEstimateStructureDetailModel EstimateStructureDetailModel { get; set; }

        /// <summary>
        /// The estimate's lines the linked amounts are read from (reset by Purge for each estimate).
        /// </summary>
        public IEnumerable<EstimateDetail> EstimateDetails { get; set; }

        public List<DynaEstimateStructureDetailModel> EstimateStructureDetailModels { get; set; }

        public override bool CanEditParams => true;

        public DynamicDiscountCost(EstimatesBuilder estimatesBuilder, DynaEstimateStructureDetailModel estimateStructureDetailModel, IEnumerable<EstimateDetail> estimateDetails,
            List<DynaEstimateStructureDetailModel> estimateStructureDetailModels) : base(estimatesBuilder)
        {
            EstimateStructureDetailModel = estimateStructureDetailModel;
            EstimateDetails = estimateDetails;
            EstimateStructureDetailModels = estimateStructureDetailModels;
            Params.Value = estimateStructureDetailModel.Entity.DynamicCostValue;
            Params.ValuePercentage = estimateStructureDetailModel.Entity.LinkedCostPercent;
        }

        /// <summary>
        /// The ids of the structure lines the discount is linked to.
        /// </summary>
        public List<int> GetLinkedEstimateStructureDetailIds()
        {
            var linked = EstimateStructureDetailModel.LinkedCostsStrings;
            if (!linked.Any()) return new List<int>();
            if (int.TryParse(linked.First(), out _)) return linked.Select(int.Parse).ToList();

            return EstimateStructureDetailModels.Where(x => x.Entity.Cost != null && linked.Contains(x.Entity.Cost.Code)).Select(x => x.Entity.Id).ToList();
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var linkedIds = GetLinkedEstimateStructureDetailIds();
            var linkedAmount = EstimateDetails.Where(x => linkedIds.Contains(x.EstimateStructureDetailId)).Sum(x => x.Price);
            return Params.Value.GetValueOrDefault() + linkedAmount * Params.ValuePercentage.GetValueOrDefault() / 100;
        }
    }
}
