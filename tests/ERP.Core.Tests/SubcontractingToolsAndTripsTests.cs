/*
 * Each test sets up its rows in a context from NewErp, calls one model or helper, and checks the
 * result. Most checks read through a separate context from Erp, so they see what reached the
 * database rather than what a tracked entity still holds. Some models are built empty and others
 * wrap a single entity. Some calls get the context, some only an id, and some no context at all,
 * which shows which inputs each method can do without.
 */
using ERP.Core.Models;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Subcontracting, tools, stereo definitions, waste reasons, transaction type rules, users and
/// trips: a catalog deleted by id with its own adjustments, copies, saves and labels made without
/// the context, tracking or record they may lack, a tray assembly row's sales price, and a trip
/// whose delivery comes from a production order.
/// </summary>
[Collection(nameof(Databases))]
public class SubcontractingToolsAndTripsTests
{
    [Fact]
    public void ACatalogDeletedByIdThroughAnEmptyModelTakesItsOwnAdjustmentsAndLeavesTheOthers()
    {
        using var erp = NewErp();
        var kept = erp.SubcontractorWorkCatalogs.Add(new SubcontractorWorkCatalog());
        var deleted = erp.SubcontractorWorkCatalogs.Add(new SubcontractorWorkCatalog());
        kept.SubcontractorWorkCatalogAdjustments.Add(new SubcontractorWorkCatalogAdjustment());
        deleted.SubcontractorWorkCatalogAdjustments.Add(new SubcontractorWorkCatalogAdjustment());
        erp.SaveChanges();

        // The model is built empty and gets only the id and the context, so it has to load the
        // catalog and its adjustments itself.
        Assert.True(new SubcontractorWorkCatalogModel().Delete(deleted.Id, erp));
        using var stored = Erp();
        // The tuple projection runs after ToList because C# tuple literals cannot appear in an
        // expression tree. The expected order assumes kept, added first, got the lower id. Both
        // catalogs are still stored, so the delete only sets IsDeleted.
        Assert.Equal(new[] { (kept.Id, false), (deleted.Id, true) }, stored.SubcontractorWorkCatalogs.OrderBy(x => x.Id).ToList().Select(x => (x.Id, x.IsDeleted)));
        // Adjustments are ordered by their catalog id so the pairs line up with the catalogs
        // above: only the deleted catalog's adjustment is flagged.
        Assert.Equal(new[] { (kept.Id, false), (deleted.Id, true) },
            stored.SubcontractorWorkCatalogAdjustments.OrderBy(x => x.SubcontractorWorkCatalogId).ToList().Select(x => (x.SubcontractorWorkCatalogId, x.IsDeleted)));
    }

    [Fact]
    public void ATrayAssemblyRowTakesItsSalesOrderPrice()
    {
        // Only the delivery's sales order row is filled in. A Quantity of 500 lets the test show
        // that the result is the unit price, not Price times Quantity.
        var row = new ProductTransactionRow { DeliveryId = 1, Delivery = new Delivery { SalesOrderRow = new SalesOrderRow { Price = 1.20m, Quantity = 500m } } };

        // The first argument is null, so for a row with a delivery the price is read from the row
        // alone.
        Assert.Equal(1.20m, ERP.Core.Helpers.TrayAssemblyHelper.GetSalesPrice(null!, row));
    }

    [Fact]
    public void AToolIsDuplicatedWithoutAContext()
    {
        using var erp = NewErp();
        var tool = erp.Tools.Add(new Tool { ProductId = 7, PieceSize1 = 300 });
        erp.SaveChanges();

        // Duplicate gets only the id and no context, yet still reads the saved tool. The copy has
        // Id 0, so saving it would add a new row. ProductId drops from 7 to 0, while PieceSize1 of
        // 300 is carried over.
        var copy = new ToolModel().Duplicate(tool.Id);
        Assert.Equal((0, 0, 300), (copy.Id, copy.ProductId, copy.PieceSize1));
    }

    [Fact]
    public void ACutterWithoutAToolLeavesThePieceSizesEditable()
    {
        using var erp = NewErp();
        var model = new StereoDefinitionModel(new StereoDefinition { PieceWidth = 200, PieceLength = 400 });

        // No tool for cutter 5 is saved in this test, so setting CutterId leaves 200 and 400
        // unchanged and the sizes editable.
        model.CutterId = 5;
        Assert.Equal((200, 400, true), (model.Entity.PieceWidth, model.Entity.PieceLength, model.CanEditPieceSizes));
    }

