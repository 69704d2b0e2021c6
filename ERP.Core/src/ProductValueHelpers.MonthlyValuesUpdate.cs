/*
 * Recalculates a product's month-end stock quantity and value for each month after a starting
 * month, using a running average cost. It loads the product's valued transaction rows and seeds a
 * cost base from either a starting-load record for the year or the previous December record. For
 * each month, loads and unloads go into the cost base, the resulting cost per unit is stamped on
 * that month's rows, the running quantity is moved, and that month's MonthlyValue is replaced and
 * saved. Each pass reads the record written by the pass before it, so months must run in order. It
 * returns false when outgoing rows find no stock or a month ends below zero.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core
{
    public static partial class ProductValueHelpers
    {
        #region Monthly calcs

        /// <summary>
        /// Udfører den måneds daglige gennemgang og beregner, hvad der skal sendes til arkiv
        /// </summary>
        public static async Task<bool> UpdateMonthlyValues(SupplyManagerDbContext dbContext, Product product, DateTime lastDate, double monthsDifference, Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> firstCallBack = null)
        {
            // The mode ids are copied into locals so the in-memory filters below compare against
            // fixed values.
            var loadValueModeId = DynaTransactionTypeModel.LoadValueModeId;
            var unloadValueModeId = DynaTransactionTypeModel.UnloadValueModeId;
            var adjustmentValueModeId = DynaTransactionTypeModel.AdjustmentValueModeId;

            // Only rows of this product whose transaction type has a value mode count, and only if
            // they are neither suspended nor deleted.
            Expression<Func<ProductTransactionRow, bool>> productTransactionRowsPredicate = x => x.ProductId == product.Id
                         && x.ProductTransaction.TransactionType.ValueModeId != null
                         && !x.IsSuspended
                         && !x.IsDeleted;

            // The effective date is the issue date with its time dropped, or the document date
            // when there is no issue date. Rows from years before lastDate's year are never
            // loaded.
            Expression<Func<ProductTransactionRow, bool>> productTransactionRowsYearPredicate = x =>
                (x.ProductTransaction.IssueDate != null
                    ? DbFunctions.TruncateTime(x.ProductTransaction.IssueDate.Value).Value
                    : x.ProductTransaction.DocumentDate).Year >= lastDate.Year;

            // The transaction type is included because every filter below reads its ValueModeId.
            var productTransactionRows = await dbContext.ProductTransactionRows
                .Where(productTransactionRowsPredicate.And(productTransactionRowsYearPredicate))
                .Include(x => x.ProductTransaction.TransactionType)
                .ToListAsync();

            // These are outgoing or neutral rows that reduce the running quantity: any mode other
            // than load or unload, plus adjustments with a null or zero ValuePerUnit.
            Func<ProductTransactionRow, bool> productTransactionRowsNoCostChange = x =>
                x.ProductTransaction.TransactionType.ValueModeId != loadValueModeId &&
                x.ProductTransaction.TransactionType.ValueModeId != unloadValueModeId &&
                !(
                    x.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId &&
                    !(x.ValuePerUnit == null || x.ValuePerUnit == 0)
                );

            // This matches loads and all adjustments. These rows raise the running quantity and
            // receive a cost per unit.
            Func<ProductTransactionRow, bool> productTransactionRowsCostChange = x =>
                x.ProductTransaction.TransactionType.ValueModeId == loadValueModeId ||
                x.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId;

            // Load and unload rows feed the cost base only. Unloads never change the running
            // quantity.
            Func<ProductTransactionRow, bool> productTransactionRowsLoadUnload = x =>
                x.ProductTransaction.TransactionType.ValueModeId == loadValueModeId ||
                x.ProductTransaction.TransactionType.ValueModeId == unloadValueModeId;

            // Loads in a month that the loop below closes are added there, not in the first cost base.
            Func<ProductTransactionRow, bool> isLoadInProcessedMonth = x =>
            {
                // For example, with lastDate in March and monthsDifference 2, the loop closes
                // April to June, which are offsets 1 to 3.
                var monthOffset = (x.ProductTransaction.DocumentDate.Year - lastDate.Year) * 12 + x.ProductTransaction.DocumentDate.Month - lastDate.Month;
                return x.ProductTransaction.TransactionType.ValueModeId == loadValueModeId && monthOffset >= 1 && monthOffset <= monthsDifference + 1;
            };

            MonthlyValue previousMonthValue = null;
            MonthlyValue monthValue = null;
            MonthlyValue currentMonthValue = null;

            DateTime previousMonth;
            DateTime currentMonth;

            // The running quantity is only given a value inside the loop, before its first read.
            decimal previousMonthQuantity;
            decimal previousMonthValue_;
            decimal previousMonthTotalCost;

            previousMonth = lastDate;
            currentMonth = lastDate;

            ProductValueReportItem reportItem = null;

            // A record in lastDate's year with both starting-load fields set takes precedence as
            // the opening cost base.
            if (dbContext.MonthlyValues.Any(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == lastDate.Date.Year && x.StartingLoadQuantity != null && x.StartingLoadValue != null))
            {
                var firstMonthlyValueEver = await dbContext.MonthlyValues.FirstAsync(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == lastDate.Date.Year && x.StartingLoadQuantity != null && x.StartingLoadValue != null);
                // The starting load quantity seeds the quantity side of the cost base, and the
                // starting load value seeds the value side.
                previousMonthTotalCost = firstMonthlyValueEver.StartingLoadQuantity ?? 0;
                previousMonthValue_ = firstMonthlyValueEver.StartingLoadValue ?? 0;

                // Cost-changing rows dated after lastDate but outside the months the loop closes
                // are folded into the opening base.
                foreach (var productTransactionRowCurrent in productTransactionRows.Where(productTransactionRowsCostChange).Where(x => x.ProductTransaction.DocumentDate > lastDate && !isLoadInProcessedMonth(x)))
                {
                    previousMonthTotalCost += productTransactionRowCurrent.MainQuantity;

                    // Loads and valued adjustments add their row amount. Adjustments without a
                    // value per unit add the row's stock amount instead.
                    previousMonthValue_ += productTransactionRowCurrent.ProductTransaction.TransactionType.ValueModeId == loadValueModeId
                                        || (productTransactionRowCurrent.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId
                                         && !(productTransactionRowCurrent.ValuePerUnit == null || productTransactionRowCurrent.ValuePerUnit == 0))
                                            ? ProductValueUtilsViewModel.GetProductValueRowAmount(productTransactionRowCurrent, dbContext, out decimal _)
                                            : ProductValueUtilsViewModel.GetRowStockAmount(productTransactionRowCurrent);
                }
            }
            else
            {
                // Without a starting-load record, the base is the previous year's December
                // quantity and value, or zero for both if that record is missing.
                var previousYear = lastDate.Date.Year - 1;

                var fmTemp = await dbContext.MonthlyValues.FirstOrDefaultAsync(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == previousYear && x.Month == 12);

                previousMonthQuantity = fmTemp?.Quantity ?? 0;
                previousMonthTotalCost = previousMonthQuantity;
                previousMonthValue_ = fmTemp?.Value ?? 0;

                foreach (var productTransactionRowCurrent in productTransactionRows.Where(productTransactionRowsCostChange).Where(x => x.ProductTransaction.DocumentDate > lastDate && !isLoadInProcessedMonth(x)))
                {
                    previousMonthTotalCost += productTransactionRowCurrent.MainQuantity;

                    previousMonthValue_ += productTransactionRowCurrent.ProductTransaction.TransactionType.ValueModeId == loadValueModeId
                                        || (productTransactionRowCurrent.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId
                                         && !(productTransactionRowCurrent.ValuePerUnit == null || productTransactionRowCurrent.ValuePerUnit == 0))
                                            ? ProductValueUtilsViewModel.GetProductValueRowAmount(productTransactionRowCurrent, dbContext, out decimal _)
                                            : ProductValueUtilsViewModel.GetRowStockAmount(productTransactionRowCurrent);
                }
            }

            // The average cost is value divided by quantity, and it falls back to zero when the
            // quantity is zero. For example, 10 units worth 250 give 25.
            decimal costPrice = !((decimal?)previousMonthTotalCost).IsNullOrZero() ? previousMonthValue_ / previousMonthTotalCost : decimal.Zero;

            // The loop's first FirstAsync needs a record for lastDate's month. If none exists, an
            // empty one is added and saved here.
            if (!dbContext.MonthlyValues.Any(x => !x.IsDeleted && x.ProductId == product.Id && x.Month == lastDate.Date.Month && x.Year == lastDate.Date.Year))
            {
                monthValue = new MonthlyValue
                {
                    ProductId = product.Id,
                    Year = previousMonth.Year,
                    Month = previousMonth.Month,
                    Quantity = 0,
                    Value = 0,
                };

                dbContext.MonthlyValues.Add(monthValue);

                await dbContext.SaveChangesAsync();
            }
            else
            {
                previousMonthValue = await dbContext.MonthlyValues.FirstAsync(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == lastDate.Date.Year && x.Month == lastDate.Date.Month);
            }

            // Rows are sorted by effective date so that report lines and CostPerUnit stamps follow
            // transaction order within each month.
            productTransactionRows = productTransactionRows.OrderBy(x => x.ProductTransaction.IssueDate.HasValue ? x.ProductTransaction.IssueDate.Value.Date : x.ProductTransaction.DocumentDate).ToList();

            if (firstCallBack != null)
            {
                // The opening quantity and value are zero when the month record was just created.
                // monthsDifference is truncated to int for the callback.
                reportItem = firstCallBack(product, (int)monthsDifference, productTransactionRows.Count, previousMonthValue?.Quantity ?? 0, previousMonthValue?.Value ?? 0, previousMonthValue ?? monthValue);
            }

            // Iteration i closes the month after lastDate plus i months, so monthsDifference + 1
            // months are written.
            for (int i = 0; i <= monthsDifference; i++)
            {
                // On the first pass this record is the one found or created above. After that, it
                // is the record the previous pass just added.
                previousMonth = lastDate.AddMonths(i);
                var currentMonthTemp = await dbContext.MonthlyValues.FirstAsync(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == previousMonth.Year && x.Month == previousMonth.Month);
                monthValue = currentMonthTemp;

                // The running quantity starts from last month's closing quantity.
                previousMonthQuantity = monthValue.Quantity;

                currentMonth = lastDate.AddMonths(i + 1);

                // When January is being closed, the cost base restarts from the December closing
                // figures, so averages do not carry across years.
                if (currentMonth.Month == 1)
                {
                    previousMonthTotalCost = previousMonthQuantity;
                    previousMonthValue_ = monthValue.Value;
                }

                // Month membership uses the document date only, unlike the effective date used for
                // sorting.
                Func<ProductTransactionRow, bool> isInCurrentMonth = x => x.ProductTransaction.DocumentDate.Year == currentMonth.Year && x.ProductTransaction.DocumentDate.Month == currentMonth.Month;

                // Loads and unloads in the month add their quantity and row amount to the cost
                // base before the month's cost price is taken.
                foreach (var productTransactionRowCurrent in productTransactionRows.Where(productTransactionRowsLoadUnload).Where(isInCurrentMonth))
                {
                    previousMonthTotalCost += productTransactionRowCurrent.MainQuantity;

                    previousMonthValue_ += ProductValueUtilsViewModel.GetProductValueRowAmount(productTransactionRowCurrent, dbContext, out decimal _);
                }

                // The cost price is recomputed from the updated base, with the same zero guard as
                // above.
                costPrice = !((decimal?)previousMonthTotalCost).IsNullOrZero() ? previousMonthValue_ / previousMonthTotalCost : decimal.Zero;

                // Loads add to the running quantity here. Their value already entered the base in
                // the previous loop.
                foreach (var productTransactionRowCost in productTransactionRows.Where(productTransactionRowsCostChange).Where(isInCurrentMonth))
                {
                    previousMonthQuantity += productTransactionRowCost.MainQuantity;

                    productTransactionRowCost.CostPerUnit = costPrice;

                    // Unvalued adjustments grow the base at the current cost price, so they raise
                    // its quantity without shifting the average.
                    if (productTransactionRowCost.ProductTransaction.TransactionType.ValueModeId == adjustmentValueModeId
                                         && (productTransactionRowCost.ValuePerUnit == null || productTransactionRowCost.ValuePerUnit == 0))
                    {
                        previousMonthTotalCost += productTransactionRowCost.MainQuantity;
                        previousMonthValue_ += productTransactionRowCost.MainQuantity * costPrice;
                    }

                    // The true flag marks the line as an incoming, cost-changing row. The reported
                    // value is the row quantity times the cost price.
                    reportItem?.AddInnerItem(new ProductValueReportInnerItem(product, productTransactionRowCost, productTransactionRowCost.ProductTransaction.IssueDate?.Date ?? productTransactionRowCost.ProductTransaction.DocumentDate, productTransactionRowCost.MainQuantity * costPrice, previousMonthQuantity, null, true, null));
                }

                foreach (var productTransactionRowCurrent in productTransactionRows.Where(productTransactionRowsNoCostChange).Where(isInCurrentMonth))
                {
                    // An outgoing row with a quantity, arriving when no stock is left, ends the
                    // whole run with false. Months saved in earlier passes stay saved.
                    if (previousMonthQuantity <= 0 && !((decimal?)productTransactionRowCurrent.MainQuantity).IsNullOrZero())
                    {
                        return false;
                    }

                    // Outgoing quantities are subtracted as absolute values, whatever sign the row
                    // stores.
                    previousMonthQuantity -= Math.Abs(productTransactionRowCurrent.MainQuantity);

                    productTransactionRowCurrent.CostPerUnit = costPrice;

                    reportItem?.AddInnerItem(new ProductValueReportInnerItem(product, productTransactionRowCurrent, productTransactionRowCurrent.ProductTransaction.IssueDate?.Date ?? productTransactionRowCurrent.ProductTransaction.DocumentDate, Math.Abs(productTransactionRowCurrent.MainQuantity) * (productTransactionRowCurrent.CostPerUnit ?? 0), previousMonthQuantity, null, false, null));
                }

                // A month that ends below zero also stops the run before its record is written.
                if (previousMonthQuantity < 0)
                {
                    return false;
                }

                // Any existing record for the closed month is removed and replaced, not updated in
                // place.
                currentMonthValue = await dbContext.MonthlyValues.FirstOrDefaultAsync(x => !x.IsDeleted && x.ProductId == product.Id && x.Year == currentMonth.Year && x.Month == currentMonth.Month);

                if (currentMonthValue != null)
                {
                    dbContext.MonthlyValues.Remove(currentMonthValue);
                }

                // The value is the quantity times the cost price, rounded to 2 decimals. For
                // example, 7 units at 25.333 give 177.33.
                dbContext.MonthlyValues.Add(new MonthlyValue
                {
                    ProductId = product.Id,
                    Year = currentMonth.Year,
                    Month = currentMonth.Month,
                    Quantity = previousMonthQuantity,
                    Value = Math.Round(previousMonthQuantity * costPrice, 2)
                });

                // The month-end report line is dated the last day of the closed month.
                reportItem?.AddInnerItem(new ProductValueReportInnerItem(product,
                    new DateTime(currentMonth.Year, currentMonth.Month, DateTime.DaysInMonth(currentMonth.Year, currentMonth.Month)),
                    previousMonthQuantity, previousMonthQuantity * costPrice));

                // This save also writes the CostPerUnit values stamped on the tracked rows, and it
                // makes the new record visible to the next pass.
                await dbContext.SaveChangesAsync();
            }

            // true means every month in the range was closed without the quantity going negative.
            return true;
        }
        #endregion
    }
}
