using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos
{
    /// <summary>
    /// The setup time of each machine for each estimate of the builder, as the setup cost takes it.
    /// </summary>
    public class StartupCostInfosViewModel : BaseCostInfosViewModel<BaseStartupCost>
    {
        private List<EstimateMachineProductionSpeed> _estimatesMachineSpeeds;

        public List<EstimateMachineProductionSpeed> EstimatesMachineSpeeds => _estimatesMachineSpeeds ??= new List<EstimateMachineProductionSpeed>();

        public StartupCostInfosViewModel(BaseStartupCost baseStartupCost) : base(baseStartupCost)
        {
            BuildMachineStartupTimes();
        }

        public void BuildMachineStartupTimes()
        {
            foreach (EstimateModel estimateModel in Cost.EstimatesBuilder.EstimateModels)
            {
                var estimateMachineSpeed = new EstimateMachineProductionSpeed { EstimateModel = estimateModel };
                BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Cost.Bom, estimateModel.Entity.Quantity, true, (bomComponent, machine, machineQuantity) =>
                {
                    // No running time is shown here (no speed): the time is the setup alone.
                    estimateMachineSpeed.MachineSpeeds.Insert(0, new MachineProductionSpeed(machine, 0, null, 0, machineQuantity, bomComponent.BomRouting.MachineProcessingId, Cost.GetSetupMinutes(bomComponent, machine)));
                });
                EstimatesMachineSpeeds.Add(estimateMachineSpeed);
            }
        }
    }
}
