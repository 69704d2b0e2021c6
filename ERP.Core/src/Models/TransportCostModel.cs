using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a carrier's province tariff: what one vehicle type costs to deliver into a
    /// province, with surcharges (extensions) for single cities.
    /// </summary>
    public class TransportCostModel : BaseModel<TransportCost, IGenericTable<ITableField>>
    {
        public TransportCostModel() : base() { }

        public TransportCostModel(TransportCost entity) : base(entity ?? new TransportCost()) { }

        public TransportCostModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public TransportCostModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        public Province Province => Entity.Province;

        public Supplier Supplier => Entity.Supplier;

        public List<TransportCostExtensionModel> TransportCostExtensionModels =>
            Entity.TransportCostExtensions.Where(x => !x.IsDeleted).Select(x => new TransportCostExtensionModel(x)).ToList();

        /// <summary>
        /// The cost of a trip by its carrier's tariffs (the carrier's supplier and vehicle type):
        /// the dearest province tariff of the places delivered to, and, as extra cost, the city
        /// surcharges of those places. Without a province tariff the carrier's distance price list
        /// for the trip's distance applies. 0 without a carrier.
        /// </summary>
        public static decimal CalculateTripTransportCost(int carrierId, decimal distance, TripModel tripModel, IEnumerable<ProductTransactionModel> tripProductTransactions, out decimal extraCost)
        {
            extraCost = 0;
            if (carrierId == 0)
                return 0;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var carrier = dbContext.Carriers.AsNoTracking().FirstOrDefault(x => x.Id == carrierId);
                if (carrier == null || carrier.SupplierId.IsNullOrZero())
                    return 0;
                int supplierId = carrier.SupplierId.Value;
                int vehicleTypeId = carrier.VehicleTypeId;

                var destinationIds = (tripProductTransactions ?? Enumerable.Empty<ProductTransactionModel>())
                    .Select(x => x.Entity.DestinationId).Where(x => x.HasValue).Select(x => x.Value).Distinct().ToList();
                var cities = dbContext.Destinations.Where(x => destinationIds.Contains(x.Id)).Select(x => new { x.CityId, x.City.ProvinceId }).ToList();

                var tariffs = dbContext.TransportCosts.Include(x => x.TransportCostExtensions)
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.VehicleTypeId == vehicleTypeId).AsNoTracking().ToList();
                var provinceTariffs = tariffs.Where(x => cities.Any(c => c.ProvinceId == x.ProvinceId)).ToList();
                if (!provinceTariffs.Any())
                    return DistanceTransportCostModel.GetDistanceTransportCost(dbContext, supplierId, distance, vehicleTypeId, out _);

                var cityIds = cities.Select(x => x.CityId).Distinct().ToList();
                extraCost = provinceTariffs.SelectMany(x => x.TransportCostExtensions)
                    .Where(x => !x.IsDeleted && cityIds.Contains(x.CityId))
                    .GroupBy(x => x.CityId).Sum(x => x.Max(y => y.Extension));
                return provinceTariffs.Max(x => x.Cost);
            }
        }
    }
}
