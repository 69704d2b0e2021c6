using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database;

namespace ERP.Domain.Estimates.Classes
{
    /// <summary>
    /// Everything an estimate is worked out from: the BOM and quantity, the customer and where
    /// the goods go, the machine steps and their materials, pallets, transport and the other costs
    /// of the estimate structure. It holds the context the costs read the catalogues through and
    /// releases it with itself.
    /// </summary>
    public class EstimateParams : IDisposable
    {
        /// <summary>
        /// Set while the parameters are being filled (or copied), so their changes start no
        /// recalculation.
        /// </summary>
        public bool IsInitializing { get; set; }

        public ErpDatabaseContainer DbContext { get; set; }

        public Bom Bom { get; set; }
        public int? BomId { get; set; }
        public decimal Quantity { get; set; }
        public DateTime Date { get; set; } = DateTime.Today;
        public int CostId { get; set; }
        public int? SeriesId { get; set; }
        public int? UserId { get; set; }

        /// <summary>
        /// The second currency the amounts are also shown in, and its exchange rate; none when the
        /// estimate is in the base currency only.
        /// </summary>
        public int? AlternativeCurrencyId { get; set; }
        public decimal? AlternativeCurrencyExchangeRateValue { get; set; }
        public int? ProductionQualityId { get; set; }

        public int CustomerId { get; set; }
        public int? DestinationId { get; set; }
        public int? CustomerDestinationId { get; set; }
        public decimal CustomerVatPercentage { get; set; }

        /// <summary>
        /// The share of the machine steps this product bears when it is one of several produced
        /// together (1 when it is alone); it scales the costs of the steps up to
        /// FirstSequenceWithNumberOut.
        /// </summary>
        public decimal AssignedPercentage { get; set; } = 1;
        public int FirstSequenceWithNumberOut { get; set; }

        public List<EstimateMachineParam> MachineParams { get; set; } = new List<EstimateMachineParam>();
        public List<EstimateMachineMaterialParam> MachineMaterials { get; set; } = new List<EstimateMachineMaterialParam>();
        public List<DynamicCostParam> DynamicCostParams { get; set; } = new List<DynamicCostParam>();
        public EstimateCorrugatedSheetParam EstimateCorrugatedSheetParam { get; set; }
        public EstimateFoldingCartonParam EstimateFoldingCartonParam { get; set; }

        public decimal GlueCostPerUnit { get; set; }
        public decimal M2PaintCost { get; set; }
        public decimal M2InkCost { get; set; }

        /// <summary>
        /// The goods are sent to be assembled: no pallet or transport cost is charged here.
        /// </summary>
        public bool ManageAssembled { get; set; }

        public int? PalletTypeId { get; set; }
        public int? PalletNumber { get; set; }
        public decimal? PalletCost { get; set; }
        public decimal? PalletEstimateRoutingCost { get; set; }
        public decimal? PalletEstimateLossCost { get; set; }

        public decimal? TransportCost { get; set; }
        public decimal? TransportCostPerM2 { get; set; }
        public bool TransportCostIsFree { get; set; }
        public int? TransportCostSupplierId { get; set; }
        public int? TransportCostVehicleTypeId { get; set; }
        public decimal? TransportDistance { get; set; }
        public decimal? OverwrittenDistance { get; set; }
        public int? TransportCityId { get; set; }
        public int? TransportAreaId { get; set; }
        public int? VehicleTypeId { get; set; }
        public decimal TotalM2 { get; set; }
        public decimal TotalM3 { get; set; }

        /// <summary>
        /// A copy of the parameters to work another estimate out from: the same values and context,
        /// with lists of its own, so changes to the copy's values or lists leave these as they are.
        /// </summary>
        public Task<EstimateParams> Clone()
        {
            var clone = (EstimateParams)MemberwiseClone();
            clone.MachineParams = new List<EstimateMachineParam>(MachineParams);
            clone.MachineMaterials = new List<EstimateMachineMaterialParam>(MachineMaterials);
            clone.DynamicCostParams = new List<DynamicCostParam>(DynamicCostParams);
            return Task.FromResult(clone);
        }

        public void Dispose()
        {
            DbContext?.Dispose();
            DbContext = null;
        }
    }

    /// <summary>
    /// One machine step of the estimate: what runs on it, for how long, and its cost rates.
    /// </summary>
    public class EstimateMachineParam
    {
        public bool IsInitializing { get; set; }
        public EstimateParams EstimateParams { get; set; }

        public int MachineId { get; set; }
        public int? MachineProcessingId { get; set; }
        public int Sequence { get; set; }
        public int NumberIn { get; set; }
        public int NumberOut { get; set; }
        public int RoutingSequence { get; set; }

