/*
 * The tests save master data through their models and check the store with AsNoTracking queries,
 * so they see stored rows rather than tracked entities. The constructor loads three product group
 * type ids into AppSettings before each test, and Dispose clears them afterwards.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Master data saved, changed, read back and deleted through their models: a product group with
/// its category links, a pre-production cost changed on another screen's context, and a
/// transaction reason read back by id.
/// </summary>
[Collection(nameof(Databases))]
public class MasterDataSaveTests : IDisposable
{
    /// <summary>
    /// Each id is the key's position plus one: Color 1, SpecialColor 2, Paint 3.
    /// </summary>
    public MasterDataSaveTests() => AppSettings.Load(new[] { "Color", "SpecialColor", "Paint" }.Select((x, i) =>
        new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.ProductGroupProductTypes:" + x, Key = x, Value = (i + 1).ToString() }));

    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void AProductGroupWithCategoryLinksIsSavedAndDeletedAsASuccess()
    {
        using var erp = NewErp();
        var group = new ProductGroup { Code = "G1", Description = "Group" };
        group.ProductGroupProductCategories.Add(new ProductGroupProductCategory { ProductCategoryId = 1 });
        group.ProductGroupProductCategories.Add(new ProductGroupProductCategory { ProductCategoryId = 2 });
        var model = new ProductGroupModel(group);

        Assert.Same(group, model.Save(erp));
        // Delete flags rows instead of removing them: the group and both of its category links end
        // up with IsDeleted set.
        Assert.True(model.Delete(group.Id, erp));
        Assert.True(erp.ProductGroups.AsNoTracking().Single().IsDeleted);
        Assert.Equal(2, erp.ProductGroupsProductCategories.AsNoTracking().Count(x => x.IsDeleted));
    }

    [Fact]
    public void AStoredCostSavedAgainFromAnotherContextIsUpdatedNotCopied()
    {
        PreProductionCost cost;
        using (var erp = NewErp())
        {
            cost = new PreProductionCost { Date = DateTime.Today, Price = 10m, SystemStatusId = 1 };
            Assert.Same(cost, new PreProductionCostModel(cost).Save(erp));
        }

        // The price is changed while the cost is detached, after its first context has been
        // disposed.
        cost.Price = 12m;
        using (var erp = OpenErp())
        {
            Assert.Same(cost, new PreProductionCostModel(cost).Save(erp));
            // Single shows that the second save updated the stored row to 12 instead of inserting
            // a copy.
            Assert.Equal(12m, erp.PreProductionCosts.AsNoTracking().Single().Price);
        }
    }

    [Fact]
    public void ATransactionReasonIsReadBackById()
    {
        using var erp = NewErp();
        var reason = erp.ProductTransactionReasons.Add(new ProductTransactionReason { Code = "R1", Description = "Return" });
        erp.SaveChanges();

        Assert.Equal("R1", new ProductTransactionReasonModel().GetEntity(reason.Id).Code);
        // GetEntities filters with the given predicate, and the one reason not deleted is the one
        // saved above.
        Assert.Equal("R1", Assert.Single(new ProductTransactionReasonModel().GetEntities(x => !x.IsDeleted)).Code);
    }
}
