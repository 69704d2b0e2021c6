/*
 * Saves a header model whose entity already has rows in its collection. It checks that Save
 * returns the very same entity and that the rows were written under the header's new Id. Only the
 * header is handed to Save, so the rows reach the database only if the save takes the entity's
 * collections with it.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A header saved together with the rows its screen adds to it counts as a successful save.
/// </summary>
[Collection(nameof(Databases))]
public class HeaderWithRowsSaveTests
{
    [Fact]
    public void AGarbageCollectionSavedWithItsRowsIsReturned()
    {
        using var erp = NewErp();
        var model = new GarbageCollectionModel(new GarbageCollection { DepositId = 1 });
        model.Entity.DocumentNumber = "GC1";
        model.Entity.GarbageCollectionRows.Add(new GarbageCollectionRow { ProductId = 1, Quantity = 5 });
        model.Entity.GarbageCollectionRows.Add(new GarbageCollectionRow { ProductId = 2, Quantity = 7 });

        // Assert.Same checks reference identity, so a null or a reloaded copy fails; after the
        // save, model.Entity.Id holds the generated key used in the count.
        Assert.Same(model.Entity, model.Save(erp));
        Assert.Equal(2, erp.GarbageCollectionRows.AsNoTracking().Count(x => x.GarbageCollectionId == model.Entity.Id));
    }

    [Fact]
    public void AnAttachmentTypeSavedWithItsLinkingRulesIsReturned()
    {
        using var erp = NewErp();
        var type = new AttachmentType { Name = "Drawings", EntityName = "Bom" };
        type.AttachmentTypeLinkingRules.Add(new AttachmentTypeLinkingRule { LinkedEntityName = "Order" });

        // The linking rule never had an AttachmentTypeId assigned, so it is found by the type's Id
        // only because it was saved through the type's collection.
        Assert.Same(type, new AttachmentTypeModel(type).Save(erp));
        Assert.Equal("Order", erp.AttachmentTypeLinkingRules.AsNoTracking().Single(x => x.AttachmentTypeId == type.Id).LinkedEntityName);
    }
}
