/*
 * The validator tests build an entity that is valid in every field, change one or two fields, and
 * compare the failing property names. Each name carries an Entity or SalesOrderRow prefix for the
 * object that failed. The customer block tests save a customer, pass only its id to a new roll-cut
 * order, and check whether Validate passes and what warnings it leaves. Those tests get the block
 * ids in AppSettings from their constructor, and Dispose clears them.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Tests;

/// <summary>
/// The rules the machines, production and purchasing screens run before a save: an hourly machine
/// final cost, a roll-cut production row with its sales twin, and a purchase quality.
/// </summary>
public class ProductionTests
{
    /// <summary>
    /// An empty sequence means the model validated; otherwise each failing property is named once.
    /// </summary>
    private static IEnumerable<string> Failed(Domain.BaseModel<HourlyMachineFinalCost, IGenericTable<ITableField>> model) =>
        model.Validate() ? Enumerable.Empty<string>() : model.Errors.Select(x => x.PropertyName).Distinct();

    /// <summary>
    /// With the default values every field is valid, so each call changes only the value under
    /// test.
    /// </summary>
    private static HourlyMachineFinalCostModel HourlyCost(int? machineId = 3, int month = 5) =>
        new(new HourlyMachineFinalCost { MachineId = machineId, Year = 2024, Month = month, FixCost = 12.5m, VariableCost = 4m, AmortizationCost = 1.25m });

    [Fact]
    public void AnHourlyMachineFinalCostNeedsAMachineAndAMonthOfTheYear()
    {
        Assert.Empty(Failed(HourlyCost()));
        Assert.Equal(new[] { "Entity.MachineId" }, Failed(HourlyCost(machineId: 0)));
        // Both 0 and a missing id count as no machine.
        Assert.Equal(new[] { "Entity.MachineId" }, Failed(HourlyCost(machineId: null)));
        Assert.Equal(new[] { "Entity.Month" }, Failed(HourlyCost(month: 13)));
        // 13 and 0 both fail, so the month must lie within 1 to 12.
        Assert.Equal(new[] { "Entity.Month" }, Failed(HourlyCost(month: 0)));
    }

    private static RollCutProductionOrderRowModel RollCutRow(decimal quantity = 10m, int? paymentMethodId = 2) =>
        new(new ProductionOrderRow { Quantity = quantity, ProductionDate = new DateTime(2024, 3, 4) })
        {
            // Every id on the sales row is set, so only the values a test changes can fail.
            SalesOrderRow = new SalesOrderRow
            {
                ShippingDate = new DateTime(2024, 3, 8),
                PaymentMethodId = paymentMethodId,
                DeadlineId = 1,
                CurrencyId = 1,
                CarriageTypeId = 1,
                TransportTypeId = 1,
                MeasureUnitId = 1,
                ExchangeRateValue = 1m,
            }
        };

    [Fact]
    public void ARollCutProductionRowIsValidatedWithItsSalesRow()
    {
        var valid = RollCutRow();
        var invalid = RollCutRow(quantity: 0m, paymentMethodId: 0);

        Assert.True(valid.Validate());
        Assert.False(invalid.Validate());
        // The two errors come from two objects, Quantity 0 on the production row and
        // PaymentMethodId 0 on its sales row, so one Validate call checks both. OrderBy fixes the
        // order for the comparison.
        Assert.Equal(new[] { "Entity.Quantity", "SalesOrderRow.PaymentMethodId" },
            invalid.Errors.Select(x => x.PropertyName).Distinct().OrderBy(x => x));
    }

    [Fact]
    public void ARollCutProductionRowWithoutAProductionOrShippingDateIsRefused()
    {
        var model = RollCutRow();
        // Both dates are set to DateTime.MinValue, and each one is refused on its own object.
        model.Entity.ProductionDate = DateTime.MinValue;
        model.SalesOrderRow.ShippingDate = DateTime.MinValue;

        Assert.False(model.Validate());
        Assert.Equal(new[] { "Entity.ProductionDate", "SalesOrderRow.ShippingDate" },
            model.Errors.Select(x => x.PropertyName).Distinct().OrderBy(x => x));
    }

    private static PurchaseQualityModel PurchaseQuality(string code = "KR125", int? supplierId = 7, decimal price = 0.42m) =>
        new(new PurchaseQuality { Code = code, Description = "Kraft 125", Ect = 4.5m, Grammage = 125m, Thickness = 3.2m, SupplierId = supplierId, Price = price });

    [Fact]
    public void APurchaseQualityNeedsACodeOfAtMostTwentyAndASupplier()
    {
        Assert.True(PurchaseQuality().Validate());

        // A code of 21 characters and a supplier id of 0 are both reported by the same validation.
        var model = PurchaseQuality(code: new string('K', 21), supplierId: 0);
        Assert.False(model.Validate());
        Assert.Equal(new[] { "Entity.Code", "Entity.SupplierId" }, model.Errors.Select(x => x.PropertyName).Distinct().OrderBy(x => x));
    }

    [Fact]
    public void APurchaseQualityPriceTakesAtMostSevenDecimals()
    {
        // 0.1234567 has seven decimals and passes, while 0.12345678 has eight and fails on Price
        // alone.
        Assert.True(PurchaseQuality(price: 0.1234567m).Validate());
        var model = PurchaseQuality(price: 0.12345678m);
        Assert.False(model.Validate());
        Assert.Equal("Entity.Price", Assert.Single(model.Errors).PropertyName);
    }
}

/// <summary>
/// A roll-cut order's customer blocks: a blocked customer refuses the order, and a customer whose
/// risk blocks are bypassed only warns; a production block holds back new production rows alone.
/// </summary>
[Collection(nameof(Databases))]
public class RollCutOrderCustomerBlockTests : IDisposable
{
    /// <summary>
    /// These are the ids given to the CustomerBlocks settings in the constructor, and they are used
    /// below as the customer's BlockId.
    /// </summary>
    private const int Blocked = 1, OrdersBlock = 2, ProductionOrdersBlock = 3;

    public RollCutOrderCustomerBlockTests()
    {
        var ids = new Dictionary<string, int> { ["Blocked"] = Blocked, ["OrdersBlock"] = OrdersBlock, ["ProductionOrdersBlock"] = ProductionOrdersBlock };
        AppSettings.Load(ids.Select(x => new GetSettingsResult { Path = "Root.Advanced.ComboBoxItemsIds.CustomerBlocks:" + x.Key, Key = x.Key, Value = x.Value.ToString() }));
        // Each test starts on a newly selected company database.
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = Databases.NewCompanyDatabase();
    }

    public void Dispose() => AppSettings.ClearCache();

    private static RollCutOrderModel Order(int? blockId, bool bypass, bool withNewRow = false)
    {
        int customerId;
        // The customer is saved and its context disposed before the order is built, so the order
        // holds only CustomerId.
        using (var erp = Databases.OpenErp())
        {
            var customer = erp.Customers.Add(new Customer { Code = "C1", Name1 = "Cartiera", BlockId = blockId, IsRiskBlockingsBypassActive = bypass });
            erp.SaveChanges();
            customerId = customer.Id;
        }
        var order = new Order { CustomerId = customerId, Date = new DateTime(2024, 3, 4), DocumentNumber = "RC-1" };
        if (withNewRow)
            order.ProductionOrderRows.Add(new ProductionOrderRow { Quantity = 10m });
        return new RollCutOrderModel(order);
    }

    [Fact]
    public void ABlockedCustomerRefusesTheOrderUnlessItsBlocksAreBypassedThenItWarns()
    {
        var refused = Order(Blocked, bypass: false);
        Assert.False(refused.Validate());
        // The refusal leaves no warnings.
        Assert.Empty(refused.Warnings);

        var warned = Order(OrdersBlock, bypass: true);
        Assert.True(warned.Validate());
        // With bypass on, an orders block lets validation pass and leaves exactly one warning.
        Assert.Single(warned.Warnings);

        // A customer with no block passes.
        Assert.True(Order(null, bypass: false).Validate());
    }

    [Fact]
    public void AProductionBlockRefusesOnlyAnOrderWithNewProductionRows()
    {
        // A production block alone does not refuse an order that has no production rows.
        Assert.True(Order(ProductionOrdersBlock, bypass: false).Validate());
        Assert.False(Order(ProductionOrdersBlock, bypass: false, withNewRow: true).Validate());
    }
}
