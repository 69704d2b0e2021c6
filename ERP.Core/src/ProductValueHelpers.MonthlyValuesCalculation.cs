/*
 * Rolls a product's stored month-end quantity and value forward, month by month, from a given date
 * using its value-affecting transaction rows. The qualifying rows are loaded once, and a
 * MonthlyValue record is ensured for the starting month. Then, for each following month, the prior
 * month's record is read, load and adjustment rows are applied before unload rows, and the
 * resulting month record is added and saved before the next pass reads it. Unload rows are priced
 * at the running average cost, and each applied row's CostPerUnit is set along the way. An
 * optional callback creates a report item that collects one inner item per applied row plus one
 * month-end summary.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;

namespace ERP.Core
{
    public static partial class ProductValueHelpers
    {
        /// <summary>
        /// Returns false as soon as an unload row meets a non-positive running quantity with a
        /// nonzero row quantity, or a negative running value. Months saved before that point stay
        /// saved. The loop over monthsDifference is inclusive, so 2 produces three new months:
        /// lastDate plus one, two and three months.
        /// </summary>
        public static async Task<bool> CalculateMonthlyValues(this Product product, DateTime lastDate,
            double monthsDifference, DualConnectionContext dbContext,
            Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> firstCallBack = null)
        {
            decimal currentMonthQuantity;
            decimal currentMonthValue;

            // Get the transactions affecting the product value
            // that are after the last date but weren't added into the
            // monthlyValue table yet
            var loadValueModeId = DynaTransactionTypeModel.LoadValueModeId;
            var unloadValueModeId = DynaTransactionTypeModel.UnloadValueModeId;
            var adjustmentValueModeId = DynaTransactionTypeModel.AdjustmentValueModeId;

            // Kept as an expression rather than a delegate so it can be joined with the date
            // filter and translated into the database query.
            Expression<Func<ProductTransactionRow, bool>> manualTransactionFilters = x =>
                x.ProductId == product.Id &&
                x.ProductTransaction.TransactionType.ValueModeId != null &&
                !x.IsSuspended &&
                !x.IsDeleted;

            // Uses the issue date with its time removed, falling back to the document date, and
            // keeps only rows strictly after lastDate. The ordering and month matching below
            // choose the date the same way.
            Expression<Func<ProductTransactionRow, bool>> lastDateFilter = x =>
                (x.ProductTransaction.IssueDate != null
                    ? DbFunctions.TruncateTime(x.ProductTransaction.IssueDate.Value)
                    : x.ProductTransaction.DocumentDate) >
                lastDate;

            // LinqKit's And merges both expressions into one predicate that Entity Framework can
            // translate.
            var filters = PredicateBuilder.And(manualTransactionFilters, lastDateFilter);

            // All candidate rows are loaded once, with their transaction types, and are filtered
            // per month in memory. They are tracked by the context by default, so the CostPerUnit
            // values set below are written by the later SaveChangesAsync calls.
            var manualAdjustments = await dbContext.ProductTransactionRows
                .Where(filters)
                .Include(x => x.ProductTransaction.TransactionType)
                .ToListAsync();

            MonthlyValue last = null;
            MonthlyValue newItem = null;
            var previousMonth = lastDate;
            var currentMonth = lastDate;

            // The loop's first FirstAsync needs a record for lastDate's month. One is therefore
            // either loaded here or created with zero quantity and value and saved immediately.
            if (dbContext.MonthlyValues.Any(x => !x.IsDeleted
                                                 && x.ProductId == product.Id
                                                 && x.Month == lastDate.Date.Month
                                                 && x.Year == lastDate.Date.Year))
            {
                last = await dbContext.MonthlyValues
                    .FirstAsync(x => !x.IsDeleted
                                     && x.ProductId == product.Id
                                     && x.Year == lastDate.Date.Year
                                     && x.Month == lastDate.Date.Month);
            }
            else
            {
                // Start from an empty entry when the last month has no record yet
                newItem = new MonthlyValue
                {
                    ProductId = product.Id,
                    Year = previousMonth.Year,
                    Month = previousMonth.Month,
                    Quantity = 0,
                    Value = 0
                };

                dbContext.MonthlyValues.Add(newItem);

                await dbContext.SaveChangesAsync();
            }

            // Sorting by effective date makes the running totals follow chronological order inside
            // each month.
            var productValueTransactions = manualAdjustments
                .OrderBy(x => x.ProductTransaction.IssueDate.HasValue
                    ? x.ProductTransaction.IssueDate.Value.Date
                    : x.ProductTransaction.DocumentDate)
                .ToList();

            ProductValueReportItem rowItem = null;

            if (firstCallBack != null)
            {
                // The callback receives the month count truncated to int, the number of rows to
                // process, and the starting quantity and value. These are zero when the starting
                // record was just created.
                rowItem = firstCallBack(product, (int)monthsDifference, productValueTransactions.Count,
                    last?.Quantity ?? 0, last?.Value ?? 0, last ?? newItem);
            }

            // Calculates until last month starting with the new report
            for (var i = 0; i <= monthsDifference; ++i)
            {
                // The previous month's date gets calculated first and
                // the current month's date gets calculated after loading its value
                previousMonth = lastDate.AddMonths(i);

                // Start from the previous month's stored quantity and value
                var prevMonthsValue = await dbContext.MonthlyValues
                    .FirstAsync(x => !x.IsDeleted
                                     && x.ProductId == product.Id
                                     && x.Year == previousMonth.Year
                                     && x.Month == previousMonth.Month);

                // FirstAsync throws when no record exists. The first pass finds the record ensured
                // above, and every later pass finds the one added and saved at the end of the
                // previous pass.
                last = prevMonthsValue;
                currentMonthQuantity = last.Quantity;
                currentMonthValue = last.Value;

                // Rows are matched against the month after previousMonth: month N's record plus
                // the rows dated in month N+1 yield month N+1's record.
                currentMonth = lastDate.AddMonths(i + 1);

                // Load and adjustment rows raise quantity and value; unload rows lower them.
                Func<ProductTransactionRow, bool> plusFilters = x =>
                    x.ProductTransaction.TransactionType.ValueModeId == loadValueModeId ||
                    x.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId;

                Func<ProductTransactionRow, bool> minusFilters = x =>
                    x.ProductTransaction.TransactionType.ValueModeId == unloadValueModeId;

                // Besides falling in the month, a row counts only when its product's category has
                // value calculation enabled and the row is not deleted.
                Func<ProductTransactionRow, bool> currentMonthFilters = x =>
                {
                    var transactionDate = x.ProductTransaction.IssueDate?.Date ?? x.ProductTransaction.DocumentDate;

                    return transactionDate.Year == currentMonth.Year &&
                           transactionDate.Month == currentMonth.Month &&
                           x.Product.ProductCategory.IsValueCalculated &&
                           !x.IsDeleted;
                };

                foreach (var plusTransaction in productValueTransactions
                    .Where(plusFilters)
                    .Where(currentMonthFilters))
                {
                    currentMonthQuantity += plusTransaction.MainQuantity;

                    var transactionValue = ProductValueUtilsViewModel.GetProductValueRowAmount(plusTransaction,
                        dbContext, out var previousMonthProductCostPerUnit);

                    // Unit cost is the row's value over its quantity, so value 50 over quantity 5
                    // gives 10. A zero quantity gives 0 instead of dividing by zero.
                    plusTransaction.CostPerUnit =
                        !((decimal?)plusTransaction.MainQuantity)
                            .IsNullOrZero()
                            ? transactionValue / plusTransaction.MainQuantity
                            : 0;

                    currentMonthValue += transactionValue;

                    // Records the row's date, value and the running totals after it. The prior
                    // month unit cost is passed only when it is nonzero.
                    rowItem?.AddInnerItem(new ProductValueReportInnerItem(
                        product,
                        plusTransaction,
                        plusTransaction.ProductTransaction.IssueDate?.Date ??
                        plusTransaction.ProductTransaction.DocumentDate,
                        transactionValue,
                        currentMonthQuantity,
                        currentMonthValue,
                        true,
                        previousMonthProductCostPerUnit != 0
                            ? previousMonthProductCostPerUnit
                            : (decimal?)null));
                }

                foreach (var minusTransaction in productValueTransactions
                    .Where(minusFilters)
                    .Where(currentMonthFilters))
                {
                    // Unloading is refused when stock is already exhausted or the value has gone
                    // negative. Returning here leaves the current month's record unsaved.
                    if ((currentMonthQuantity <= 0 && !((decimal?)minusTransaction.MainQuantity).IsNullOrZero()) ||
                        currentMonthValue < 0)
                    {
                        return false;
                    }

                    // Average cost of the stock on hand before this unload; zero quantity gives 0.
                    minusTransaction.CostPerUnit =
                        !((decimal?)currentMonthQuantity)
                            .IsNullOrZero()
                            ? currentMonthValue / currentMonthQuantity
                            : 0;

                    // Quantity drops by the absolute amount whatever the row's sign, and value is
                    // recomputed from the remaining quantity at the average cost. For example,
                    // quantity 10 and value 105 give 10.5 per unit, so unloading 4 leaves quantity
                    // 6 and value 63, and the report amount is 42.
                    currentMonthQuantity -= Math.Abs(minusTransaction.MainQuantity);
                    currentMonthValue = currentMonthQuantity * (minusTransaction.CostPerUnit ?? 0);

                    rowItem?.AddInnerItem(new ProductValueReportInnerItem(
                        product,
                        minusTransaction,
                        minusTransaction.ProductTransaction.IssueDate?.Date ??
                        minusTransaction.ProductTransaction.DocumentDate,
                        Math.Abs(minusTransaction.MainQuantity) * (minusTransaction.CostPerUnit ?? 0),
                        currentMonthQuantity,
                        currentMonthValue,
                        false,
                        null));
                }

                // Fix products acumulation when nearly nullifying
                if (currentMonthQuantity == 0 &&
                    currentMonthValue <= 0.10m && currentMonthValue >= -0.10m)
                {
                    // A leftover value of at most 0.10 either way on zero stock is cleared, so
                    // empty stock carries no value into later months.
                    currentMonthValue = 0;
                }

                // Save a new entry for the new month, even if there were no transactions
                // This is to keep a continuous record of the product value and quantity
                dbContext.MonthlyValues.Add(new MonthlyValue
                {
                    ProductId = product.Id,
                    Year = currentMonth.Year,
                    Month = currentMonth.Month,
                    Quantity = currentMonthQuantity,
                    Value = currentMonthValue
                });

                // The month-end summary is dated on the month's last day, for example the 29th for
                // a February in a leap year, and shows the closing quantity and value.
                rowItem?.AddInnerItem(new ProductValueReportInnerItem(
                    product,
                    new DateTime(currentMonth.Year, currentMonth.Month,
                        DateTime.DaysInMonth(
                            currentMonth.Year, currentMonth.Month)),
                    currentMonthQuantity,
                    currentMonthQuantity == 0 &&
                    currentMonthValue <= 0.10m && currentMonthValue >= -0.10m
                        ? 0
                        : currentMonthValue));

                // Saving inside the loop is required because the next pass queries this month's
                // record from the database.
                await dbContext.SaveChangesAsync();
            }

            // Reached only when every month in the loop was processed without a refused unload.
            return true;
        }
    }
}
