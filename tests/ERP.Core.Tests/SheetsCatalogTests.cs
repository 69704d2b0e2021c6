using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A sheets catalogue row's price is the sum of its costs, its net price the price less the
/// discount, its rebate cost the net price at the customer's highest rebate, and its value added
/// the net price less all its paper costs; a catalogue saved with nothing changed is still saved.
/// </summary>
[Collection(nameof(Databases))]
public class SheetsCatalogTests
{
    [Fact]
    public void ARowsNetPriceCarriesTheCustomersHighestRebate()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        using var erp = Erp();
        // The rebates' customers are not what is tested: their rows, with all they need, are left out.
        erp.Database.Connection.Open();
        erp.Database.ExecuteSqlCommand(System.Data.Entity.TransactionalBehavior.DoNotEnsureTransaction, "PRAGMA foreign_keys = OFF");
        var rebate = new Rebate { CustomerId = 7, EffectiveDate = DateTime.Today, ExpirationDate = DateTime.Today.AddYears(1), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
        var other = new Rebate { CustomerId = 8, EffectiveDate = DateTime.Today, ExpirationDate = DateTime.Today, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
        foreach (var (owner, percentage) in new[] { (rebate, 2m), (rebate, 4m), (other, 50m) })
            owner.RebateRows.Add(erp.RebateRows.Add(new RebateRow { Rebate = owner, Percentage = percentage, CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now }));
        erp.SaveChanges();
        // A quality without a flute keeps the row's paper, transformation and transport costs.
        var row = new SheetsCatalogRow { PaperCost = 10m, TransformationCost = 2m, TransportCost = 1m, OtherPaperCost = 5m, Discount = 0.5m };

        SheetsCatalogRowHelper.CalculateCosts(erp, new Quality(), row, 7, 1);

        Assert.Equal(0m, row.OtherPaperCost);
        Assert.Equal(13m, row.Price);
        Assert.Equal(12.5m, row.NetPrice);
        Assert.Equal(0.5m, row.RebateCost);
    }

    [Fact]
    public void ARowsValueAddedLeavesOutItsOtherPaperCostToo()
    {
        var row = new SheetsCatalogRow { NetPrice = 9.25m, PaperCost = 4m, OtherPaperCost = 0.5m };

        Assert.Equal(4.75m, new SheetsCatalogRowModel(row).AmountVa);
        Assert.Equal(4.75m, new SheetsCatalogRowFormatModel(new SheetsCatalogRowFormat { NetPrice = 9.25m, SheetsCatalogRow = row }).AmountVa);
    }

    [Fact]
    public void AStoredCatalogSavedAgainWithNothingChangedIsASuccess()
    {
        using var erp = NewErp();
        var model = new SheetsCatalogModel(new SheetsCatalog { CustomerId = 1, CostId = 1 });
        Assert.NotNull(model.Save(erp));

        Assert.Same(model.Entity, model.Save(erp));
    }
}
