/*
 * Runs hand-built movement rows and opening balances through the weighted-average valuator and
 * checks what it writes back onto the context. Each test builds its rows with Row and wraps them
 * with Context, which adds Settings. It then calls WeightedAverageValuator.Run in monthly mode and
 * reads context.Result: the month's quantity and value, each movement's unit value and any errors.
 */
using ERP.Domain.Helpers.WarehouseValuationHelpers;

namespace ERP.Domain.Tests;

/// <summary>
/// The weighted-average arithmetic of the warehouse valuation, on movements and opening
/// balances given as the database would hand them over.
/// </summary>
public class WarehouseValuationTests
{
    /// <summary>
    /// Serves both as the base for every movement date and as all three period dates given to the
    /// context, so each movement falls inside that one month.
    /// </summary>
    private static readonly DateTime January = new DateTime(2025, 1, 1);

    /// <summary>
    /// The closure is the last day of the month before January, matching the Year/Month of the
    /// opening balance in the first test. The iteration, tolerance and rounding settings take the
    /// library defaults.
    /// </summary>
    private static WarehouseValuationSettings Settings() => new WarehouseValuationSettings
    {
        InventoryClosure = new DateTime(2024, 12, 31),
        MaxTransferIterations = WarehouseValuationSettings.DefaultMaxTransferIterations,
        MaxTransferTolerancePercent = WarehouseValuationSettings.DefaultMaxTransferTolerancePercent,
        UnitCostDecimals = WarehouseValuationSettings.DefaultUnitCostDecimals,
        ValueDecimals = WarehouseValuationSettings.DefaultValueDecimals,
    };

    /// <summary>
    /// Id is reused as ProductTransactionRowId. ProductId is fixed at 7 to match the context's
    /// product. A positive quantity is a load with its own amount; a negative one is an unload with
    /// amount 0, whose value the valuator must supply.
    /// </summary>
    private static ValuationMovementRow Row(int id, int depositId, DateTime date, decimal quantity, decimal amount) => new ValuationMovementRow
    {
        Id = id,
        ProductTransactionRowId = id,
        ProductId = 7,
        DepositId = depositId,
        FiscalDate = date,
        Quantity = quantity,
        Amount = amount,
    };

    /// <summary>
    /// Wraps the rows for product 7 with the given opening balances and an empty second closure
    /// list, using January for all three date arguments and the monthly mode.
    /// </summary>
    private static ProductValuationContext Context(List<ValuationMovementRow> rows, params InventoryClosureValue[] openings) =>
        new ProductValuationContext(7, rows, openings.ToList(), new List<InventoryClosureValue>(),
            January, January, January, Settings(), WarehouseValuationMode.WeightedAverageMonthly, false);

    [Fact]
    public void MonthlyAverageValuesUnloadsAtTheMixOfOpeningAndLoads()
    {
        // Opening stock is 100 units worth 1000. A load of 100 for 1400 follows on day 10 and an
        // unload of 50 on day 20.
        var context = Context(
            new List<ValuationMovementRow>
            {
                Row(1, 1, January.AddDays(9), 100m, 1400m),
                Row(2, 1, January.AddDays(19), -50m, 0m),
            },
            new InventoryClosureValue { ProductId = 7, DepositId = 1, Year = 2024, Month = 12, Quantity = 100m, Value = 1000m });

        WeightedAverageValuator.Run(context, WarehouseValuationMode.WeightedAverageMonthly);

        // (1000 + 1400) / 200 = 12 a unit; 150 left are worth 1800.
        var month = Assert.Single(context.Result.MonthlyValues);
        Assert.Equal(150m, month.Quantity);
        Assert.Equal(1800m, month.Value);
        Assert.Equal((int)WarehouseValuationMode.WeightedAverageMonthly, month.ValuationMode);
        // The unload is picked out as the only movement with a negative quantity.
        var unload = context.Result.Movements.Single(x => x.Quantity < 0);
        Assert.Equal(12m, unload.UnitValue);
        Assert.False(context.Result.HasErrors);
    }

    [Fact]
    public void UnloadingMoreThanTheStockIsAnErrorAndLeavesNothing()
    {
        // There is no opening balance, so 10 loaded and 15 unloaded would drive stock to -5.
        var context = Context(new List<ValuationMovementRow>
        {
            Row(1, 1, January.AddDays(2), 10m, 100m),
            Row(2, 1, January.AddDays(3), -15m, 0m),
        });

        WeightedAverageValuator.Run(context, WarehouseValuationMode.WeightedAverageMonthly);

        Assert.True(context.Result.HasErrors);
        Assert.Contains("Negative stock quantity", context.Result.Errors.Single().Message);
        // The month is still reported, but the test expects it zeroed rather than negative.
        var month = Assert.Single(context.Result.MonthlyValues);
        Assert.Equal(0m, month.Quantity);
        Assert.Equal(0m, month.Value);
    }
}
