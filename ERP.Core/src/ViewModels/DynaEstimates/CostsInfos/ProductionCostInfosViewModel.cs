/*
 * Builds, for each estimate model of the cost's estimates builder, a list of per-machine
 * production speeds taken from the cost's BOM. Each constructor runs BuildMachineSpeeds once; a
 * callback over the BOM components loads the machine's production adjustments, computes the
 * quantity per speed unit and the adjusted speed, and records a MachineProductionSpeed. That class
 * then turns quantity and speed into minutes and "h min" text. It may also load its machine
 * processing from the database when it is built.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos
{
    public class ProductionCostInfosViewModel : BaseCostInfosViewModel<BaseProductionCost>
    {
        /// <summary>
        /// Created on first read, so callers get an empty list rather than null.
        /// </summary>
        private List<EstimateMachineProductionSpeed> _estimatesMachineSpeeds;

        public List<EstimateMachineProductionSpeed> EstimatesMachineSpeeds 
        {
            get
            {
                if (_estimatesMachineSpeeds == null)
                {
                    _estimatesMachineSpeeds = new List<EstimateMachineProductionSpeed>();
                }

                return _estimatesMachineSpeeds;
            }
        }

        public ProductionCostInfosViewModel(FixProductionCost baseProductionCost) : base(baseProductionCost)
        {
            BuildMachineSpeeds();
        }

        public ProductionCostInfosViewModel(VariableProductionCost baseProductionCost) : base(baseProductionCost)
        {
            BuildMachineSpeeds();
        }

        public ProductionCostInfosViewModel(AmortizationProductionCost baseProductionCost) : base(baseProductionCost)
        {
            BuildMachineSpeeds();
        }

        /// <summary>
        /// Appends one entry per estimate model and never clears the list, so a second call adds
        /// another full set.
        /// </summary>
        public void BuildMachineSpeeds()
        {
            foreach (EstimateModel estimateModel in Cost.EstimatesBuilder.EstimateModels)
            {
                EstimateMachineProductionSpeed estimateMachineSpeed = new EstimateMachineProductionSpeed();

                estimateMachineSpeed.EstimateModel = estimateModel;

                // The estimate's own quantity drives the component and machine quantities of the
                // BOM walk.
                decimal productionQuantity = estimateModel.Entity.Quantity;

                BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Cost.Bom, productionQuantity, true, (bomComponent, machine, machineQuantity) =>
                {
                    // A machine with no speed counts as 0, which makes Time return 0 instead of
                    // dividing by zero.
                    decimal tempSpeed = machine.Speed ?? 0;

                    decimal? tempMinimumProductionTime = machine.MinimumProductionTime;

                    // Only top-level production adjustments that are not deleted are used, in
                    // Sequence order.
                    List<MachineAdjustment> machineAdjustments = DbContext.MachineAdjustments.Where(x => x.MachineId == machine.Id && x.IsProductionAdjustment == true &&
                    x.FatherMachineAdjustmentId == null && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    AvailableHeight availableHeight;

                    decimal machineProductionQuantityPerSpeedMeasureUnit = RequirementModel.GetMachineProductionQuantityPerSpeedMeasureUnit(Cost.Bom, bomComponent, machine, machineQuantity, Cost.Params.SelectedHeight, out availableHeight);

                    // Speed and minimum time are passed by ref and are replaced by the adjusted
                    // values.
                    MachineModel.CalculateSpeed(Cost.Bom, ref tempSpeed, ref tempMinimumProductionTime, machineAdjustments, bomComponent, DbContext, quantity: machineProductionQuantityPerSpeedMeasureUnit);

                    // Inserting at index 0 stores the machines in the reverse of the order the
                    // callback visits them. Startup time is passed as null, so it adds nothing in
                    // ParsedTime.
                    estimateMachineSpeed.MachineSpeeds.Insert(0, new MachineProductionSpeed(machine, tempSpeed, tempMinimumProductionTime, machineProductionQuantityPerSpeedMeasureUnit, machineQuantity, bomComponent.BomRouting.MachineProcessingId, null, availableHeight?.CombinationHeight));
                });

                EstimatesMachineSpeeds.Add(estimateMachineSpeed);
            }
        }
    }

    public class EstimateMachineProductionSpeed
    {
        private List<MachineProductionSpeed> _machineSpeeds;

        public EstimateModel EstimateModel { get; set; }

        public List<MachineProductionSpeed> MachineSpeeds 
        {
            get
            {
                if (_machineSpeeds == null)
                {
                    _machineSpeeds = new List<MachineProductionSpeed>();
                }

                return _machineSpeeds;
            }
        }
    }

    public class MachineProductionSpeed
    {
        public Machine Machine { get; set; }
        public MachineProcessing MachineProcessing { get; set; }
        public decimal Speed { get; set; }
        public int? CombinationHeight { get; set; }
        public decimal? StartupTime { get; set; }
        public decimal? MinimumProductionTime { get; set; }
        /// <summary>
        /// Multiplies by 60 and rounds to a whole number, e.g. 1.5 gives 90.
        /// </summary>
        public decimal? MinimumProductionTimeMin => MinimumProductionTime is not null ? Convert.ToInt32(Math.Round((decimal)MinimumProductionTime * 60)) : null;
        /// <summary>
        /// Minutes rounded up, e.g. Quantity 100 at Speed 70 gives 100/70*60 = 85.71, so 86.
        /// </summary>
        public decimal Time => Speed == 0 ? 0 : Convert.ToInt32(Math.Ceiling((Quantity / Speed) * 60));

        public string ParsedTime
        {
            get
            {
                // Uses NewSpeed rather than Speed, so the text can differ from Time when the speed
                // is overridden.
                decimal timeInMinutes = NewSpeed == 0 ? 0 : Convert.ToInt32(Math.Ceiling((Quantity / NewSpeed) * 60));

                decimal timeWithStartupTime = timeInMinutes + (StartupTime ?? 0);

                // With 86 minutes and no startup, hours is 1 and 86 % 60 leaves 26, giving "1 h 26
                // min". Below 60 minutes the hours part is dropped.
                int hours = Convert.ToInt32(Math.Floor(timeWithStartupTime/60));

                if (hours == 0)
                {
                    return $"{Convert.ToInt32(timeWithStartupTime) % 60} min";
                }

                return $"{hours} h {Convert.ToInt32(timeWithStartupTime) % 60} min";
            }
        }

        public decimal NewSpeed => MachineModel.CalculateNewSpeed(Speed, MinimumProductionTime, Quantity);
        /// <summary>
        /// True whenever CalculateNewSpeed returns a value other than the stored speed.
        /// </summary>
        public bool ShouldOverrideSpeed => Speed != NewSpeed;
        public decimal Quantity { get; set; }
        //Se diferencia con Quanity al calcular m² de maquinas en tipo Metros
        public decimal PiecesQuantity { get; set; }
        public string MeasureUnit
        {
            get
            {
                // A new MachineModel is created and disposed on every read.
                using (MachineModel machineModel = new MachineModel(Machine))
                {
                    return machineModel.SpeedMeasureUnit;
                }
            }
        }

        public MachineProductionSpeed(Machine machine, decimal speed, decimal? minimumProductionTime, decimal quantity, decimal piecesQuantity, int? machineProcessingId = null, decimal? startupTime = null, int? combinationHeight = 0)
        {
            Machine = machine;
            Speed = speed;
            MinimumProductionTime = minimumProductionTime;
            Quantity = quantity;
            PiecesQuantity = piecesQuantity;
            StartupTime = startupTime;
            // Both null and 0 are stored as null, including the parameter's default of 0.
            CombinationHeight = combinationHeight.IsNullOrZero() ? null : combinationHeight.Value;

            if (!machineProcessingId.IsNullOrZero())
            {
                // Each instance opens its own context on the selected connection string. If no row
                // matches the id, MachineProcessing stays null.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    MachineProcessing = dbContext.MachineProcessings.Where(x => x.Id == machineProcessingId.Value).FirstOrDefault();
                }
            }
        }
    }
}