        /// <summary>
        /// Whether the step works raw material taken from stock (its routing is added to the
        /// production rows made from the estimate).
        /// </summary>
        public bool IsStockRawMaterialMachine { get; set; }

        public decimal UnitQuantity { get; set; }

        /// <summary>
        /// The quantity the step works (the estimate's quantity), and the speed it runs at, in
        /// the machine's speed unit.
        /// </summary>
        public decimal MachineQuantity { get; set; }
        public decimal ProductionSpeed { get; set; }
        public int ProductionSpeedMeasureUnitId { get; set; }
        public string ProductionSpeedMeasureUnit { get; set; }
        public decimal OutputM2Unit { get; set; }
        public decimal RunningHours { get; set; }
        public decimal SetupHours { get; set; }
        public bool SetupUseM2Catalog { get; set; }

        /// <summary>
        /// The setup time of the step, in the hours it is estimated in.
        /// </summary>
        public decimal SetupTime => SetupHours;

        public decimal ProductionVariableCost { get; set; }
        public decimal ProductionFixCost { get; set; }
        public decimal ProductionAmortizationCost { get; set; }
        public decimal SetupVariableCost { get; set; }
        public decimal SetupFixCost { get; set; }
        public decimal SetupAmortizationCost { get; set; }

        public decimal GlueCostPerM2 { get; set; }
        public decimal PaintCostPerM2 { get; set; }
        public decimal PaintCoverage { get; set; }
        public decimal InkCostPerM2 { get; set; }
        public decimal InkCoverage { get; set; }

        /// <summary>
        /// The raw material the step is fed with (the corrugated sheet or the folding carton
        /// parameters of the estimate).
        /// </summary>
        public object RawMaterialObject { get; set; }
        public EstimateFoldingCartonParam EstimateFoldingCartonParam { get; set; }

        /// <summary>
        /// Whether the production (PROD) and setup (AVV) cost of this entry were already taken by a
        /// structure line; a machine can appear in several entries.
        /// </summary>
        public bool IsPRODProcessed { get; set; }
        public bool IsAVVProcessed { get; set; }
    }

    /// <summary>
    /// A material a machine step consumes, grouped by its product group, with its amounts per step.
    /// </summary>
    public class EstimateMachineMaterialParam
    {
        public int ProductGroupId { get; set; }
        public int? ProductId { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }

        /// <summary>
        /// The unit the material is bought in, its price per that unit and the supplier it is
        /// bought from.
        /// </summary>
        public int MeasureUnitId { get; set; }
        public string MeasureUnitCode { get; set; }
        public decimal CostPerUnit { get; set; }
        public int? PurchaseSupplierId { get; set; }
        public List<EstimateMachineMaterialDetailParam> Details { get; set; } = new List<EstimateMachineMaterialDetailParam>();

        /// <summary>
        /// The estimate's parameters the material belongs to, and whether it is being filled in
        /// (a copy in progress).
        /// </summary>
        public EstimateParams EstimateParams { get; set; }
        public bool IsInitializing { get; set; }
    }

    /// <summary>
    /// The share of a material used at one machine step.
    /// </summary>
    public class EstimateMachineMaterialDetailParam
    {
        public int MachineId { get; set; }
        public int Sequence { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public EstimateMachineMaterialParam EstimateMachineMaterialParam { get; set; }
    }

    /// <summary>
    /// The value entered for a dynamic cost of the estimate structure.
    /// </summary>
    public class DynamicCostParam
    {
        public int EstimateStructureDetailId { get; set; }
        public int? DynamicItemId { get; set; }
        public string Description { get; set; }
        public decimal? Value { get; set; }
    }

    /// <summary>
    /// The raw-material parameters of an estimate made from a corrugated sheet.
    /// </summary>
    public class EstimateCorrugatedSheetParam
    {
        public Func<EstimateParams> GetEstimateParams { get; set; }
        public int? ProductId { get; set; }
        public int? QualityId { get; set; }
        public int? SupplierId { get; set; }
        public decimal SheetWidth { get; set; }
        public decimal SheetLength { get; set; }
        public decimal CostPerM2 { get; set; }
    }

    /// <summary>
    /// The raw-material parameters of an estimate made from folding carton.
    /// </summary>
    public class EstimateFoldingCartonParam
    {
        public Func<EstimateParams> GetEstimateParams { get; set; }
        public int? StockProductId { get; set; }
        public int? ProductionQualityId { get; set; }
        public int? PurchaseSupplierId { get; set; }
        public decimal SheetWidth { get; set; }
        public decimal SheetLength { get; set; }
        public decimal CostPerKg { get; set; }
    }
}
