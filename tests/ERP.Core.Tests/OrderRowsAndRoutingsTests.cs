/*
 * Each test builds a production or sales order row, a sheet product or a routing, then checks what
 * a helper or model derives from it or what a save leaves in the store. The constructor loads
 * three product group type ids into AppSettings, numbered by position from 1, and Dispose clears
 * them after each test.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Data.Entity;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Production and sales order rows and routings: a part number suffix from the active routings,
/// a kilogram price from a sheet's sizes, and a stored routing saved again from another context.
/// </summary>
[Collection(nameof(Databases))]
public class OrderRowsAndRoutingsTests : IDisposable
{
    public OrderRowsAndRoutingsTests() => AppSettings.Load(new[] { "FoldingCarton", "PrintedFoldingCarton", "ProcessedFoldingCarton" }.Select((x, i) =>
        new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.ProductGroupProductTypes:" + x, Key = x, Value = (i + 1).ToString() }));

    public void Dispose() => AppSettings.ClearCache();

    [Fact]
    public void APartNumberSuffixTakesTheHighestActiveRoutingSequence()
    {
        var row = new ProductionOrderRow();
        row.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting { RoutingSequence = 1 });
        row.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting { RoutingSequence = 2 });
        // The highest sequence, 3, belongs to a deleted routing, so it is ignored and 2 is taken.
        row.ProductionOrderRowRoutings.Add(new ProductionOrderRowRouting { RoutingSequence = 3, IsDeleted = true });
        var product = new Product { ProductGroup = new ProductGroup { Material = new Material { ProductTypeId = 9 } } };

        Assert.Equal("2", OrderSheetsDrCorrModelHelper.GetSuffixPartNumber(row, product));
    }

    [Fact]
    public void AKilogramPriceFromASheetsSizesTakesItsWeightInGrams()
    {
        using var erp = NewErp();
        var pieces = erp.MeasureUnits.Add(new MeasureUnit { Code = "PZ", Type = 0 });
        var kilograms = erp.MeasureUnits.Add(new MeasureUnit { Code = "KG", Type = 7 });
        erp.SaveChanges();
        // 1000 x 500 mm at 300 g/m2 weighs 150 g, so 2 a kilogram makes 0.3 a sheet.
        var product = erp.Products.Add(new Product { Code = "S1", Dimension1 = 1000m, Dimension2 = 500m, Grammage = 300, MainMeasureUnitId = pieces.Id });
        erp.SaveChanges();
        var row = new SalesOrderRow { ProductId = product.Id, Product = product, MeasureUnitId = kilograms.Id, Quantity = 10m, Price = 2m };

        // The model property and the static GetConfirmationPrice must give the same result: 2 a
        // kilogram times 0.15 kg a sheet.
        Assert.Equal((0.3m, 0.3m), (new SalesOrderRowModel(row).ConfirmationPrice, SalesOrderRowModel.GetConfirmationPrice(row, erp)));
    }

    [Fact]
    public void AStoredRoutingSavedAgainFromAnotherContextIsUpdatedNotCopied()
    {
        Routing routing;
        using (var erp = NewErp())
        {
            routing = new Routing { Code = "R1", Description = "Cut" };
            Assert.Same(routing, new RoutingModel(routing).Save(erp));
        }

        // The description is changed while the routing is detached, after its first context has
        // been disposed.
        routing.Description = "Cut and glue";
        using (var erp = OpenErp())
            Assert.Same(routing, new RoutingModel(routing).Save(erp));

        // A separate context reads the single stored routing, which shows that the second save
        // updated it instead of adding a copy.
        using var stored = Erp();
        Assert.Equal("Cut and glue", stored.Routings.Single().Description);
    }
}
