/*
 * Merges fixed production and fixed startup costs into one total per machine with a price
 * breakdown. It runs the lazily created FixProductionCost and FixStartupCost, copies their
 * DynamicPrices into local lists and clears them. It then walks the machine phases of the BOM,
 * pairing each callback with the entries at a shared index counted down from the end of the
 * startup list. Each machine adds three DynamicPrices: the sum tagged with the machine id, then
 * production, then startup. The groups are appended to this cost's DynamicPrices.
 */
#region

using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;

#endregion

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class SpecialProductionStartupCost : BaseCost
    {
        public override bool CanOpenInfos => true;

        public override bool CanEditParams => true;

        private FixProductionCost _fixProductionCost;
        public FixProductionCost FixProductionCost
        {
            get
            {
                if (_fixProductionCost == null)
                {
                    _fixProductionCost = new FixProductionCost(EstimatesBuilder);
                }
                return _fixProductionCost;
            }
        }

        private FixStartupCost _fixStartupCost;
        public FixStartupCost FixStartupCost
        {
            get
            {
                if (_fixStartupCost == null)
                {
                    _fixStartupCost = new FixStartupCost(EstimatesBuilder);
                }
                return _fixStartupCost;
            }
        }

        public SpecialProductionStartupCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
            TakeOnlyDynamicPrices = true;
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = Decimal.Zero, bool isReversed = false, int? qualityId = null,
            int? trayAssemblySupplierId = null)
        {
            List<DynamicPrice> productionCosts = new List<DynamicPrice>();
            List<DynamicPrice> startupCosts = new List<DynamicPrice>();

            decimal productionCost = FixProductionCost.Calculate(isMarketed, costId, quantity, date, customerId, destinationId);
            productionCosts.AddRange(FixProductionCost.DynamicPrices);
            // The sub-cost's list is emptied after copying, so prices from this run do not stay
            // behind in FixProductionCost for the next call.
            FixProductionCost.DynamicPrices.Clear();
            decimal startupCost = FixStartupCost.Calculate(isMarketed, costId, quantity, date, customerId, destinationId);
            startupCosts.AddRange(FixStartupCost.DynamicPrices);
            FixStartupCost.DynamicPrices.Clear();

            int? modifierId = null;
            decimal totalPrice = 0;
            List<MachineCost> machineCosts = new List<MachineCost>();
            // Starts at the last entry and steps down once per callback. Both local lists need at
            // least as many entries as callbacks, otherwise ElementAt throws
            // ArgumentOutOfRangeException. Example: three machines use index 2, then 1, then 0.
            int index = startupCosts.Count - 1;
            BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true,
                delegate (BomComponent bomComponent, Machine machine, decimal machineQuantity)
                {
                    List<DynamicPrice> dynamicPrices = new List<DynamicPrice>();
                    decimal machineProductionCost = productionCosts.ElementAt(index).Price;
                    decimal machineStartupCost = startupCosts.ElementAt(index).Price;
                    // The total is built only from the per-machine pairs visited here.
                    totalPrice += machineProductionCost + machineStartupCost;
                    dynamicPrices.Insert(0, new DynamicPrice() { Price = (machineStartupCost) });
                    dynamicPrices.Insert(0, new DynamicPrice() { Price = (machineProductionCost) });
                    // Inserting at position 0 in reverse order yields [total, production,
                    // startup]. Example: production 120 and startup 30 give [150 tagged with the
                    // machine id, 120, 30].
                    dynamicPrices.Insert(0, new DynamicPrice() { Price = machineProductionCost + machineStartupCost, DynamicTableRecordId = machine.Id });
                    machineCosts.Add(new MachineCost(machine.Id, dynamicPrices));
                    --index;
                }, modifierId); //ciclo fasi
            // The last callback used index 0, so reversing puts the groups in the same order as
            // the entries of the sub-cost lists.
            machineCosts.Reverse();
            foreach (var machineCost in machineCosts)
            {
                foreach (DynamicPrice dynamicPrice in machineCost.DynamicPrices)
                {
                    DynamicPrices.Add(dynamicPrice);
                }
            }

            return totalPrice;
        }

        public override UserControl GetInfosUserControl()
        {
            // Both controls receive the same sub-cost instances that _calculate uses, so parameter
            // edits made there apply to the next calculation.
            return new SpecialProductionStartupCostInfos(FixProductionCost, FixStartupCost);
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new SpecialProductionStartupCostEditParams(FixProductionCost, FixStartupCost,saveCallback);
        }
        /// <summary>
        /// Groups the three breakdown prices of one machine until they are flattened into
        /// DynamicPrices.
        /// </summary>
        private class MachineCost
        {
            public int MachineId { get; set; }
            public List<DynamicPrice> DynamicPrices { get; set; }

            public MachineCost(int machineId, List<DynamicPrice> dynamicPrices)
            {
                MachineId = machineId;
                DynamicPrices = dynamicPrices;
            }
        }
    }
}
