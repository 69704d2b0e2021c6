using ERP.Core.Models;
using ERP.Core.ViewModels.PreProductionCosts;
using ERP.Database;
using ERP.Domain;
using System.Data.Entity;
using System.Runtime.CompilerServices;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// Costs looked up for a calculation: a flute's transport cost for a customer without a cost of
/// its own, a machine's hourly cost when a deleted cost row is still stored, and the share of an
/// order expense on an invoice row whose order row was deleted; and the work types a
/// pre-production cost's labels stand for on its add and edit screens.
/// </summary>
[Collection(nameof(Databases))]
public class CostsTests
{
    [Fact]
    public void ACustomerWithoutItsOwnFluteCostPaysTheGeneralCostNotAnotherCustomers()
    {
        using var erp = NewErp();
        erp.FluteTransportCosts.Add(new FluteTransportCost { FluteId = 1, CustomerId = 10, Cost = 0.5m });
        erp.FluteTransportCosts.Add(new FluteTransportCost { FluteId = 1, CustomerId = null, Cost = 0.2m });
        erp.SaveChanges();

        var cost = FluteTransportCostModel.CalculateFluteTransportCost(10m, 20, 1, 100m, erp, out bool hasErrors);

        Assert.False(hasErrors);
        Assert.Equal(20m, cost);
    }

    [Fact]
    public void ADeletedHourlyCostRowIsNotPriced()
    {
        using var erp = NewErp();
        var catalog = erp.MachineCatalogs.Add(new MachineCatalog { MachineId = 1, CostRate = 1m });
        erp.SaveChanges();
        erp.HourlyMachineCatalogCosts.Add(new HourlyMachineCatalogCost { MachineCatalogId = catalog.Id, CostId = 5, MachineProcessingId = 2, FixCost = 40m, IsDeleted = true });
        erp.HourlyMachineCatalogCosts.Add(new HourlyMachineCatalogCost { MachineCatalogId = catalog.Id, CostId = 5, MachineProcessingId = 2, FixCost = 10m });
        erp.SaveChanges();

        var cost = MachineCatalogModel.GetCatalogPrice(new BomDetail(), 5, 1, 2, MachineCatalogModel.CostTypes.Fix, erp, out _);

        Assert.Equal(10m, cost);
    }

    [Fact]
    public async Task AnExpenseOfADeletedOrderRowAddsNothingToTheInvoiceRow()
    {
        using var erp = NewErp();
        var orderRow = erp.SalesOrderRows.Add(new SalesOrderRow { SalesOrderId = 1, ProductId = 1, Quantity = 40m, IsDeleted = true });
        erp.SaveChanges();
        var delivery = erp.Deliveries.Add(new Delivery { SalesOrderRowId = orderRow.Id });
        erp.SaveChanges();
        var transactionRow = erp.ProductTransactionRows.Add(new ProductTransactionRow { ProductId = 1, DeliveryId = delivery.Id });
        erp.OrderExpenses.Add(new OrderExpense { OrderId = 1, SalesOrderRowId = orderRow.Id, ProductId = 1, Expense = 100m });
        erp.SaveChanges();
        var invoiceRow = new InvoiceRow { ProductTransactionRowId = transactionRow.Id, Quantity = 10m };

        await InvoiceModel.CalculateRowAdditionalExpenses(erp, invoiceRow);

        Assert.Empty(invoiceRow.OrderExpenses);
    }

    [Fact]
    public void APreProductionCostsWorkTypeLabelsStandForTheSameWorkTypesOnTheAddAndTheEditScreen()
    {
        var add = (PreProductionCostAddViewModel)RuntimeHelpers.GetUninitializedObject(typeof(PreProductionCostAddViewModel));
        var edit = (PreProductionCostEditViewModel)RuntimeHelpers.GetUninitializedObject(typeof(PreProductionCostEditViewModel));

        Assert.Equal(edit.PreProductionWorkTypeComboItems, add.PreProductionWorkTypeComboItems);
    }
}

/// <summary>
/// A minimum margin read for editing, changed and saved again.
/// </summary>
[Collection(nameof(Databases))]
public class MinimumMarginSaveTests
{
    [Fact]
    public void AnEditedMarginIsUpdatedNotSavedAsASecondRow()
    {
        int id;
        using (var erp = NewErp())
        {
            id = new MinimumMarginModel(new MinimumMargin { EstimateStructureDetailId = 1, MinMarginPercentA = 5m }).Save(erp).Id;
        }

        var margin = new MinimumMarginModel().GetEntity(id);
        margin.MinMarginPercentA = 8m;
        using (var erp = OpenErp())
        {
            Assert.NotNull(new MinimumMarginModel(margin).Save(erp));
        }

        using var check = Erp();
        Assert.Equal(8m, check.MinimumMargins.AsNoTracking().Single().MinMarginPercentA);
    }
}
