/*
 * Rebuilds a product's month-by-month stock quantity and value forward from lastDate using a
 * running weighted average cost. It loads the product's value-affecting transaction rows dated
 * after lastDate and makes sure a MonthlyValue exists for lastDate's month. For each following
 * month it adds incoming rows at their computed amount and takes outgoing rows out at the current
 * average cost, then stores and saves a MonthlyValue for that month, which the next month reads
 * back as its start. An optional callback builds a report item that records every step. It returns
 * false when an outgoing row finds no stock on hand or a negative running value.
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
        private static async Task<bool> DistributeProductValueBetweenL(ErpDatabaseContainer dbContext, Product product, bool afterProductCostupdate, DateTime lastDate, double monthsDifference,
                Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> firstCallBack)
            {
                var loadValueModeId = DynaTransactionTypeModel.LoadValueModeId;
                var adjustmentValueModeId = DynaTransactionTypeModel.AdjustmentValueModeId;

                // Only rows whose transaction type has a value mode count, and suspended or
                // deleted rows are skipped.
                Expression<Func<ProductTransactionRow, bool>> findAdjustmentLoadPredicate = x => x.ProductId == product.Id
                   && x.ProductTransaction.TransactionType.ValueModeId != null && !x.IsSuspended && !x.IsDeleted;

                // A row's effective date is its issue date with the time cut off, or its document
                // date when there is no issue date. It must be strictly later than lastDate.
                Expression<Func<ProductTransactionRow, bool>> findRightDatePredicate =
                    x => (x.ProductTransaction.IssueDate != null ? DbFunctions.TruncateTime(x.ProductTransaction.IssueDate.Value) :
                    x.ProductTransaction.DocumentDate) > lastDate;
                var findAdjustmentLoadPredicateCombined = findAdjustmentLoadPredicate.And(findRightDatePredicate);

                var productTransactionRows = await dbContext.ProductTransactionRows.Where(findAdjustmentLoadPredicateCombined).
                        Include(x => x.ProductTransaction.TransactionType).
                        ToListAsync();


                MonthlyValue monthValue = null, monthValueToEdit = null;
                DateTime previousMonth = lastDate, currentMonth = lastDate;

                var monthValueDbSet = dbContext.MonthlyValues;
                // When lastDate's month has no record, a zero record is created and saved at once
                // so the loop's first database lookup can find it. In that case monthValue stays
                // null and the callback is passed 0 for quantity and value.
                if (!monthValueDbSet.Any(x => !x.IsDeleted && x.ProductId == product.Id && x.Month == lastDate.Date.Month && x.Year == lastDate.Date.Year))
                {
                    monthValueToEdit = new MonthlyValue
                    {
                        ProductId = product.Id,
                        Year = previousMonth.Year,
                        Month = previousMonth.Month,
                        Quantity = 0,
                        Value = 0
                    };
                    dbContext.MonthlyValues.Add(monthValueToEdit);
                    await dbContext.SaveChangesAsync();
                }
                else
                    monthValue = await monthValueDbSet.FirstAsync(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == lastDate.Date.Year && x.Month == lastDate.Date.Month);

                decimal cpe = 0, pe = 0;
                ProductValueReportItem returnResult = null;

                // Sorting happens in memory using the same effective date as the query.
                productTransactionRows = productTransactionRows.OrderBy(x => x.ProductTransaction.IssueDate?.Date ?? x.ProductTransaction.DocumentDate).ToList();
                if (firstCallBack != null)
                    returnResult = firstCallBack(product, (int)monthsDifference, productTransactionRows.Count, monthValue?.Quantity ?? 0, monthValue?.Value ?? 0, monthValue ?? monthValueToEdit);

                // The bounds are inclusive, so a monthsDifference of 2 runs i = 0, 1 and 2 and
                // writes the three months after lastDate.
                for (var i = 0; i <= monthsDifference; i++)
                {
                    previousMonth = lastDate.AddMonths(i);
                    // First throws when the previous month is missing. Finding it depends on the
                    // SaveChangesAsync at the end of the previous pass.
                    monthValueToEdit = monthValueDbSet.First(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == previousMonth.Year && x.Month == previousMonth.Month);

                    cpe = monthValueToEdit.Quantity;
                    pe = monthValueToEdit.Value;
                    currentMonth = lastDate.AddMonths(i + 1);

                    var monthStart = new DateTime(currentMonth.Year, currentMonth.Month, 1);
                    var monthEnd = monthStart.AddMonths(1);
                    // When i is 0 the month-start bound is dropped, so rows from later in
                    // lastDate's own month are folded into the first new month. Rows on the same
                    // date put load rows before the others.
                    var productTransactionsNewCost = productTransactionRows.Where(x => (x.ProductTransaction.IssueDate?.Date ?? x.ProductTransaction.DocumentDate) > lastDate
                            && (x.ProductTransaction.IssueDate?.Date ?? x.ProductTransaction.DocumentDate) < monthEnd
                            && (i == 0 || (x.ProductTransaction.IssueDate?.Date ?? x.ProductTransaction.DocumentDate) >= monthStart)).
                        OrderBy(x => x.ProductTransaction.IssueDate?.Date ?? x.ProductTransaction.DocumentDate).
                        ThenByDescending(x => x.ProductTransaction.TransactionType.ValueModeId == loadValueModeId);

                    foreach (var ptr in productTransactionsNewCost)
                    {
                        // Incoming rows are load rows and adjustments with a positive quantity.
                        // All other rows are treated as outgoing.
                        if ((ptr.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId
                            && ptr.MainQuantity > 0) ||
                            ptr.ProductTransaction.TransactionType.ValueModeId == loadValueModeId)
                        {
                            cpe += ptr.MainQuantity;
                            decimal localCpNc;
                            var partialPe = ProductValueUtilsViewModel.GetProductValueRowAmount(ptr, dbContext, out localCpNc);
                            // A zero or missing quantity gives a unit cost of 0, so there is no
                            // division by zero.
                            ptr.CostPerUnit = ptr.MainQuantity.IsNullOrZero() ?
                                0 : partialPe / ptr.MainQuantity;
                            pe += partialPe;

                            if (returnResult != null)
                                returnResult.AddInnerItem(new ProductValueReportInnerItem(product, ptr,
                                    ptr.ProductTransaction.IssueDate?.Date ?? ptr.ProductTransaction.DocumentDate, partialPe, cpe, pe, true, localCpNc != 0 ? localCpNc : (decimal?)null));
                        }
                        else if ((cpe > 0 || ptr.MainQuantity.IsNullOrZero()) && pe >= 0)
                        {
                            // Outgoing rows take the current average cost. For example, with cpe
                            // 10 and pe 50 the cost is 5, and taking out 4 (of either sign,
                            // because of Math.Abs) leaves cpe 6 and pe 30.
                            ptr.CostPerUnit = cpe == 0 ? 0 : pe / cpe;
                            cpe = cpe - Math.Abs(ptr.MainQuantity);
                            pe = cpe * ptr.CostPerUnit ?? 0;
                            if (returnResult != null)
                                returnResult.AddInnerItem(new ProductValueReportInnerItem(product, ptr,
                                    ptr.ProductTransaction.IssueDate?.Date ?? ptr.ProductTransaction.DocumentDate, Math.Abs(ptr.MainQuantity) * ptr.CostPerUnit ?? 0, cpe, pe, false));
                        }
                        else
                        {
                            // Months saved in earlier passes stay in the database when this
                            // returns.
                            return false;
                        }
                    }

                    // A zero quantity with a leftover value within ±0.10 is treated as rounding
                    // residue and set to exactly zero.
                    if (cpe == decimal.Zero && pe <= 0.10m && pe >= -0.10m)
                        pe = decimal.Zero;

                    var newMonthValue = new MonthlyValue
                    {
                        ProductId = product.Id,
                        Year = currentMonth.Year,
                        Month = currentMonth.Month,
                        Quantity = cpe,
                        Value = pe
                    };
                    dbContext.MonthlyValues.Add(newMonthValue);

                    // The month-end summary is dated on the last day of the month and uses the
                    // same residue rule.
                    if (returnResult != null)
                        returnResult.AddInnerItem(new ProductValueReportInnerItem(product,
                            new DateTime(currentMonth.Year, currentMonth.Month, DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month)), cpe,
                            cpe == decimal.Zero && pe <= 0.10m && pe >= -0.10m ? 0 : pe));

                    // Saving here writes the month record that the next pass looks up, along with
                    // the CostPerUnit values set on the tracked rows.
                    await dbContext.SaveChangesAsync();
                }
                return true;
            }
    }
}
