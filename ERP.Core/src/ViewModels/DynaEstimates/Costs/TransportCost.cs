using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The parameters of the transport cost: the carrier, the vehicle type, a distance that takes
    /// the place of the customer's, and an amount that takes the place of the catalogue's.
    /// </summary>
    public class TransportCostParams : CostParams
    {
        private int? _transportCostSupplierId;
        private int? _vehicleTypeId;
        private decimal? _overwrittenDistance;
        private decimal? _overwrittenTransportCost;

        public int? TransportCostSupplierId { get { return _transportCostSupplierId; } set { _transportCostSupplierId = value; NotifyPropertyChanged(); } }
        public int? VehicleTypeId { get { return _vehicleTypeId; } set { _vehicleTypeId = value; NotifyPropertyChanged(); } }
        public decimal? OverwrittenDistance { get { return _overwrittenDistance; } set { _overwrittenDistance = value; NotifyPropertyChanged(); } }
        public decimal? OverwrittenTransportCost { get { return _overwrittenTransportCost; } set { _overwrittenTransportCost = value; NotifyPropertyChanged(); } }
    }

    /// <summary>
    /// The transport of the goods to the customer: the carrier's transport catalogue (by area, by
    /// distance or by flute) for the m² and m³ of the quantity, to the destination's city.
    /// </summary>
    public class TransportCost : BaseCost
    {
        private TransportCostParams _params;

        public TransportCostParams Params => _params ??= new TransportCostParams();

        public override bool CanEditParams => true;

        public override bool CanOpenInfos => true;

        public TransportCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        public Quality GetQuality(int? qualityId) => DbContext.Qualities.FirstOrDefault(x => x.Id == (qualityId ?? Bom.BomDetail.ProductionQualityId));

        public decimal GetTotalM2(decimal quantity) => quantity * Bom.BomDetail.M2Unit;

        /// <summary>
        /// The volume of the quantity: its area times the board's thickness (mm).
        /// </summary>
        public decimal GetTotalM3(Bom bom, decimal quantity, Quality quality) => quantity * bom.BomDetail.M2Unit * (quality?.Thickness ?? 0) / 1000;

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            if (Params.OverwrittenTransportCost.HasValue) return Params.OverwrittenTransportCost.Value;

            var quality = GetQuality(qualityId);
            var customerCityId = DbContext.Customers.Where(x => x.Id == customerId).Select(x => (int?)x.CityId).FirstOrDefault();
            var cityId = DbContext.CustomersDestinations.Where(x => x.Id == destinationId).Select(x => x.CityId).FirstOrDefault() ?? customerCityId ?? 0;
            var distance = Params.OverwrittenDistance ?? DistanceTransportCostModel.GetDistance(customerId, DbContext, destinationId);

            var amount = TripCostsHelper.GetEstimateCosts(customerId, Params.TransportCostSupplierId ?? 0, Params.VehicleTypeId ?? 0, distance, cityId,
                global::ERP.Database.TransportCost.GetTransportAreaId(customerId, DbContext, destinationId), GetTotalM2(quantity), GetTotalM3(Bom, quantity, quality), quality?.FluteId, DbContext, out _, out _);
            if (amount == null)
            {
                ErrorMessage = Core.Properties.Resources.Entities_Costs_Validator_CARTA_CostIsZero_Label;
            }

            return amount.GetValueOrDefault();
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback) => new TransportCostEditParams(this, saveCallback);

        public override UserControl GetInfosUserControl() => new TransportCostInfos(this);
    }
}
