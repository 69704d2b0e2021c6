/*
 * Prices machine setup for an estimate. _calculate walks the BOM components together with their
 * machines and looks up each machine's catalogue entry for the processing, flute and cost. It
 * takes the rate named by the subclass's CostType and multiplies it by the setup hours from
 * GetSetupMinutes. Each machine's price is also kept as a DynamicPrice row in routing order. A
 * machine whose rate is zero adds a line to ErrorMessage but still adds zero to the total.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Helpers.CatalogHelpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The cost of setting the machines up, as the production cost but with each machine's setup
    /// time (the routing's own, else the machine's, after its setup adjustments) at the
    /// catalogue's setup rate.
    /// </summary>
    public abstract class BaseStartupCost : BaseCost
    {
        /// <summary>
        /// Set by each subclass; it picks the catalogue rate through BaseProductionCost.GetRate.
        /// </summary>
        public abstract MachineCatalogModel.CostTypes CostType { get; }

        public override bool CanOpenInfos => true;

        protected BaseStartupCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        /// <summary>
        /// The setup time of a routing step, in minutes.
        /// </summary>
        public decimal GetSetupMinutes(BomComponent bomComponent, Machine machine)
        {
            // A setup time typed on the routing step wins outright and skips the machine's
            // adjustments entirely.
            if (bomComponent.BomRouting.OverwrittenSetUpTime.HasValue)
            {
                return bomComponent.BomRouting.OverwrittenSetUpTime.Value;
            }

            decimal setupTime = machine.SetUpTime;
            decimal? minimumProductionTime = null;
            // Takes only the machine's own top-level, non-deleted setup adjustments, sorted by
            // Sequence.
            var adjustments = DbContext.MachineAdjustments
                .Where(x => x.MachineId == machine.Id && !x.IsProductionAdjustment && x.FatherMachineAdjustmentId == null && !x.IsDeleted)
                .OrderBy(x => x.Sequence)
                .ToList();
            // setupTime is passed by reference, and whatever CalculateSpeed leaves in it is the
            // result; minimumProductionTime is not read afterwards.
            MachineModel.CalculateSpeed(Bom, ref setupTime, ref minimumProductionTime, adjustments, bomComponent, DbContext, isProductionAdjustment: false);
            return setupTime;
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // A quality given by the caller overrides the BOM's production quality. With neither,
            // no quality matches and fluteId is the type's default.
            var productionQualityId = qualityId ?? Bom.BomDetail?.ProductionQualityId;
            var fluteId = DbContext.Qualities.Where(x => x.Id == productionQualityId).Select(x => x.FluteId).FirstOrDefault();
            var machinePrices = new List<DynamicPrice>();
            decimal total = 0;
            BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true, (bomComponent, machine, machineQuantity) =>
            {
                var catalog = MachineCatalogHelper.GetCatalogPrice(DbContext, machine.Id, bomComponent.BomRouting.MachineProcessingId, fluteId, costId, true);
                var rate = BaseProductionCost.GetRate(catalog, CostType);
                if (rate == 0)
                {
                    ErrorMessage = ErrorMessage + machine.Code + ": " + Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label + Environment.NewLine;
                }

                // Converts minutes to hours and multiplies by the hourly rate: 45 minutes at a
                // rate of 40 gives 45 / 60 * 40 = 30.
                var price = GetSetupMinutes(bomComponent, machine) / 60 * rate;
                // The BOM is walked from its last step: inserting at the front gives routing order.
                machinePrices.Insert(0, new DynamicPrice { DynamicTableRecordId = machine.Id, Price = price });
                total += price;
            });
            // The rows are added only after the whole walk, so DynamicPrices never holds a partial
            // set from this call.
            DynamicPrices.AddRange(machinePrices);
            return total;
        }

        public override UserControl GetInfosUserControl() => new StartupCostInfos(this);
    }
}
