/*
 * Charges machine running time for a production order row at the current month's hourly machine
 * rates. For each final machine id it sums the Duration of child status models whose entity ran on
 * that machine. It then looks up that machine's non-deleted hourly cost record for today's year
 * and month and multiplies the hours by the rate that CostType selects. Each machine's price is
 * appended to DynamicPrices under the machine id and added to the result.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class BaseProductionFinalCost : BaseFinalCost
    {
        /// <summary>
        /// Read from DateTime.Today on each access, so the rate record chosen depends on the
        /// calendar date of the call.
        /// </summary>
        public int CurrentYear
        {
            get
            {
                return DateTime.Today.Year;
            }
        }
        public int CurrentMonth
        {
            get
            {
                return DateTime.Today.Month;
            }
        }

        private MachineCatalogModel.CostTypes CostType { get; set; }

        public BaseProductionFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public BaseProductionFinalCost(EstimateModel estimateModel, int productionOrderRowId, MachineCatalogModel.CostTypes costType) : base(estimateModel, productionOrderRowId)
        {
            CostType = costType;
        }

        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            var result = 0m;

            var statusModels = ProductionOrderRowRoutingStatusModel.GetStatusModels(ProductionOrderRowId, false).ToList();

            var finalMachineIds = FinalModel.GetFinalMachineIds(ProductionOrderRowId);

            foreach (var machineId in finalMachineIds)
            {
                // Status models without a child model contribute zero ticks, and a machine with no
                // statuses yields a zero TimeSpan.
                var timeSpan = new TimeSpan(statusModels
                                    .Where(x => x.Entity.MachineId == machineId)
                                    .Select(x => x.ChildProductionOrderRowRoutingStatusModel?.Duration ?? TimeSpan.Zero)
                                    .Select(x => x.Ticks).DefaultIfEmpty(0).Sum());

                var hourlyMachine = DbContext.HourlyMachineFinalCosts.Where(x => x.MachineId == machineId && x.Year == CurrentYear && x.Month == CurrentMonth && !x.IsDeleted).FirstOrDefault();

                decimal price = 0;

                // A machine with no rate record for this month still gets a DynamicPrice entry,
                // with a price of zero.
                if (hourlyMachine != null)
                {
                    // Example: 90 minutes of duration is 1.5 hours, so an AmortizationCost of 40
                    // gives 60. A CostType that matches none of the cases leaves the price at
                    // zero.
                    switch (CostType)
                    {
                        case MachineCatalogModel.CostTypes.Amortization:

                            price = (decimal)timeSpan.TotalHours * hourlyMachine.AmortizationCost;

                            break;

                        case MachineCatalogModel.CostTypes.Fix:

                            price = (decimal)timeSpan.TotalHours * hourlyMachine.FixCost;

                            break;

                        case MachineCatalogModel.CostTypes.Variable:

                            price = (decimal)timeSpan.TotalHours * hourlyMachine.VariableCost;

                            break;
                    }
                }

                // Every call appends entries, so calling Calculate twice on one instance lists
                // each machine twice.
                DynamicPrices.Add(new DynamicPrice
                {
                    DynamicTableRecordId = machineId,
                    Price = price
                });

                result += price;
            }

            return result;
        }

    }
}
