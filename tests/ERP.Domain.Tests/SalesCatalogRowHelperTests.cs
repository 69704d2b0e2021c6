using ERP.Database;
using ERP.Domain.Helpers;

namespace ERP.Domain.Tests;

/// <summary>
/// Which quantity lot of a customer's price-list row prices an ordered quantity.
/// </summary>
public class SalesCatalogRowHelperTests
{
    private static List<SalesCatalogRowLot> Lots() => new()
    {
        new SalesCatalogRowLot { Quantity = 1000m, Price = 0.50m },
        new SalesCatalogRowLot { Quantity = 5000m, Price = 0.42m },
        new SalesCatalogRowLot { Quantity = 10000m, Price = 0.35m },
        new SalesCatalogRowLot { Quantity = 2000m, Price = 0.01m, IsDeleted = true },
    };

    [Fact]
    public void UpperLimitsPriceAQuantityWithTheSmallestLotItFitsUnder()
    {
        Assert.Equal(0.42m, SalesCatalogRowHelper.GetLot(Lots(), 3000m, quantitiesAreLowerLimits: false).Price);
        Assert.Equal(0.50m, SalesCatalogRowHelper.GetLot(Lots(), 1000m, quantitiesAreLowerLimits: false).Price);
        // Above the last lot nothing applies.
        Assert.Null(SalesCatalogRowHelper.GetLot(Lots(), 12000m, quantitiesAreLowerLimits: false));
    }

    [Fact]
    public void LowerLimitsPriceAQuantityWithTheLargestLotItReaches()
    {
        Assert.Equal(0.50m, SalesCatalogRowHelper.GetLot(Lots(), 3000m, quantitiesAreLowerLimits: true).Price);
        Assert.Equal(0.35m, SalesCatalogRowHelper.GetLot(Lots(), 12000m, quantitiesAreLowerLimits: true).Price);
        // Below the first lot nothing applies; a deleted lot never does.
        Assert.Null(SalesCatalogRowHelper.GetLot(Lots(), 500m, quantitiesAreLowerLimits: true));
        Assert.Equal(0.50m, SalesCatalogRowHelper.GetLot(Lots(), 2500m, quantitiesAreLowerLimits: true).Price);
    }
}
