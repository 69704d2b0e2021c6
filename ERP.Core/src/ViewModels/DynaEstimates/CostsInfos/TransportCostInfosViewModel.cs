/*
 * Builds one EstimateTransportCostInfo for each estimate of a transport cost, and exposes the
 * vehicle type chosen in the cost's parameters. Each info resolves its values on every read
 * through the cost's DbContext: the customer's transport type, the distance, the matching distance
 * cost row, the vehicle's flute capacity and a flute-based cost. Two flags choose the pricing. The
 * distance row is used when it exists and either volume, or flute capacity together with area, is
 * available. Otherwise the flute cost is used when it is positive.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using TransportCost = ERP.Core.ViewModels.DynaEstimates.Costs.TransportCost;

namespace ERP.Core.ViewModels.DynaEstimates.CostsInfos;

public class TransportCostInfosViewModel : BaseCostInfosViewModel<TransportCost>
{
    public class EstimateTransportCostInfo
    {
        public EstimateModel EstimateModel { get; set; }
        public TransportCost TransportCost { get; set; }
        /// <summary>
        /// Yields null when no customer has the estimate's customer id.
        /// </summary>
        public TransportType? TransportType => TransportCost.DbContext.Customers.Where(x => x.Id == EstimateModel.Entity.CustomerId).Include("TransportType").Select(x => x.TransportType).FirstOrDefault();
        public decimal Distance
        {
            get
            {
                // A distance entered in the parameters takes precedence over the one stored for
                // the customer and destination.
                if (TransportCost.Params.OverwrittenDistance.HasValue) 
                    return TransportCost.Params.OverwrittenDistance.Value;
                
                return DistanceTransportCostModel.GetDistance(EstimateModel.Entity.CustomerId, TransportCost.DbContext, EstimateModel.Entity.DestinationId);
            }
        }


        public DistanceTransportCostRow? DistanceTransportCost
        {
            get
            {
                DistanceTransportCostModel.GetDistanceTransportCost(TransportCost.DbContext, TransportCost.Params.TransportCostSupplierId, Distance, TransportCost.Params.VehicleTypeId, out var selectedRow);
                return selectedRow;
            }
        }

        /// <summary>
        /// A quality without a flute is looked up with flute id 0.
        /// </summary>
        public VehicleTypeFluteCapacity? VehicleTypeFluteCapacity => VehicleTypeFluteCapacityModel.GetVehicleTypeFluteCapacity(TransportCost.Params.VehicleTypeId, Quality.FluteId.GetValueOrDefault(), TransportCost.DbContext);
        
        /// <summary>
        /// The cost is asked for a quantity of 1, and the decimal-quantity flag it reports is
        /// discarded.
        /// </summary>
        public decimal FluteTransportCost =>
            FluteTransportCostModel.CalculateFluteTransportCost(Distance, EstimateModel.Entity.CustomerId, Quality.FluteId.GetValueOrDefault(), 1, TransportCost.DbContext, out var hasDecimalQuantity);

        public Quality? Quality => TransportCost.GetQuality(!EstimateModel.Entity.ProductionQualityId.IsNullOrZero() ? EstimateModel.Entity.ProductionQualityId : EstimateModel.Entity.ProductionQualityId);
        
        public string? CatalogType { get; set; }

        /// <summary>
        /// A positive volume makes ShouldUseTotalM3 true, and that alone is enough to allow
        /// distance pricing.
        /// </summary>
        public decimal TotalM3 => TransportCost.GetTotalM3(TransportCost.Bom, EstimateModel.Entity.Quantity, Quality);
        public decimal TotalM2 => TransportCost.GetTotalM2(EstimateModel.Entity.Quantity);
        public bool ShouldUseTotalM3 => TotalM3 > 0;

        /// <summary>
        /// The &amp;&amp; binds tighter than the ||. For example, with a distance row found,
        /// TotalM3 at 0, a capacity row present and TotalM2 at 120, the result is true.
        /// </summary>
        public bool ShouldUseDistanceTransportCost => DistanceTransportCost != null && (ShouldUseTotalM3 || VehicleTypeFluteCapacity != null && TotalM2 > 0);
        /// <summary>
        /// Reading this flag evaluates the distance, capacity, volume and area getters first, each
        /// with its own queries, before the flute cost is calculated.
        /// </summary>
        public bool ShouldUseFluteTransportCost => !ShouldUseDistanceTransportCost && FluteTransportCost > 0;

        public EstimateTransportCostInfo(EstimateModel estimateModel, TransportCost transportCost)
        {
            EstimateModel = estimateModel;
            TransportCost = transportCost;
        }
    }
    /// <summary>
    /// Null when no vehicle type has the id in the parameters.
    /// </summary>
    public VehicleType VehicleType => DbContext.VehicleTypes.FirstOrDefault(x => x.Id == Cost.Params.VehicleTypeId);
    private List<EstimateTransportCostInfo>? _estimatesTransportCostInfos;
    public List<EstimateTransportCostInfo> EstimatesTransportCostInfos => _estimatesTransportCostInfos ??= new List<EstimateTransportCostInfo>();

    public TransportCostInfosViewModel(TransportCost transportCost) : base(transportCost)
    {
        BuildTransportCosts();
    }

    public void BuildTransportCosts()
    {
        foreach (var estimateModel in Cost.EstimatesBuilder.EstimateModels)
        {
            var transportCostInfo = new EstimateTransportCostInfo(estimateModel, Cost);
            
            EstimatesTransportCostInfos.Add(transportCostInfo);
        }
    }
}
