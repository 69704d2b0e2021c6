/*
 * Tests two estimate-screen behaviours on objects made with GetUninitializedObject, so only the
 * members each test assigns hold values and everything else is null or zero. The move test works
 * on an in-memory structure alone. The supplier test writes distance rows to a fresh database, and
 * the collection item reads them through the builder and model it is given. The xUnit collection
 * attribute keeps these database tests from running in parallel with the other classes in the same
 * collection.
 */
using System.Runtime.CompilerServices;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Editing an estimate: moving a line of its template among the lines of the same level, and
/// offering the tray assemblers near the customer. The view models are made without their
/// constructors, which open windows and load the screen.
/// </summary>
[Collection(nameof(Databases))]
public class EstimateEditingTests
{
    /// <summary>
    /// No constructor or field initializer runs, so whatever the code under test touches has to be
    /// assigned by hand.
    /// </summary>
    private static T Uninitialized<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    /// <summary>
    /// Wraps an entity in a detail model by setting only Entity, which is all the move command
    /// needs as its parameter.
    /// </summary>
    private static EstimateStructureDetailModel Line(EstimateStructureDetail entity)
    {
        var model = Uninitialized<EstimateStructureDetailModel>();
        model.Entity = entity;
        return model;
    }

    [Fact]
    public void ATopLevelLineMovesPastTheChildLinesOfTheLineAboveIt()
    {
        // Before the move the sequences are 1 for first, 2 for its child and 3 for second; the
        // child is marked only by its parent link and by the parent's children collection.
        var first = new EstimateStructureDetail { Sequence = 1 };
        var child = new EstimateStructureDetail { Sequence = 2, FatherEstimateStructureDetail = first };
        first.ChildrenEstimateStructureDetails.Add(child);
        var second = new EstimateStructureDetail { Sequence = 3 };
        var structure = new EstimateStructure();
        // All three lines sit flat in the structure's list, child included.
        foreach (var line in new[] { first, child, second })
            structure.EstimateStructureDetails.Add(line);
        var list = Uninitialized<EstimateStructureDetailsEditableListViewModel>();
        list.EstimateStructure = structure;

        // The line above second at the same level is first, not the child at sequence 2; after the
        // move second holds 1, the child 2 and first 3.
        list.MoveUpCommand.Execute(Line(second));

        Assert.Equal((3, 2, 1), (first.Sequence, child.Sequence, second.Sequence));
    }

    [Fact]
    public void ATrayAssemblerNearTwoOfTheCustomersDestinationsIsOfferedOnceAtItsNearestDistance()
    {
        // The supplier is saved on its own first, so that its generated Id exists for the distance
        // rows.
        using var erp = NewErp();
        var supplier = erp.Suppliers.Add(new Supplier { Name1 = "Assembler", IsTrayAssembly = true });
        erp.SaveChanges();
        // Two distances link customer 10 to the same supplier through destinations 1 and 2, at 30
        // km and 12 km.
        erp.Distances.Add(new Distance { CustomerId = 10, DestinationId = 1, SupplierId = supplier.Id, DistanceKm = 30m });
        erp.Distances.Add(new Distance { CustomerId = 10, DestinationId = 2, SupplierId = supplier.Id, DistanceKm = 12m });
        erp.SaveChanges();
        var builder = Uninitialized<EstimatesBuilder>();
        builder.Bom = new Bom { IsToAssembly = true };
        var estimate = Uninitialized<EstimateModel>();
        estimate.Entity = new Estimate { CustomerId = 10 };
        var item = Uninitialized<EstimateCollectionItemViewModel>();
        item.Model = estimate;
        item.EstimatesBuilder = builder;

        // The supplier must appear only once and must also be set on the estimate as its tray
        // assembly supplier.
        item.SetUpTrayAssemblySuppliers();

        Assert.Equal(supplier.Id, estimate.Entity.TrayAssemblySupplierId);
        // The label is the name, a dash, the shorter 12 km distance in N2 format and then Km. The
        // expected text is formatted under the same current culture, so it matches on any machine.
        Assert.Equal("Assembler - " + 12m.ToString("N2") + " Km", Assert.Single(item.AvailableSuppliers).Value);
    }
}
