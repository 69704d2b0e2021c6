namespace ERP.Database.Tests;

/// <summary>
/// A pallet put on a transformation row and taken off again, and the routing steps of a
/// BOM walked in order; both work on the loaded entities without reaching a database.
/// </summary>
public class EntityOperationsTests
{
    [Fact]
    public void APalletOnATransformationRowCarriesItsQuantityThereAndBack()
    {
        var row = new ProductTransactionRow { Id = 9, MainQuantity = 50, AlternativeQuantity = 50, UdcNumber = 1 };
        var pallet = new Pallet { Id = 3, Quantity = 120 };

        pallet.AddToTransformation(row, null, forceSave: false);

        Assert.Equal(170m, row.MainQuantity);
        Assert.Equal(2, row.UdcNumber);
        Assert.Same(row, pallet.OutboundProductTransactionRow);
        var link = Assert.Single(row.ProductTransactionRowPallets);
        Assert.Equal(120m, link.Quantity);

        pallet.RemoveFromTransformation(row, null);

        Assert.True(link.IsDeleted);
        Assert.Equal(50m, row.MainQuantity);
        Assert.Equal(1, row.UdcNumber);
        Assert.Null(pallet.OutboundProductTransactionRow);

        // Taking it off a row it is not on changes nothing.
        var other = new ProductTransactionRow { Id = 10, MainQuantity = 5 };
        pallet.RemoveFromTransformation(other, null);
        Assert.Equal(5m, other.MainQuantity);
    }

    [Fact]
    public void TheLastRoutingStepIsTheHighestLiveOne()
    {
        var bom = new Bom();
        var cutting = new BomRouting { Sequence = 2, MachineId = 20, NumberIn = 1, NumberOut = 4 };
        var corrugating = new BomRouting { Sequence = 1, MachineId = 10 };
        var removed = new BomRouting { Sequence = 3, MachineId = 30, IsDeleted = true };
        bom.BomComponents.Add(new BomComponent { BomRouting = cutting });
        bom.BomComponents.Add(new BomComponent { BomRouting = corrugating });
        bom.BomComponents.Add(new BomComponent { BomRouting = removed });
        bom.BomComponents.Add(new BomComponent());

        Assert.Same(cutting, bom.GetLastBomRouting());

        var machines = new List<int>();
        cutting.Machine = new Machine { Id = 20 };
        corrugating.Machine = new Machine { Id = 10 };
        bom.IterateBomComponentsAsc(null, (component, machine) => machines.Add(machine.Id));
        Assert.Equal(new[] { 10, 20 }, machines);
    }
}
