using ERP.Domain.Helpers;
using ERP.Domain.Helpers.CatalogHelpers;

namespace ERP.Domain.Tests;

/// <summary>
/// Document series a customer may number with, and the customer mark-up of a price (the
/// category's percentage plus that of the quantity lot).
/// </summary>
public class NumberingAndMarkUpTests
{
    [Fact]
    public void NoSeriesIsCompatibleWithoutASeriesOrACustomer()
    {
        // Decided before any database is opened.
        Assert.False(SeriesHelpers.IsSeriesCompatible(0, 12));
        Assert.False(SeriesHelpers.IsSeriesCompatible(3, 0));
        Assert.False(SeriesHelpers.IsSeriesCompatible(null, 0, 12));
    }

    [Fact]
    public void NoMarkUpWithoutCostTierCustomerOrCategory()
    {
        Assert.Null(CustomerMarkUpHelper.GetPercentage(null, 0, 5, 7, 100m));
        Assert.Null(CustomerMarkUpHelper.GetPercentage(null, 1, 0, 7, 100m));
        Assert.Null(CustomerMarkUpHelper.GetPercentage(null, 1, 5, 0, 100m));
    }

    [Fact]
    public void MarkUpAddsTheLotPercentageToTheCategorys()
    {
        Assert.Equal(12.5m, new CustomerMarkUpResult { ProductCategoryPercentage = 10m, LotPercentage = 2.5m }.Percentage);
        // Above every lot only the category's percentage applies.
        Assert.Equal(10m, new CustomerMarkUpResult { ProductCategoryPercentage = 10m }.Percentage);
    }
}
