using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Soft deletes that flag the record's child rows in the same save: a trip with its rows and a
/// purchase validation rule with its child rules are reported deleted.
/// </summary>
[Collection(nameof(Databases))]
public class DeletesWithChildRowsTests
{
    [Fact]
    public void ATripWithARowIsDeletedAsASuccess()
    {
        using var erp = NewErp();
        var trip = erp.Trips.Add(new Trip());
        trip.TripRows.Add(new TripRow());
        erp.SaveChanges();

        Assert.True(new TripModel().Delete(trip.Id, erp));
        using var stored = Erp();
        Assert.True(stored.Trips.Single().IsDeleted);
        Assert.True(stored.TripRows.Single().IsDeleted);
    }

    [Fact]
    public void APurchaseValidationRuleWithAChildRuleIsDeletedAsASuccess()
    {
        using var erp = NewErp();
        var rule = erp.PurchaseValidationRules.Add(new PurchaseValidationRule());
        erp.SaveChanges();
        erp.PurchaseValidationRules.Add(new PurchaseValidationRule { FatherPurchaseValidationRuleId = rule.Id });
        erp.SaveChanges();

        Assert.True(new PurchaseValidationRuleModel().Delete(rule.Id, erp));
        using var stored = Erp();
        Assert.All(stored.PurchaseValidationRules.ToList(), x => Assert.True(x.IsDeleted));
    }
}
