using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Rules between a trip and the documents and carrier that serve it.
    /// </summary>
    public static class TripsHelper
    {
        /// <summary>
        /// One message per destination of the trip that asks for a vehicle type other than the
        /// carrier's (the destination's own type, else its city's); empty when the carrier or its
        /// type is unknown.
        /// </summary>
        public static List<string> CarrierVehicleTypeCheckErrors(int tripId, int? carrierId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var tripRows = dbContext.TripRows.AsNoTracking()
                    .Include(x => x.Destination.City)
                    .Where(x => x.TripId == tripId && !x.IsDeleted)
                    .ToList();
                return CarrierVehicleTypeCheckErrors(dbContext, tripRows, carrierId);
            }
        }

        public static List<string> CarrierVehicleTypeCheckErrors(ErpDatabaseContainer dbContext, IEnumerable<TripRow> tripRows, int? carrierId)
        {
            var errors = new List<string>();
            if (carrierId.IsNullOrZero())
                return errors;
            var carrier = dbContext.Carriers.AsNoTracking().Include(x => x.VehicleType).FirstOrDefault(x => x.Id == carrierId);
            if (carrier == null || carrier.VehicleTypeId == 0)
                return errors;
            foreach (var destination in tripRows.Where(x => !x.IsDeleted && x.Destination != null).Select(x => x.Destination).Distinct())
            {
                int? required = destination.VehicleTypeId ?? destination.City?.VehicleTypeId;
                if (required.HasValue && required.Value != carrier.VehicleTypeId)
                {
                    var requiredType = dbContext.VehicleTypes.AsNoTracking().FirstOrDefault(x => x.Id == required.Value);
                    errors.Add($"{destination.Code} - {destination.Name1}: {requiredType?.Description ?? required.ToString()} <> {carrier.VehicleType?.Description ?? carrier.VehicleTypeId.ToString()}");
                }
            }
            return errors;
        }

        /// <summary>
        /// After the trip's outbound document is saved, the trip takes the carrier, driver, plates
        /// and transport time the document was saved with, so the two stay alike. Without a
        /// document (an edited trip), the trip keeps those it was saved with.
        /// </summary>
        public static void UpdateTripData(ErpDatabaseContainer dbContext, int tripId, ProductTransaction productTransaction = null)
        {
            if (productTransaction == null)
                return;
            var trip = dbContext.Trips.FirstOrDefault(x => x.Id == tripId);
            if (trip == null)
                return;
            if (!productTransaction.CarrierId.IsNullOrZero())
                trip.CarrierId = productTransaction.CarrierId;
            if (!productTransaction.DriverId.IsNullOrZero())
                trip.DriverId = productTransaction.DriverId;
            if (!string.IsNullOrEmpty(productTransaction.LicensePlate))
                trip.LicensePlate = productTransaction.LicensePlate;
            if (!string.IsNullOrEmpty(productTransaction.TrailerLicensePlate))
                trip.TrailerLicensePlate = productTransaction.TrailerLicensePlate;
            if (productTransaction.TransportDateTime.HasValue)
                trip.TransportDateTime = productTransaction.TransportDateTime.Value;
            dbContext.SaveChanges();
        }
    }
}
