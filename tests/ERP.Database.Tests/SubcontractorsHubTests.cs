/*
 * Checks the computed properties of GetMultiBomAssembliesSubcontractorsHubResult rows. Component
 * builds one component row from the ordered quantity, the ratio and the quantity already sent, and
 * hangs one child row per deposit stock on Stocks. A component weighs what it still has to send
 * against the stock of deposits that are not subcontractors. An assembly row takes its figures
 * from the component rows in Items.
 */
using ERP.Database;

namespace ERP.Database.Tests;

/// <summary>
/// The multi-BOM assemblies subcontractors hub's rows: what is still to send to the
/// subcontractor for an assembly order, and how much of it the stock covers.
/// </summary>
public class SubcontractorsHubTests
{
    private static GetMultiBomAssembliesSubcontractorsHubResult Component(decimal ordered, decimal? ratio, decimal? sent, params decimal[] depositStocks)
    {
        var row = new GetMultiBomAssembliesSubcontractorsHubResult { PurchaseOrderQuantity = ordered, ToSendProductRatio = ratio, SentToSendProductQuantity = sent };
        foreach (decimal stock in depositStocks)
            row.Stocks.Add(new GetMultiBomAssembliesSubcontractorsHubResult { ToSendStockDepositStock = stock });
        return row;
    }

    [Fact]
    public void TheComponentStillToSendIsTheRoundedNeedLessWhatWasSent()
    {
        // 10 assemblies at 0.25 components each need 3 (2.5 rounded up); 1 went already.
        var row = Component(10m, 0.25m, 1m, 1m);

        Assert.Equal(3m, row.TargetToSendProductQuantity);
        Assert.Equal(2m, row.ToSendProductQuantity);
        Assert.Equal(1m, row.ToSendStockQuantity);
        Assert.False(row.HasEnoughQuantity);
        // 1 in stock against 2 still to send covers 50%.
        Assert.Equal(50m, row.ToSendProductPercentage);
        Assert.Equal(3, row.ToSendProductProgress);
    }

    [Fact]
    public void OversendingAndSubcontractorStockCountAsNothing()
    {
        var row = Component(4m, null, 10m, 5m);
        row.Stocks.Add(new GetMultiBomAssembliesSubcontractorsHubResult { ToSendStockDepositStock = 100m, ToSendStockIsSubcontractor = true });

        // 4 ordered against 10 sent leaves nothing to send, not a negative quantity, and nothing
        // to send counts as fully covered.
        Assert.Equal(0m, row.ToSendProductQuantity);
        Assert.Equal(5m, row.ToSendStockQuantity);
        Assert.True(row.HasEnoughQuantity);
        Assert.Equal(100m, row.ToSendProductPercentage);
    }

    [Fact]
    public void AnAssemblyIsCoveredOnlyWhenEveryComponentIs()
    {
        var assembly = new GetMultiBomAssembliesSubcontractorsHubResult();
        assembly.Items.Add(Component(10m, 1m, null, 10m));
        assembly.Items.Add(Component(10m, 1m, null, 4m));

        Assert.False(assembly.HasEnoughQuantity);
        // The first component is covered 10 of 10 and the second 4 of 10, so the assembly reports
        // 70% but is not covered.
        Assert.Equal(70m, assembly.ToSendProductPercentage);
        Assert.Equal(3, assembly.ToSendProductProgress);
    }

    [Fact]
    public void TheRoutingToSendSkipsPurchasesAndReadsMachineStatusAndDate()
    {
        // Steps are separated by a hyphen, and each step holds a code, a schedule status and a
        // date separated by backslashes. The first step, with code ACQ, is left out.
        var row = new GetMultiBomAssembliesSubcontractorsHubResult { ToSendRoutingCycle = @"ACQ\X\20240101-M01\S\20240201" };

        var step = Assert.Single(row.ParsedToSendRoutingCycle);
        Assert.Equal(("M01", "S", "20240201"), (step.MachineCode, step.ScheduleStatus, step.DeliveryDate));
    }
}
