/*
 * Supplies the figures for an orders board: order counts and row price sums for today and
 * yesterday, counts over the last seven days, and how many production orders have overdue open
 * rows. Each property opens its own database context on every read and queries then, so each
 * binding refresh hits the database again and nothing is cached. Day ranges run from midnight up
 * to, but not including, the next midnight. Rows or orders marked deleted are left out throughout.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Widgets.Templates.Base;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.Widgets.Templates
{
    public class OrdersBoardWidgetViewModel : BoardWidgetViewModel
    {
        public OrdersBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model)
           : base(editableListViewModel, model, null)
        {

        }

        public OrdersBoardWidgetViewModel(IEditableListViewModel<UserWidgetWidgetGridModel, ERP.Database.UserWidgetWidgetGrid> editableListViewModel, UserWidgetWidgetGridModel model, UserControl userControl)
            : base(editableListViewModel, model, userControl)
        {

        }

        /// <summary>
        /// Holds today and the six previous dates at midnight, newest first, as a new array on each
        /// read.
        /// </summary>
        public virtual DateTime[] Last7Days => Enumerable.Range(0, 7).Select(i => DateTime.Now.Date.AddDays(-i)).ToArray();

        public decimal OrdersAddedToday
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Compared against the span from midnight to the next midnight, so orders at
                    // any time of day are counted.
                    var today = DateTime.Today;
                    var tomorrow = today.AddDays(1);
                    // The int count is widened to decimal by the return.
                    return dbContext.Orders.Where(x => x.Date >= today && x.Date < tomorrow && !x.IsDeleted).Count();
                }
            }
        }

        public decimal OrdersValueYesterday
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    var yesterday = DateTime.Today.AddDays(-1).Date;
                    // Today's midnight is the exclusive upper bound, so an order stamped exactly
                    // at midnight today counts toward OrdersValueToday, not here.
                    var today = DateTime.Today;
                    // Sum of row prices for orders dated yesterday; deleted rows and rows of deleted
                    // orders are filtered out.
                    var orders = dbContext.SalesOrderRows.Include("Order")
                        .Where(x => x.Order.Date >= yesterday && x.Order.Date < today && !x.IsDeleted && !x.Order.IsDeleted);
                    // Summing a non-nullable decimal over no rows fails in Entity Framework,
                    // because SQL SUM returns null. The empty case therefore returns 0 first, at
                    // the cost of one extra query.
                    if (orders.Any())
                    {
                        // Adds up the stored row Price values; no quantity is multiplied in here.
                        return orders.Sum(y => y.Price);
                    }
                    return 0;
                }
            }
        }

        public decimal OrdersValueToday
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    var today = DateTime.Today;
                    var tomorrow = today.AddDays(1);
                    var orders = dbContext.SalesOrderRows.Include("Order")
                        .Where(x => x.Order.Date >= today && x.Order.Date < tomorrow && !x.IsDeleted && !x.Order.IsDeleted);
                    // Uses the same empty-set guard as OrdersValueYesterday, for the same reason.
                    if (orders.Any())
                    {
                        return orders.Sum(y => y.Price);
                    }
                    return 0;
                }
            }
        }

        public decimal OrdersAddedLast7Days
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // One count query per day, seven in all; dates are matched by whole day as in
                    // OrdersAddedToday.
                    var sum = 0;
                    // Example: the loop runs from today back to six days ago. The day ranges touch
                    // but don't overlap, so each order is counted exactly once.
                    foreach (var date in Last7Days)
                    {
                        var nextDate = date.AddDays(1);
                        sum += dbContext.Orders.Where(x => x.Date >= date && x.Date < nextDate && !x.IsDeleted).Count();
                    }
                    return sum;
                }
            }
        }

        public decimal DelayedOrders
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // DateTime.Now includes the time of day, so a row dated earlier today already
                    // counts as overdue.
                    var orderProductionsPassedDeadline =
                        dbContext.ProductionOrderRows.Include("Order")
                            .Where(
                                x => x.ProductionDate <= DateTime.Now && !x.IsDeleted && !x.Order.IsDeleted && !x.IsClosed)
                            .Select(x => x.ProductionOrderId).Distinct();
                    return orderProductionsPassedDeadline.Count();
                }
            }
        }

        public decimal CustomersWithOrdersLast7Days
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Orders for all seven days are loaded into memory, one query per day, before
                    // counting.
                    var allOrders = new List<Order>();
                    foreach (var date in Last7Days)
                    {
                        var nextDate = date.AddDays(1);
                        allOrders.AddRange(dbContext.Orders.Include("Customer")
                            .Where(x => x.Date >= date && x.Date < nextDate && !x.IsDeleted).ToList());
                    }
                    // A customer with orders on several days counts once; for example, orders by
                    // customers 5, 5 and 8 give 2.
                    return allOrders.Select(x => x.CustomerId).Distinct().Count();
                }
            }
        }
    }
}
