using System.Runtime.CompilerServices;
using ERP.Core.ViewModels.Widgets.Templates;
using ERP.Database;
using static ERP.Core.Tests.Databases;

namespace ERP.Core.Tests;

/// <summary>
/// The orders board widget counts an order of today whatever its time of day, and leaves the rows
/// of a deleted order out of today's value. The widget is made without its base constructor, which
/// starts loading in the background.
/// </summary>
[Collection(nameof(Databases))]
public class OrdersBoardTests
{
    private static OrdersBoardWidgetViewModel Board() =>
        (OrdersBoardWidgetViewModel)RuntimeHelpers.GetUninitializedObject(typeof(OrdersBoardWidgetViewModel));

    [Fact]
    public void AnOrderOfTodayWithATimeOfDayIsCountedAsAddedToday()
    {
        using var erp = NewErp();
        erp.Orders.Add(new Order { DocumentNumber = "O1", Date = DateTime.Today.AddHours(10.5) });
        erp.SaveChanges();

        Assert.Equal(1m, Board().OrdersAddedToday);
    }

    [Fact]
    public void TheRowsOfADeletedOrderAreLeftOutOfTodaysValue()
    {
        using var erp = NewErp();
        var live = erp.Orders.Add(new Order { DocumentNumber = "O1", Date = DateTime.Today });
        live.SalesOrderRows.Add(new SalesOrderRow { RowNumber = 1, Price = 10m });
        var deleted = erp.Orders.Add(new Order { DocumentNumber = "O2", Date = DateTime.Today, IsDeleted = true });
        deleted.SalesOrderRows.Add(new SalesOrderRow { RowNumber = 1, Price = 7m });
        erp.SaveChanges();

        Assert.Equal(10m, Board().OrdersValueToday);
    }
}
