/*
 * Returns the price entered on the estimate for one dynamic structure detail. It finds that price
 * by matching EstimateDetails against the entity id of the detail model supplied at construction.
 * When no detail matches, the result is zero, and quantity, customer and running total are
 * ignored.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Linq;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class DynamicDiscountFinalCost : BaseFinalCost
    {
        public DynaEstimateStructureDetailModel EstimateStructureDetailModel { get; set; }

        public DynamicDiscountFinalCost(EstimateModel estimateModel, int productionOrderRowId, DynaEstimateStructureDetailModel estimateStructureDetailModel) : base(estimateModel, productionOrderRowId)
        {
            EstimateStructureDetailModel = estimateStructureDetailModel;
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            return EstimateModel.Entity.EstimateDetails.Where(x => x.EstimateStructureDetailId == EstimateStructureDetailModel.Entity.Id)
                .Select(x => x.Price).FirstOrDefault();
        }
    }
}
