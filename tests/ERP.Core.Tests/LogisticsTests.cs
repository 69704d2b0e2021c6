/*
 * Each test builds its data in a fresh database from NewErp, calls one logistics helper or model,
 * and checks the value it returns or writes back. The weighing test needs no database and works on
 * an unsaved trip. The cost test gives GetEstimateCosts an area catalogue with two quantity bands
 * and a distance catalogue with two rows, and reads back the cost and, through the out parameters,
 * the catalogue chosen.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A carrier's transport cost from its area and distance catalogues, a vehicle type's
/// capacity for a flute, a trip's transport cost from its cash register movements, an edited trip
/// keeping the carrier data it was saved with, and a trip's weighing.
/// </summary>
[Collection(nameof(Databases))]
public class LogisticsTests
{
    [Fact]
    public void TransportCostComesFromTheAreaBandElseTheDistanceRowAtLeastTheMinimum()
    {
        using var erp = NewErp();
        var area = erp.AreaTransportCosts.Add(new AreaTransportCost { SupplierId = 1, TransportAreaId = 1 });
        area.AreaTransportCostQuantities.Add(new AreaTransportCostQuantity { QuantityM3 = 10, Cost = 100 });
        area.AreaTransportCostQuantities.Add(new AreaTransportCostQuantity { QuantityM3 = 20, Cost = 150 });
        var vehicleType = erp.VehicleTypes.Add(new VehicleType());
        var distance = erp.DistanceTransportCosts.Add(new DistanceTransportCost
        {
            SupplierId = 1, MinAmount = 80, EffectiveDate = DateTime.Today.AddDays(-1), ExpirationDate = DateTime.Today.AddDays(1)
        });
        // This first save gives vehicleType its generated Id, which the distance rows added next
        // store in VehicleTypeId.
        erp.SaveChanges();
        distance.DistanceTransportCostRows.Add(new DistanceTransportCostRow { VehicleTypeId = vehicleType.Id, Distance = 50, Cost = 60 });
        distance.DistanceTransportCostRows.Add(new DistanceTransportCostRow { VehicleTypeId = vehicleType.Id, Distance = 100, Cost = 120 });
        erp.SaveChanges();

        // The argument 12 lies between the bands of 10 and 20. The expected 150 is the cost of the
        // 20 band, and areaRule returns the area catalogue's id.
        Assert.Equal(150, TripCostsHelper.GetEstimateCosts(1, 1, 0, 0, 0, 1, 0, 12, null, erp, out int areaRule, out var areaType));
        Assert.Equal((area.Id, TransportCatalogType.Area), (areaRule, areaType));
        // 70 lies between the rows of 50 and 100, and the expected 120 is the cost of the 100 row.
        Assert.Equal(120, TripCostsHelper.GetEstimateCosts(1, 1, vehicleType.Id, 70, 0, 0, 0, 0, null, erp, out _, out var distanceType));
        Assert.Equal(TransportCatalogType.Distance, distanceType);
        // 30 falls under the 50 row, whose cost of 60 is below the catalogue's MinAmount of 80, so
        // 80 is expected.
        Assert.Equal(80, TripCostsHelper.GetEstimateCosts(1, 1, vehicleType.Id, 30, 0, 0, 0, 0, null, erp, out _, out _));
        // 130 is past the last row of 100, so no row applies and the cost is null.
        Assert.Null(TripCostsHelper.GetEstimateCosts(1, 1, vehicleType.Id, 130, 0, 0, 0, 0, null, erp, out _, out _));
    }

    [Fact]
    public void AVehicleTypeCarriesTheCapacityOfItsFluteNotDeleted()
    {
        using var erp = NewErp();
        var vehicleType = erp.VehicleTypes.Add(new VehicleType());
        vehicleType.VehicleTypeFluteCapacities.Add(new VehicleTypeFluteCapacity { FluteId = 1, AvailableM2 = 900, IsDeleted = true });
        vehicleType.VehicleTypeFluteCapacities.Add(new VehicleTypeFluteCapacity { FluteId = 1, AvailableM2 = 1200 });
        erp.SaveChanges();

        // Both capacities are for flute 1. The deleted one of 900 is skipped, which leaves 1200.
        Assert.Equal(1200, VehicleTypeFluteCapacityModel.GetVehicleTypeFluteCapacity(vehicleType.Id, 1, erp).AvailableM2);
        Assert.Null(VehicleTypeFluteCapacityModel.GetVehicleTypeFluteCapacity(vehicleType.Id, 2, erp));
        Assert.Null(VehicleTypeFluteCapacityModel.GetVehicleTypeFluteCapacity(0, 1, erp));
    }

    [Fact]
    public void ATripsTransportCostIsWhatItsCashRegisterMovementsSpentNeverBelowZero()
    {
        using var erp = NewErp();
        var trip = erp.Trips.Add(new Trip());
        erp.SaveChanges();
        // Every movement is tied to the same trip, register and user, so only CashAmount differs
        // between them.
        CashRegisterMovement Movement(decimal cash) => erp.CashRegisterMovements.Add(new CashRegisterMovement { CashRegisterId = 1, UserId = 1, TripId = trip.Id, CashAmount = cash, TimeStamp = DateTime.Now });
        var fuel = Movement(-120);
        Movement(20);
        erp.SaveChanges();

        // The call is made through the fuel movement, yet the cost counts both movements: -120 +
        // 20 = -100, an outflow of 100.
        new CashRegisterMovementModel(fuel).UpdateTripCost(erp);
        Assert.Equal(100, erp.Trips.Single().TransportCost);

        Movement(300);
        erp.SaveChanges();
        // After the inflow of 300 the sum is +200, and the cost is held at 0 instead of going
        // negative.
        new CashRegisterMovementModel(fuel).UpdateTripCost(erp);
        Assert.Equal(0, erp.Trips.Single().TransportCost);
    }

    [Fact]
    public void AnEditedTripKeepsTheCarrierDataItWasSavedWith()
    {
        using var erp = NewErp();
        var time = new DateTime(2024, 5, 6, 7, 30, 0);
        var trip = erp.Trips.Add(new Trip { CarrierId = 2, DriverId = 2, LicensePlate = "AA000AA", TrailerLicensePlate = "XA000AA", TransportDateTime = time });
        erp.SaveChanges();
        // The transaction on the trip carries a different carrier, driver, plates and transport
        // time than the trip itself.
        erp.ProductTransactions.Add(new ProductTransaction { TripId = trip.Id, CarrierId = 1, DriverId = 1, LicensePlate = "CC222CC", TrailerLicensePlate = "XC222CC", TransportDateTime = time.AddDays(-1) });
        erp.SaveChanges();

        TripsHelper.UpdateTripData(erp, trip.Id);

        // A second context reads the trip back, so the check sees what UpdateTripData stored.
        using var stored = Erp();
        var saved = stored.Trips.Single();
        Assert.Equal(("AA000AA", "XA000AA", 2, 2, time), (saved.LicensePlate, saved.TrailerLicensePlate, saved.CarrierId, saved.DriverId, saved.TransportDateTime));
    }

    [Fact]
    public void AWeighedTripsNetIsItsGrossLessItsTareAndAnEditedNetMovesTheGross()
    {
        var trip = new Trip();
        int saves = 0;
        // Each call names the property to set. With only the tare known the net stays null, and
        // the callback counts the saves.
        TripWeightMeasurementHelper.SetWeightAndUpdateOthers(trip, "TareWeight", 14000, () => saves++);
        Assert.Null(trip.NetWeight);
        TripWeightMeasurementHelper.SetWeightAndUpdateOthers(trip, "GrossWeight", 26500, () => saves++);
        Assert.Equal(12500, trip.NetWeight);
        TripWeightMeasurementHelper.SetWeightAndUpdateOthers(trip, "NetWeight", 12000, () => saves++);
        // The gross follows the edited net: 14000 + 12000 = 26000. Three weight sets made three
        // saves.
        Assert.Equal((26000m, 3), (trip.GrossWeight.Value, saves));
        // A name that is not a weight changes nothing and skips the save callback, so the count
        // stays at 3.
        TripWeightMeasurementHelper.SetWeightAndUpdateOthers(trip, "Plate", 1, () => saves++);
        Assert.Equal(3, saves);
    }
}
