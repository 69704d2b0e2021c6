using ERP.Database;

namespace ERP.Database.Tests;

/// <summary>
/// Subcontractor rows whose material is already fully sent or not yet moved.
/// </summary>
public class SubcontractorStatusTests
{
    [Fact]
    public void AFullySentComponentIsComplete()
    {
        // 10 components needed and 10 sent: nothing is left to send.
        var row = new GetMultiBomAssembliesSubcontractorsHubResult { PurchaseOrderQuantity = 10m, ToSendProductRatio = 1m, SentToSendProductQuantity = 10m };

        Assert.Equal(0m, row.ToSendProductQuantity);
        Assert.Equal(100m, row.ToSendProductPercentage);
        Assert.Equal(1, row.ToSendProductProgress);
    }

    [Fact]
    public void ARowWithoutStockMovementUnloadsNothing()
    {
        var row = new GetSubContractorPurchaseOrderRowStatusResult { ToSendOutputRatio = 4m, Stock = null };

        Assert.Equal(0m, row.GetUnloadQuantity(100m));
    }
}
