using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using ZetaLongPaths;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A BOM's next machine sequence and an attachment's folder relative to its type's base folder.
/// </summary>
public class ModelsSequenceAndPathTests
{
    [Fact]
    public void AMachineAddedAfterRemovingAMiddleOneTakesASequenceNotInUse()
    {
        var lists = new BomEntitiesLists();
        lists.BomRoutings.AddRange(new[] { new BomRouting { Sequence = 1 }, new BomRouting { Sequence = 3 } });

        Assert.Equal(4, lists.NextSequenceNumber);
    }

    [Fact]
    public void AFileInASiblingFolderNamedLikeTheBaseFolderKeepsItsAbsoluteFolder()
    {
        string root = Path.Combine(Path.GetTempPath(), "Store");

        Assert.Equal(root + "2", AttachmentModel.GetRelativeFolderPath(root, new ZlpFileInfo(Path.Combine(root + "2", "a.pdf"))));
        Assert.Equal("sub", AttachmentModel.GetRelativeFolderPath(root, new ZlpFileInfo(Path.Combine(root, "sub", "a.pdf"))));
    }
}

/// <summary>
/// Rows saved through a model with a context that does not track them yet, and a transport cost
/// by area saved and deleted together with its quantity brackets.
/// </summary>
[Collection(nameof(Databases))]
public class ModelsSaveTests
{
    [Fact]
    public void ANewLinkingRuleNotYetInTheContextIsInserted()
    {
        using var erp = NewErp();
        var rule = new AttachmentTypeLinkingRule { LinkedEntityName = "Order", AttachmentTypeId = 1 };

        Assert.Same(rule, new AttachmentTypeLinkingRuleModel(rule).Save(erp));
        Assert.Equal("Order", erp.AttachmentTypeLinkingRules.AsNoTracking().Single().LinkedEntityName);
    }

    [Fact]
    public void AnAreaCostWithBracketsIsSavedAndDeletedAsASuccess()
    {
        using var erp = NewErp();
        var area = new AreaTransportCost { SupplierId = 1, TransportAreaId = 1 };
        area.AreaTransportCostQuantities.Add(new AreaTransportCostQuantity { QuantityM3 = 10, Cost = 100 });
        area.AreaTransportCostQuantities.Add(new AreaTransportCostQuantity { QuantityM3 = 20, Cost = 150 });

        Assert.Same(area, new AreaTransportCostModel(area).Save(erp));
        Assert.True(new AreaTransportCostModel().Delete(area.Id, erp));
        Assert.True(erp.AreaTransportCosts.AsNoTracking().Single().IsDeleted);
    }
}
