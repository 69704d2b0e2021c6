using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Helpers.CatalogHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The parameters of the production costs: the corrugator height chosen for the estimate
    /// (none: the best fitting one).
    /// </summary>
    public class BaseProductionCostParams : CostParams
    {
        private AvailableHeight _selectedHeight;

        public AvailableHeight SelectedHeight
        {
            get { return _selectedHeight; }
            set
            {
                _selectedHeight = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The cost of the machines' running time: for each machine of the BOM, the hours it takes for
    /// its quantity at its adjusted speed times the machine catalogue's rate of the cost type (per
    /// flute of the production quality, else per hour), one price per machine in routing order.
    /// </summary>
    public abstract class BaseProductionCost : BaseCost
    {
        public abstract MachineCatalogModel.CostTypes CostType { get; }

        private BaseProductionCostParams _params;

        public BaseProductionCostParams Params => _params ??= new BaseProductionCostParams();

        protected BaseProductionCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var productionQualityId = qualityId ?? Bom.BomDetail?.ProductionQualityId;
            var fluteId = DbContext.Qualities.Where(x => x.Id == productionQualityId).Select(x => x.FluteId).FirstOrDefault();
            var machinePrices = new List<DynamicPrice>();
            decimal total = 0;
            BomComponentModel.IterateBomComponentsAndGetQuantities(DbContext, Bom, quantity, true, (bomComponent, machine, machineQuantity) =>
            {
                var hours = RequirementModel.GetMachineProductionTimeQuantity(Bom, bomComponent, machineQuantity, DbContext, Params.SelectedHeight, out _, qualityId, trayAssemblySupplierId);
                var catalog = MachineCatalogHelper.GetCatalogPrice(DbContext, machine.Id, bomComponent.BomRouting.MachineProcessingId, fluteId, costId);
                var rate = GetRate(catalog, CostType);
                if (rate == 0)
                {
                    ErrorMessage = ErrorMessage + machine.Code + ": " + Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label + Environment.NewLine;
                }

                var price = hours * rate;

                // The BOM is walked from its last step: inserting at the front gives routing order.
                machinePrices.Insert(0, new DynamicPrice { DynamicTableRecordId = machine.Id, Price = price });
                total += price;
            });
            DynamicPrices.AddRange(machinePrices);
            return total;
        }

        /// <summary>
        /// The rate of a catalogue result for a cost type (0 without a catalogue).
        /// </summary>
        public static decimal GetRate(MachineCatalogResult catalog, MachineCatalogModel.CostTypes costType)
        {
            if (catalog == null)
            {
                return 0;
            }

            return costType switch
            {
                MachineCatalogModel.CostTypes.Fix => catalog.FixCost,
                MachineCatalogModel.CostTypes.Variable => catalog.VariableCost,
                MachineCatalogModel.CostTypes.Amortization => catalog.AmortizationCost,
                _ => 0
            };
        }
    }
}
