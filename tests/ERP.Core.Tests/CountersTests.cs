using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// A counter added from the counters list is stored and numbers documents from its next
/// number on; a second counter for the same table, series and conditions is refused.
/// </summary>
[Collection(nameof(Databases))]
public class CountersTests
{
    [Fact]
    public async Task ANewCounterIsStoredAndNumbersFromItsNextNumber()
    {
        DatabaseContextManager.ConnectionStringsManager.SelectedDatabase = NewCompanyDatabase();
        var counters = new Table { Name = "Counters", EntityName = nameof(Counter), CreatedAt = DateTime.Now, UpdatedAt = DateTime.Now };
        using (var erp = Erp())
        {
            erp.Tables.Add(counters);
            erp.SaveChanges();
        }
        int tableId = counters.Id;
        var model = new CounterModel(new Counter { Code = "INV", Prefix = "INV-", NextAvailableNumber = 7, Padding = 4, TableId = tableId });
        using var context = Erp();
        // The add screen keeps the new counter in its context, as BaseAddViewModel leaves it.
        context.Counters.Add(model.Entity);

        Assert.False(await model.IsCombinationExisting(context));
        Assert.Same(model.Entity, model.Save(context));

        using (var erp = Erp())
        {
            var stored = new CounterModel(erp.Counters.Single());
            Assert.Equal("INV-0007", stored.GetNextAvailableCode());
            var twin = new CounterModel(new Counter { Code = "INV2", TableId = tableId });
            Assert.True(await twin.IsCombinationExisting(erp));
        }
    }
}
