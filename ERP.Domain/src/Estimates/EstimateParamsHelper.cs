/*
 * Prepares an estimate's parameters from a BOM. Init copies the inputs with fallbacks for
 * customer, cost and series, then derives the machine steps and the materials from the BOM's
 * active routed components. The order of assignments matters: GetMachineParams reads CostId and
 * ProductionQualityId from the parameters, so both are set before it runs. After stored parameters
 * are read, InitRawMaterialParamsAfterDeserialize restores the links from the children back to the
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Estimates
{
    /// <summary>
    /// Fills the parameters of a new estimate from its BOM: the customer and destination, the
    /// cost, and one machine step for each routing step of the BOM with its times and catalogue
    /// rates and the materials it uses.
    /// </summary>
    public static class EstimateParamsHelper
    {
        /// <summary>
        /// Uses today's date and no destination, and keeps the cost and series the parameters
        /// already hold.
        /// </summary>
        public static void Init(EstimateParams estimateParams, ErpDatabaseContainer dbContext, Bom bom, decimal quantity, int customerId, List<EstimateStructureItem> estimateStructureItems) =>
            Init(estimateParams, dbContext, bom, quantity, DateTime.Today, customerId, null, estimateParams.CostId, estimateParams.SeriesId, estimateStructureItems);

        public static void Init(EstimateParams estimateParams, ErpDatabaseContainer dbContext, Bom bom, decimal quantity, DateTime date, int customerId,
            int? destinationId, int costId, int? seriesId, List<EstimateStructureItem> estimateStructureItems)
        {
            // The flag stays raised for the whole fill and is lowered only after the last derived
            // value is set.
            estimateParams.IsInitializing = true;
            estimateParams.DbContext = dbContext;
            estimateParams.Bom = bom;
            estimateParams.BomId = bom?.Id;
            estimateParams.Quantity = quantity;
            estimateParams.Date = date;
            // A customer of 0 takes the BOM's customer; it stays 0 when there is no BOM or the BOM
            // has no customer.
            estimateParams.CustomerId = customerId != 0 ? customerId : bom?.CustomerId ?? 0;
            estimateParams.DestinationId = destinationId;
            // A cost of 0 takes the first available cost, waiting for the asynchronous lookup to
            // finish.
            estimateParams.CostId = costId != 0
                ? costId
                : EstimateHelper._getAvailableCosts().GetAwaiter().GetResult().Keys.FirstOrDefault();
            // A null series keeps the one already on the parameters.
            estimateParams.SeriesId = seriesId ?? estimateParams.SeriesId;
            estimateParams.ProductionQualityId = bom?.BomDetail?.ProductionQualityId;
            // Example: 1000 units of 0.35 m2 each give 350 m2. Without a BOM or its detail, the
            // total is 0.
            estimateParams.TotalM2 = quantity * (bom?.BomDetail?.M2Unit ?? 0);

            estimateParams.MachineParams = GetMachineParams(estimateParams, dbContext, bom, quantity);
            estimateParams.MachineMaterials = GetMachineMaterials(bom, quantity);
            // Takes the sequence of the first step, in sequence order, that yields more than one
            // piece, or 0 when none does. Example: step 10 with one out and step 20 with four out
            // give 20.
            estimateParams.FirstSequenceWithNumberOut = estimateParams.MachineParams
                .Where(x => x.NumberOut > 1)
                .Select(x => x.Sequence)
                .DefaultIfEmpty(0)
                .First();
            estimateParams.IsInitializing = false;
        }

        /// <summary>
        /// One step per routing step of the BOM, in sequence: the quantity that runs on it (the
        /// units out divided by the step's number out), the hours it runs at its speed (units per
        /// hour), its setup hours and the machine catalogue's rates for the estimate's cost.
        /// </summary>
        private static List<EstimateMachineParam> GetMachineParams(EstimateParams estimateParams, ErpDatabaseContainer dbContext, Bom bom, decimal quantity)
        {
            var machineParams = new List<EstimateMachineParam>();
            if (bom == null)
            {
                return machineParams;
            }

            // With no quality, the lookup finds no row and returns the default flute.
            var fluteId = dbContext.Qualities.Where(x => x.Id == estimateParams.ProductionQualityId).Select(x => x.FluteId).FirstOrDefault();
            foreach (var bomRouting in bom.BomComponents
                .Where(x => !x.IsDeleted && x.BomRouting != null)
                .Select(x => x.BomRouting)
                .OrderBy(x => x.Sequence))
            {
                // Loads the machine by id when the navigation property is not loaded; First throws
                // when no machine has that id.
                var machine = bomRouting.Machine ?? dbContext.Machines.First(x => x.Id == bomRouting.MachineId);
                // Example: 1000 units at four out give 250 runs. A number out of 0 or 1 runs the
                // full quantity.
                var unitQuantity = bomRouting.NumberOut > 1 ? quantity / bomRouting.NumberOut : quantity;
                // An overwritten speed wins over the machine's speed. No speed at all gives 0,
                // which sets running hours to 0 instead of dividing by zero.
                var speed = bomRouting.OverwrittenSpeed ?? machine.Speed ?? 0;
                var setupMinutes = bomRouting.OverwrittenSetUpTime ?? machine.SetUpTime;
                // There are two catalogue lookups: one for the production rates, and the same
                // lookup with its last flag set for the setup rates. A missing entry leaves those
                // costs at 0.
                var production = MachineCatalogHelper.GetCatalogPrice(dbContext, bomRouting.MachineId, bomRouting.MachineProcessingId, fluteId, estimateParams.CostId);
                var setup = MachineCatalogHelper.GetCatalogPrice(dbContext, bomRouting.MachineId, bomRouting.MachineProcessingId, fluteId, estimateParams.CostId, true);
                // Each step also keeps the full quantity as MachineQuantity. Running hours are
                // runs divided by speed: 250 runs at 500 per hour give 0.5 hours. Reading the
                // speed unit's name costs one query per step.
                machineParams.Add(new EstimateMachineParam
                {
                    EstimateParams = estimateParams,
                    MachineId = bomRouting.MachineId,
                    MachineProcessingId = bomRouting.MachineProcessingId,
                    Sequence = bomRouting.Sequence,
                    NumberIn = bomRouting.NumberIn,
                    NumberOut = bomRouting.NumberOut,
                    UnitQuantity = unitQuantity,
                    MachineQuantity = quantity,
                    ProductionSpeed = speed,
                    ProductionSpeedMeasureUnitId = machine.SpeedMeasureUnitId,
                    ProductionSpeedMeasureUnit = dbContext.ComboBoxItems.Where(x => x.Id == machine.SpeedMeasureUnitId).Select(x => x.Name).FirstOrDefault(),
                    OutputM2Unit = bom.BomDetail?.M2Unit ?? 0,
                    RunningHours = speed == 0 ? 0 : unitQuantity / speed,
                    SetupHours = setupMinutes / 60,
                    SetupUseM2Catalog = production?.IsFluteCatalog ?? false,
                    ProductionFixCost = production?.FixCost ?? 0,
                    ProductionVariableCost = production?.VariableCost ?? 0,
                    ProductionAmortizationCost = production?.AmortizationCost ?? 0,
                    SetupFixCost = setup?.FixCost ?? 0,
                    SetupVariableCost = setup?.VariableCost ?? 0,
                    SetupAmortizationCost = setup?.AmortizationCost ?? 0,
                });
            }

            return machineParams;
        }

        /// <summary>
        /// The materials of the routing steps, by product group, each with its quantity for the
        /// estimate's quantity and the share used at each step.
        /// </summary>
        private static List<EstimateMachineMaterialParam> GetMachineMaterials(Bom bom, decimal quantity)
        {
            if (bom == null)
            {
                return new List<EstimateMachineMaterialParam>();
            }

            // Materials from all steps are pooled by product group. Example: 0.2 per unit at step
            // 10 and 0.3 at step 20 in one group, for 1000 units, give 500, with details of 200
            // and 300. The group's product is its first material's, and materials without a loaded
            // product are left out.
            return bom.BomComponents
                .Where(x => !x.IsDeleted && x.BomRouting != null)
                .SelectMany(x => x.BomRouting.BomRoutingMaterials.Where(m => !m.IsDeleted).Select(m => new { Routing = x.BomRouting, Material = m }))
                .Where(x => x.Material.Product != null)
                .GroupBy(x => x.Material.Product.ProductGroupId)
                .Select(g => new EstimateMachineMaterialParam
                {
                    ProductGroupId = g.Key,
                    ProductId = g.Select(x => (int?)x.Material.ProductId).FirstOrDefault(),
                    Quantity = g.Sum(x => x.Material.Quantity) * quantity,
                    Details = g.Select(x => new EstimateMachineMaterialDetailParam
                    {
                        MachineId = x.Routing.MachineId,
                        Sequence = x.Routing.Sequence,
                        Quantity = x.Material.Quantity * quantity
                    }).ToList()
                })
                .ToList();
        }

        /// <summary>
        /// Hands the raw-material parameters and the machine steps of read parameters their way
        /// back to the parameters (the links are not stored).
        /// </summary>
        public static void InitRawMaterialParamsAfterDeserialize(EstimateParams estimateParams)
        {
            if (estimateParams == null)
            {
                return;
            }

            if (estimateParams.EstimateCorrugatedSheetParam != null)
            {
                estimateParams.EstimateCorrugatedSheetParam.GetEstimateParams = () => estimateParams;
            }

            if (estimateParams.EstimateFoldingCartonParam != null)
            {
                estimateParams.EstimateFoldingCartonParam.GetEstimateParams = () => estimateParams;
            }

            foreach (var machineParam in estimateParams.MachineParams)
            {
                machineParam.EstimateParams = estimateParams;
            }
        }
    }
}
