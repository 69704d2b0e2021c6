/*
 * Checks that encoding a routing status puts its start time into the partner's planned time and
 * leaves the production time empty. It also checks that decoding the encoded model gives back the
 * same start time.
 */
using ERP.Database;
using ERP.Serialization.MelsaNex.Parsers;

namespace ERP.Serialization.MelsaNex.Tests;

/// <summary>
/// Routing statuses of a production order row as the partner receives them.
/// </summary>
public class ProductionRoutingStatusExchangeTests
{
    [Fact]
    public void PlannedTimeIsTheScheduledStart()
    {
        var status = new ProductionOrderRowRoutingStatus
        {
            Sequence = 1,
            StartTime = new DateTime(2024, 3, 4, 8, 0, 0),
            EndTime = new DateTime(2024, 3, 4, 17, 30, 0),
            Quantity = 500m,
        };

        var sent = ProductionOrderRowRoutingStatusMelsaNexParser.Encode(status);

        Assert.Equal(new DateTime(2024, 3, 4, 8, 0, 0), sent.plannedTime);
        Assert.Null(sent.productionTime);
        // The round trip restores StartTime from plannedTime, so the end time never takes its
        // place in either direction.
        Assert.Equal(status.StartTime, ProductionOrderRowRoutingStatusMelsaNexParser.Decode(sent).StartTime);
    }
}