    [Fact]
    public void AWasteReasonReadWithoutTrackingIsSavedAsAnUpdate()
    {
        var reason = new WasteReason { Code = "W1", Description = "Torn" };
        using (var erp = NewErp())
        {
            erp.WasteReasons.Add(reason);
            erp.SaveChanges();
        }
        // GetEntity reads the row without tracking, and a second model wraps it, so Save meets an
        // entity its context has never seen.
        var model = new WasteReasonModel(new WasteReasonModel().GetEntity(reason.Id));
        model.Entity.Description = "Wet";

        // The context that saves differs from the one that read the row, and the test requires a
        // non-null result.
        using (var erp = OpenErp())
            Assert.NotNull(model.Save(erp));
        using var stored = Erp();
        // Single fails if Save inserted a second row instead of updating the first, and the Id
        // check confirms the same row.
        var saved = stored.WasteReasons.Single();
        Assert.Equal((reason.Id, "Wet"), (saved.Id, saved.Description));
    }

    [Fact]
    public void ARuleWhoseGeneratedTransactionTypeIsDeletedHasAnEmptyLabel()
    {
        using var erp = NewErp();
        var type = erp.TransactionTypes.Add(new TransactionType { Code = "OLD", IsDeleted = true });
        erp.SaveChanges();

        // The deleted type is still stored, yet the label comes out as an empty string rather than
        // its code.
        Assert.Equal("", new TransactionTypeChildrenRuleModel(new TransactionTypeChildrenRule { GeneratedTransactionTypeId = type.Id }).GeneratedTransactionTypeFullName);
    }

    [Fact]
    public void ASubcontractorRuleTakesARowWhoseProductIsNoStepOfItsBomWhenTheLastSubcontractedRoutingHasAWork()
    {
        using var erp = NewErp();
        var bom = erp.Boms.Add(new Bom { Product = new Product { Code = "BOX" } });
        var type = erp.TransactionTypes.Add(new TransactionType());
        // This save runs first so that bom.Id and type.Id hold their generated values before the
        // components, rule and document refer to them.
        erp.SaveChanges();
        erp.BomComponents.Add(new BomComponent { BomId = bom.Id, BomRouting = new BomRouting { Sequence = 1 } });
        // Sequence 2 is the last routing, and it is the only one with a subcontractor work (7).
        erp.BomComponents.Add(new BomComponent { BomId = bom.Id, BomRouting = new BomRouting { Sequence = 2, SubcontractorWorkId = 7 } });
        erp.TransactionTypeChildrenRules.Add(new TransactionTypeChildrenRule { TransactionTypeId = type.Id, GeneratedTransactionTypeId = type.Id, IsForSubcontractor = true });
        var document = erp.ProductTransactions.Add(new ProductTransaction { TransactionTypeId = type.Id });
        // The row's product is the BOM's own product, which is made by no component step.
        document.ProductTransactionRows.Add(new ProductTransactionRow { ProductionOrderRow = new ProductionOrderRow { ProductId = bom.ProductId }, ProductId = bom.ProductId });
        erp.SaveChanges();

        Assert.True(ProductTransactionHelpers.HasTransactionTypeChildrenRules(document.Id, erp, out var rules));
        // The one rule found holds one entry, whose true value says the row is taken.
        Assert.True(rules.Single().Value.Single().Value);
    }

    [Fact]
    public void AUserWithoutAnAuthenticationEntityIsDeleted()
    {
        var user = NewUser("secret");
        using var authentication = new ERP.Database.Authentication.AuthenticationDatabaseContainer();

        // No authentication entity is made for the user, yet Delete must still succeed. A new
        // container then finds the user row gone rather than flagged.
        Assert.True(new UserModel().Delete(user.Id, authentication));
        using var stored = new ERP.Database.Authentication.AuthenticationDatabaseContainer();
        Assert.False(stored.Users.Any(x => x.Id == user.Id));
    }

    [Fact]
    public void ATripWhoseDeliveryComesFromAProductionOrderRowHasNoRealPalletization()
    {
        using var erp = NewErp();
        var trip = erp.Trips.Add(new Trip());
        trip.TripRows.Add(new TripRow { Delivery = new Delivery { ProductionOrderRow = new ProductionOrderRow() } });
        erp.SaveChanges();

        // The delivery has a production order row and no sales order row, and the palletization
        // comes out as 0.
        Assert.Equal(0, new TripModel(trip).RealPalletizzazion);
    }
}
