/*
 * Charges machine setup time for a production order row at the current month's hourly machine
 * rates. It works like the running-time calculator, but for each final machine id it sums the
 * SetUpTime of child status models on that machine. It then looks up the machine's non-deleted
 * hourly cost record for today's year and month and multiplies the hours by the rate that CostType
 * selects. Each machine's price is appended to DynamicPrices and added to the result.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class BaseStartupFinalCost : BaseFinalCost
    {
        /// <summary>
        /// Read from DateTime.Today on each access, so the rate record chosen follows the date of
        /// the call.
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

        public BaseStartupFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public BaseStartupFinalCost(EstimateModel estimateModel, int productionOrderRowId, MachineCatalogModel.CostTypes costType) : base(estimateModel, productionOrderRowId)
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
                // Status models without a child model count as zero. Summing an empty sequence
                // gives zero ticks, so a machine with no statuses costs nothing.
                var timeSpan = new TimeSpan(statusModels
                                    .Where(x => x.Entity.MachineId == machineId)
                                    .Select(x => x.ChildProductionOrderRowRoutingStatusModel?.SetUpTime ?? TimeSpan.Zero).Select(x => x.Ticks).Sum());
                                   
                var hourlyMachine = DbContext.HourlyMachineFinalCosts.Where(x => x.MachineId == machineId && x.Year == CurrentYear && x.Month == CurrentMonth && !x.IsDeleted).FirstOrDefault();

                decimal price = 0;

                // With no rate record for this month, the machine is still listed in DynamicPrices
                // with a price of zero.
                if (hourlyMachine != null)
                {
                    // Example: a setup time of 30 minutes is 0.5 hours, so a FixCost of 80 gives
                    // 40. Any unmatched CostType leaves the price at zero.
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

                // Entries accumulate across calls on the same instance.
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
