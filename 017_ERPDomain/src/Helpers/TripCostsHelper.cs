using System;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Transport costs from the carriers' catalogues.
    /// </summary>
    public static class TripCostsHelper
    {
        /// <summary>
        /// The cost of carrying an estimate's goods with a carrier (supplier), from the first of its
        /// catalogues that covers the trip: by transport area (the band of the volume, else the
        /// cost per m3), by distance (the first band reaching the distance, at least the
        /// catalogue's minimum), by flute (the cost per m2, for the customer when it has its own),
        /// by the province of the city. The vehicle type asked for narrows the catalogues (any when
        /// 0); the one used and the kind of catalogue are given back. Null when no catalogue
        /// covers it.
        /// </summary>
        public static decimal? GetEstimateCosts(int customerId, int supplierId, int vehicleTypeId, decimal distance, int cityId, int areaId,
            decimal totalM2, decimal totalM3, int? fluteId, ErpDatabaseContainer dbContext, out int usedVehicleTypeId,
            out TransportCatalogType transportCatalogType)
        {
            usedVehicleTypeId = vehicleTypeId;
            transportCatalogType = TransportCatalogType.Distance;
            DateTime today = DateTime.Today;

            if (!areaId.IsNullOrZero())
            {
                var areaCost = dbContext.AreaTransportCosts.AsNoTracking()
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.TransportAreaId == areaId)
                    .Where(x => vehicleTypeId == 0 || x.VehicleTypeId == null || x.VehicleTypeId == vehicleTypeId)
                    .FirstOrDefault();
                if (areaCost != null)
                {
                    transportCatalogType = TransportCatalogType.Area;
                    usedVehicleTypeId = areaCost.VehicleTypeId ?? vehicleTypeId;
                    var band = dbContext.AreaTransportCostQuantities.AsNoTracking()
                        .Where(x => !x.IsDeleted && x.AreaTransportCostId == areaCost.Id)
                        .ToList()
                        .Select(x => new { Quantity = decimal.TryParse(x.QuantityM3, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal q) ? q : 0, x.Cost })
                        .Where(x => x.Quantity >= totalM3)
                        .OrderBy(x => x.Quantity)
                        .FirstOrDefault();
                    if (band != null)
                        return band.Cost;
                    if (areaCost.CostPerM3.HasValue)
                        return areaCost.CostPerM3.Value * totalM3;
                }
            }

            if (distance > 0)
            {
                var distanceCost = dbContext.DistanceTransportCosts.AsNoTracking()
                    .Include(x => x.DistanceTransportCostRows)
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.EffectiveDate <= today && x.ExpirationDate >= today)
                    .FirstOrDefault();
                var row = distanceCost?.DistanceTransportCostRows
                    .Where(x => !x.IsDeleted && (vehicleTypeId == 0 || x.VehicleTypeId == vehicleTypeId) && x.Distance >= distance)
                    .OrderBy(x => x.Distance)
                    .FirstOrDefault();
                if (row != null)
                {
                    transportCatalogType = TransportCatalogType.Distance;
                    usedVehicleTypeId = row.VehicleTypeId;
                    return Math.Max(row.Cost, distanceCost.MinAmount);
                }
            }

            if (fluteId.HasValue)
            {
                var fluteCost = dbContext.FluteTransportCosts.AsNoTracking()
                    .Where(x => !x.IsDeleted && x.FluteId == fluteId.Value && (x.CustomerId == customerId || x.CustomerId == null))
                    .OrderByDescending(x => x.CustomerId)
                    .FirstOrDefault();
                if (fluteCost != null)
                {
                    transportCatalogType = TransportCatalogType.Flute;
                    return fluteCost.Cost * totalM2;
                }
            }

            if (!cityId.IsNullOrZero())
            {
                int? provinceId = dbContext.Cities.Where(x => x.Id == cityId).Select(x => x.ProvinceId).FirstOrDefault();
                var provinceCost = dbContext.TransportCosts.AsNoTracking()
                    .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.ProvinceId == provinceId)
                    .Where(x => vehicleTypeId == 0 || x.VehicleTypeId == vehicleTypeId)
                    .OrderBy(x => x.Cost)
                    .FirstOrDefault();
                if (provinceCost != null)
                {
                    transportCatalogType = TransportCatalogType.City;
                    usedVehicleTypeId = provinceCost.VehicleTypeId;
                    return provinceCost.Cost;
                }
            }

            return null;
        }
    }
}
