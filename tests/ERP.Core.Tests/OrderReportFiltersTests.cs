/*
 * Report builds each report without running its constructors, then runs only the given action to
 * set a filter. The confirmations filter is read through the private _getWhereExpression and
 * applied to orders in memory. The sheet waste filter is read as the SQL text that GetCustomQuery
 * adds to a base query.
 */
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.Tests;

/// <summary>
/// The order confirmations and sheet waste reports' filters. The reports are made without their
/// base constructors, which start a WPF timer and culture hook, with the filter set as the user
/// sets it.
/// </summary>
public class OrderReportFiltersTests
{
    private static T Report<T>(Action<T> filter)
    {
        var report = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        filter(report);
        return report;
    }

    private static List<Order> Confirmations(OrdersConfirmationsReportViewModel report, IEnumerable<Order> orders)
    {
        // The method is invoked with a single null argument and returns a list of conditions.
        var where = (List<Expression<Func<Order, bool>>>)typeof(OrdersConfirmationsReportViewModel)
            .GetMethod("_getWhereExpression", BindingFlags.Instance | BindingFlags.NonPublic)!
            .Invoke(report, new object?[] { null })!;
        // Each condition is chained as another Where, so an order must meet all of them to be
        // kept.
        return where.Aggregate(orders.AsQueryable(), (query, x) => query.Where(x)).ToList();
    }

    [Fact]
    public void OnlyNotPrintedListsTheUnprintedConfirmationsAndUncheckedListsThemAll()
    {
        Order NewOrder(bool printed)
        {
            var order = new Order { IsConfirmationPrinted = printed };
            // Both orders carry a row visible in the confirmation, so they differ only in whether
            // the confirmation was printed.
            order.SalesOrderRows.Add(new SalesOrderRow { IsVisibleInOrderConfirmation = true });
            return order;
        }
        var printed = NewOrder(true);
        var notPrinted = NewOrder(false);

        Assert.Equal(new[] { notPrinted }, Confirmations(Report<OrdersConfirmationsReportViewModel>(x => x.OnlyNotPrinted = true), new[] { printed, notPrinted }));
        Assert.Equal(new[] { printed, notPrinted }, Confirmations(Report<OrdersConfirmationsReportViewModel>(x => x.OnlyNotPrinted = false), new[] { printed, notPrinted }));
    }

    [Fact]
    public void TheSheetWasteReportsEndDateTakesInTheWholeEndDay()
    {
        var report = Report<OrdersSheetWasteControlReportViewModel>(x => x.EndDate = new DateTime(2024, 3, 5));

        // The end date is written in SQL Server style 105, day-month-year, and the bound is
        // strictly before the following day, so orders at any time on the end day are included.
        Assert.Contains(" AND OrderDate < DATEADD(day, 1, CONVERT(datetime, '05-03-2024', 105))", report.GetCustomQuery("SELECT * FROM OrdersSheetWastes"));
    }
}
