/*
 * Saves a machine, a BOM and one routed component, then checks that an estimate's paper cost
 * detail turns 1000 pieces into net sheets through that routing: 1000 × 3 inputs ÷ 1 output =
 * 3000.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// An estimate's paper cost details: the net sheets its BOM's routed steps turn its quantity into.
/// </summary>
[Collection(nameof(Databases))]
public class EstimateSheetsTests
{
    [Fact]
    public void AStepOfThreeInputsPerOutputTakesExactlyThreeSheetsAPiece()
    {
        using var erp = NewErp();
        var machine = erp.Machines.Add(new Machine { Code = "M1" });
        var bom = erp.Boms.Add(new Bom { Product = new Product { Code = "BOX", ProductGroup = new ProductGroup() } });
        erp.SaveChanges();
        // The BOM and machine are saved first, because the component's routing refers to their
        // ids.
        erp.BomComponents.Add(new BomComponent { BomId = bom.Id, BomRouting = new BomRouting { Sequence = 1, MachineId = machine.Id, NumberIn = 3, NumberOut = 1 } });
        erp.SaveChanges();

        var detail = new EstimatePaperCostDetail { EstimateModel = new EstimateModel(new Estimate { Quantity = 1000, BomId = bom.Id }) };

        Assert.Equal(3000m, detail.NetSheetAmount);
    }
}
