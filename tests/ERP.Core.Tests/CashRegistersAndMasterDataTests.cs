/*
 * Works on ERP.Domain entities through Entity Framework contexts from the Databases fixture.
 * NewErp starts each test's context, and Erp opens further contexts on the same data for the final
 * checks. The tests cover the cash balance that CashRegisterModel and CashRegisterMovementModel
 * compute, saving a carrier with CarrierModel, deleting a cost centre with CostCenterModel, and
 * saving a country that was read through CountryModel.GetEntity. The checks read through
 * AsNoTracking, so they see what the database holds rather than entities already in memory.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A cash register's balance before its first closure, and carriers, cost centres and countries
/// saved or deleted through their models.
/// </summary>
[Collection(nameof(Databases))]
public class CashRegistersAndMasterDataTests
{
    [Fact]
    public void ARegisterNeverClosedHasTheSumOfItsMovements()
    {
        using var erp = NewErp();
        // The register is saved first so that its generated Id exists for the movements'
        // CashRegisterId.
        var register = erp.CashRegisters.Add(new CashRegister { Code = "C1", Description = "Main", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        erp.SaveChanges();
        var movement = erp.CashRegisterMovements.Add(new CashRegisterMovement { CashRegisterId = register.Id, CashAmount = 20m, TimeStamp = DateTime.Now.AddHours(-2), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        erp.CashRegisterMovements.Add(new CashRegisterMovement { CashRegisterId = register.Id, CashAmount = -5m, TimeStamp = DateTime.Now.AddHours(-1), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        erp.SaveChanges();

        // With no closure, every movement counts: 20 + (-5) = 15.
        Assert.Equal(15m, new CashRegisterModel(register).CurrentCashRegisterCashAmount);
        // A movement's model reports the same current amount as its register.
        Assert.Equal(15m, new CashRegisterMovementModel(movement).CurrentCashRegisterCashAmount);
    }

    [Fact]
    public void ACarrierSavedWithADriverLinkIsASuccess()
    {
        using var erp = NewErp();
        var carrier = new Carrier { Description = "Carrier", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
        // The driver link is attached only through the navigation collection, so Save has to store
        // it with the carrier's new Id.
        carrier.CarrierDrivers.Add(new CarrierDriver { DriverId = 1, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });

        Assert.Same(carrier, new CarrierModel(carrier).Save(erp));
        Assert.Single(erp.CarriersDrivers.AsNoTracking().Where(x => x.CarrierId == carrier.Id));
    }

    [Fact]
    public void ACostCentreWithASubCentreIsDeletedAsASuccess()
    {
        using var erp = NewErp();
        var father = erp.CostCenters.Add(new CostCenter { Code = "A", Description = "Plant", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        erp.CostCenters.Add(new CostCenter { Code = "A1", Description = "Line", FatherCostCenter = father, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
        erp.SaveChanges();

        // Deleting the parent also marks its sub-centre, so two rows are flagged IsDeleted.
        Assert.True(new CostCenterModel().Delete(father.Id, erp));
        Assert.Equal(2, erp.CostCenters.AsNoTracking().Count(x => x.IsDeleted));
    }

    [Fact]
    public void ACountryReadUntrackedAndEditedIsUpdatedNotInsertedAgain()
    {
        int id;
        using (var erp = NewErp())
        {
            var country = erp.Countries.Add(new Country { Code = "IT", Name = "Italy", CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now });
            erp.SaveChanges();
            id = country.Id;
        }

        // GetEntity reads the country outside the context that later saves it. Single in the final
        // check then proves the edit updated the row instead of adding a second one.
        var stored = new CountryModel().GetEntity(id);
        stored.Name = "Italia";
        using (var erp = Erp())
            Assert.NotNull(new CountryModel(stored).Save(erp));

        using var check = Erp();
        Assert.Equal("Italia", check.Countries.AsNoTracking().Single().Name);
    }
}
