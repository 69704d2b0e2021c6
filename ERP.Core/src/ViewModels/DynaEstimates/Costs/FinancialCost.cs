/*
 * Works out the financial cost from the customer's FinanceCharge percentage. The structure detail
 * model passed in is kept on the cost as a public property.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The financial cost: the customer's finance charge percentage on the costs above it.
    /// </summary>
    public class FinancialCost : BaseCost
    {
        public DynaEstimateStructureDetailModel EstimateStructureDetailModel { get; set; }

        public FinancialCost(EstimatesBuilder estimatesBuilder, DynaEstimateStructureDetailModel estimateStructureDetailModel) : base(estimatesBuilder)
        {
            EstimateStructureDetailModel = estimateStructureDetailModel;
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // A missing customer or charge gives null, which counts as 0 percent. For example, 2
            // percent on 500 gives 500 * 0.02 = 10.
            var financeCharge = DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.FinanceCharge).FirstOrDefault();
            return currentTotalCost * (financeCharge.GetValueOrDefault() / 100);
        }
    }
}
