/*
 * Rebuilds stored product values from the last recorded calculation date onward, then decides
 * whether the rebuilt data may be saved. ValuesRecalculation selects products, deletes each
 * product's monthly values and report items from the month of that date onward, and hands the
 * product to a calculation routine chosen by its valuation method and period. It then asks the
 * GetErrors overloads to re-derive each month and flag products whose data is missing, unbalanced
 * or yields no value. All of this work shares one context and is saved in a single
 * SaveChangesAsync, and only when there are no failures and no errors. RemoveDeletedMonthlyValues
 * is the exception: it saves in its own context straight away. FormatDate and GetNextMonth are
 * small date helpers.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core
{
    public static partial class ProductValueHelpers
    {
        /// <summary>
        /// The three callbacks report progress in this order: firstCallBack once with the number of
        /// selected products, secondCallBack once per product whether it is skipped or calculated,
        /// and thirdCallBack once at the end with true when saved or false when not.
        /// firstValueModeCallBack is only passed on to the calculation routines. The token is
        /// passed to every awaited database call.
        /// </summary>
        public static async Task ValuesRecalculation(int? productCategoryId = null, int? productGroupId = null,
            int? paramProductId = null,
            Action<int> firstCallBack = null, Action secondCallBack = null, Action<bool> thirdCallBack = null,
            Func<Product, int, int, decimal, decimal, MonthlyValue, ProductValueReportItem> firstValueModeCallBack = null,
            CancellationToken cancellationToken = default)
        {
            // Every deletion and calculation below is tracked by this one context. Nothing is
            // written until the final SaveChangesAsync, so an early return or an exception
            // discards it all.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                       .SelectedConnectionString))
            {
                // No soft delete for monthly values because we need to mark a clear date of the last calculation
                dbContext.ShouldSoftDelete = false;

                /*reports document validity and it declares the last date when concrete report items were
                calculated*/
                var lastDate = IoC.Resolve<VersionService>().ReportItemsDate;

                // Whole calendar months from lastDate's month to the current month, ignoring days.
                // For example, lastDate in month 11 of the previous year and now in month 3 gives
                // 1 * 12 + 3 - 11 = 4.
                double monthsDifference = (DateTime.Now.Year - lastDate.Year) * 12 + DateTime.Now.Month - lastDate.Month;

                /*EDI, transfer, ... transactions later validation is needed only to check if any added transaction
                affects the product value calculations*/
                var transactionItems = dbContext.ProductTransactionRows
                    .Include(x => x.ProductTransaction.TransactionType).Where(
                        x => !x.ProductTransaction.IssueDate.HasValue
                             ? x.ProductTransaction.DocumentDate > lastDate
                             : x.ProductTransaction.IssueDate.Value.Date > lastDate);

                // A product is selected when its group id equals either of the first two arguments
                // or its id equals the third. The list is loaded into memory once, before the
                // loop.
                var products = dbContext.Products.Where(x => x.ProductGroupId == productCategoryId
                                                             || x.ProductGroupId == productGroupId
                                                             || x.Id == paramProductId)
                    .ToList();

                // The count is taken before any product is processed, so a caller can size a
                // progress display from it.
                firstCallBack?.Invoke(products.Count);

                // Set by any routine that reports failure. Together with GetErrors, it decides
                // whether anything is saved.
                var hasFailedCalculations = false;

                // RemoveDeletedMonthlyValues runs for every product, even one that is skipped
                // next. It saves in its own context, so its deletions stay even if this
                // recalculation later returns false.
                foreach (var product in products)
                {
                    // We should delete MonthlyValues of a current measure change in month for stock value 
                    // before recalculation because we can't delete transactions from future
                    await RemoveDeletedMonthlyValues(product.Id, cancellationToken).ConfigureAwait(false);

                    // We delete from effect because the measure changed month is deleted in case there were more then
                    // one changes in month it will have more then one MonthlyValue's and they will loop with incomplete products
                    products = products.Where(x => x.Id != product.Id).ToList();

                    /*Only products that have changes in transactions logs or products that have changed value others 
                    than detailed will be recalculated. */
                    if (lastDate != DateTime.MinValue && !transactionItems.Any(x => x.ProductId == product.Id) &&
                        product.MonthlyValues.All(x => x.Method != ValueCalculationMethod.Detailed))
                    {
                        // Reached when a previous date exists, no transaction row for this product
                        // is dated after it, and none of its monthly values uses Detailed (All is
                        // true on an empty collection). transactionItems is a deferred query, so
                        // this check runs one database query per product. The callback still
                        // fires, so the progress count stays equal to the value given to
                        // firstCallBack.
                        secondCallBack?.Invoke();
                        continue;
                    }

                    // Delete all monthly values & all product value report items from date
                    dbContext.MonthlyValues.RemoveRange(product.MonthlyValues.Where(x => x.Year > lastDate.Year ||
                        (x.Year == lastDate.Year && x.Month >= lastDate.Month)).ToList());
                    // The same month range is also removed from the loaded collection, so the
                    // calculation routines do not see the deleted values. For example, with
                    // lastDate in month 6 of some year, months 6 to 12 of that year and every
                    // later year are removed, and months 1 to 5 are kept.
                    product.MonthlyValues.RemoveAll(x => x.Year > lastDate.Year ||
                        (x.Year == lastDate.Year && x.Month >= lastDate.Month));
                    // Report items of this product in the same range are loaded and marked for
                    // removal, so the routines can write new ones for those months.
                    dbContext.ProductValueReportItems.RemoveRange(dbContext.ProductValueReportItems
                        .Where(x => x.ProductId == product.Id && (x.Year > lastDate.Year ||
                                                                  (x.Year == lastDate.Year && x.Month >= lastDate.Month)))
                        .ToList());

                    // Makes the context register the removals above before the calculation
                    // routines, which use the same context, run.
                    dbContext.ChangeTracker.DetectChanges();

                    // The product's Method selects the routine. A value outside the two handled
                    // cases throws, which leaves the using block without saving.
                    switch (product.Method)
                    {
                        case ValueCalculationMethod.Average:
                            var weightedAverageMethodResult = true;
                            // For Average products, AveragePeriod selects monthly or yearly
                            // weighting.
                            switch (product.AveragePeriod)
                            {
                                case AverageCalculationPeriods.Monthly:
                                    // Each routine receives the shared context, lastDate and the
                                    // month count computed above, and returns false when it could
                                    // not complete the product.
                                    weightedAverageMethodResult = await MonthlyWeightedAverageValue(dbContext, product,
                                        lastDate, monthsDifference, firstValueModeCallBack, cancellationToken).ConfigureAwait(false);
                                    break;
                                case AverageCalculationPeriods.Yearly:
                                    // Same arguments as the monthly routine. The yearly routine
                                    // returns its own success flag.
                                    weightedAverageMethodResult = await YearlyWeightedAverageValue(dbContext, product,
                                        lastDate, monthsDifference, firstValueModeCallBack, cancellationToken).ConfigureAwait(false);
                                    break;
                                default:
                                    // An unhandled period aborts the whole run, and nothing
                                    // tracked by the context is saved.
                                    throw new ArgumentOutOfRangeException();
                            }

                            // A false result does not stop the loop. The remaining products are
                            // still calculated, but the flag blocks the final save.
                            if (!weightedAverageMethodResult)
                            {
                                // The product is appended to the products list and the flag is
                                // set.
                                products.Add(product);
                                hasFailedCalculations = true;
                            }

                            break;
                        case ValueCalculationMethod.Detailed:
                            var detailedMethodResult = true;
                            // For Detailed products, CalculationBase chooses between the daily and
                            // on-time routines, which are called the same way as the average
                            // routines.
                            switch (product.CalculationBase)
                            {
                                case ValueCalculationMethodBases.Daily:
                                    detailedMethodResult = await DailyAverageStockValueCase(dbContext, product, lastDate,
                                        monthsDifference, firstValueModeCallBack, cancellationToken).ConfigureAwait(false);
                                    break;
                                case ValueCalculationMethodBases.OnTime:
                                    detailedMethodResult = await OnTimeAverageStockValueCase(dbContext, product,
                                        lastDate, monthsDifference,
                                        firstValueModeCallBack, cancellationToken).ConfigureAwait(false);
                                    break;
                                default:
                                    // An unhandled calculation base aborts the run like the other
                                    // default cases.
                                    throw new ArgumentOutOfRangeException();
                            }

                            // Handled the same way as a failed average calculation.
                            if (!detailedMethodResult)
                            {
                                products.Add(product);
                                hasFailedCalculations = true;
                            }

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Reported after a calculated product. Skipped products report through the
                    // earlier continue branch.
                    secondCallBack?.Invoke();
                }


                // The check covers months from lastDate to today, and it uses the same context as
                // the recalculation.
                var errors = await GetErrors(dbContext, lastDate, DateTime.Now.Date,
                    cancellationToken).ConfigureAwait(false);
                // Any error or failed product ends the run with false before SaveChangesAsync. The
                // context is then disposed, so the removals and new values are not written.
                if (errors.Count > 0 || hasFailedCalculations)
                {
                    thirdCallBack?.Invoke(false);
                    return;
                }

                // Clear transactions don't imply changes in value calculation so we are updating only the version info
                IoC.Resolve<VersionService>().UpdateLastDate();
                // Reached only when no errors were found and no calculation failed. All tracked
                // changes are written together.
                await dbContext.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
                // Success is reported only after the save completes.
                thirdCallBack?.Invoke(true);
            }
        }

        #region Helper Methods

        /// <summary>
        /// Permanently removes this product's monthly values that are flagged IsDeleted and were
        /// last updated more than 28 days ago. It uses its own short-lived context, which is saved
        /// before the method returns.
        /// </summary>
        public static async Task RemoveDeletedMonthlyValues(int productId, CancellationToken cancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                       .SelectedConnectionString))
            {
                // Turned off as in ValuesRecalculation, so RemoveRange acts as a real delete.
                dbContext.ShouldSoftDelete = false;
                // We delete monthly values modified for 28 days in the past
                var lastAvailableDate = DateTime.Now.AddDays(-28);

                // For example, a value flagged deleted and updated 30 days ago is removed, while
                // one updated 10 days ago stays.
                var allValues = dbContext.MonthlyValues
                    .Where(x => x.ProductId == productId && x.IsDeleted && x.UpdatedAt < lastAvailableDate)
                    .ToList();

                dbContext.MonthlyValues.RemoveRange(allValues);

                // The save happens here rather than with the caller's context, so the cleanup is
                // kept whatever the later recalculation does.
                await dbContext.SaveChangesAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Finds the product groups that own non-deleted monthly values from the month after
        /// previousDateTime's month through nextdateTime's month. It checks every product in those
        /// groups with the group overload and returns all found errors as one flat list.
        /// </summary>
        public static async Task<List<ProductValueError>> GetErrors(ErpDatabaseContainer dbContext,
            DateTime previousDateTime, DateTime nextdateTime, CancellationToken _currentCancellationToken)
        {
            var closeProductValueProductGroups = new List<CloseProductValueProductGroup>();
            // The monthly values are loaded without tracking, and the distinct group ids are taken
            // in memory. Each group is processed once, even when many of its products have values
            // in the range.
            foreach (var productGroupId in (await dbContext.MonthlyValues
                         .AsNoTracking()
                         .Include(x => x.Product)
                         .Where(x => !x.IsDeleted && (x.Year > previousDateTime.Year ||
                                                      (x.Year == previousDateTime.Year &&
                                                       x.Month > previousDateTime.Month)) &&
                                     (x.Year < nextdateTime.Year ||
                                      (x.Year == nextdateTime.Year && x.Month <= nextdateTime.Month)))
                         .ToListAsync(_currentCancellationToken)).Select(x => x.Product.ProductGroupId).Distinct())
            {
                // Find returns the tracked entity if the context already holds it, otherwise it
                // queries the database.
                var productGroup = dbContext.ProductGroups.Find(productGroupId);
                closeProductValueProductGroups.Add(new CloseProductValueProductGroup(productGroup));
            }

            // Set HasErrors property of categories based on nested categories's HasErrors(true/false) result
            foreach (var item in closeProductValueProductGroups)
            {
                // The group overload checks every product in the group, not only those whose
                // monthly values were found above.
                var productValueErrors = await GetErrors(item.ProductGroup, dbContext, previousDateTime,
                    nextdateTime, _currentCancellationToken);

                foreach (var productValueError in productValueErrors)
                {
                    item.Items.Add(productValueError);
                }

                // The group wrapper records whether it has errors. Only its Items are kept in the
                // returned list, so these flags are not visible to the caller.
                item.HasErrors = productValueErrors.Any();
                // ErrorsNumber is null rather than 0 when the group has no errors.
                item.ErrorsNumber = productValueErrors.Any() ? productValueErrors.Count : (decimal?)null;
            }

            /*This result contains categories structure hierarchy with products that contain errors in transactions 
            (missing transactions in selected period) and informative flag - HasErrors(categories). */
            return closeProductValueProductGroups.SelectMany(x => x.Items).ToList();
        }

        /// <summary>
        /// Walks each product of the group month by month, from two months before
        /// previousDateTime's month through nextdateTime. For each month it re-derives the value
        /// the product's method would give and adds a ProductValueError when that month looks
        /// incomplete. A product can produce several errors, one per failing month, unless a
        /// month's stored value is missing or unbalanced, which stops that product.
        /// </summary>
        public static async Task<List<ProductValueError>> GetErrors(ProductGroup productGroup, ErpDatabaseContainer dbContext,
            DateTime previousDateTime, DateTime nextdateTime,
            CancellationToken _currentCancellationToken)
        {
            var productValueErrors = new List<ProductValueError>();

            // Multiple closings in the same month will still recalculate from a new point.
            var secondDateTimeIndex = new DateTime(previousDateTime.Year, previousDateTime.Month, 1);
            // Starts on day 1 two months earlier. For example, previousDateTime in month 5 gives
            // day 1 of month 3, and in month 1 it gives day 1 of month 11 of the previous year.
            var dateTimeIndex = new DateTime(previousDateTime.AddMonths(-2).Year, previousDateTime.AddMonths(-2).Month, 1);

            // All products from dateTimeIndex's month to nextDateTime's month will be checked
            var products = dbContext.Products.Where(x => x.ProductGroup.Id == productGroup.Id).ToList();
            foreach (var product in products)
            {
                // Reset for each product, because the while loop below moves the index forward to
                // nextdateTime.
                dateTimeIndex = new DateTime(previousDateTime.AddMonths(-2).Year, previousDateTime.AddMonths(-2).Month, 1);
                // Value modes are read for each product. First throws if no Adjustment or Load
                // mode exists.
                var valueModes = dbContext.ValueModes.ToList();
                var adjustmentValueModeId = valueModes.First(x => x.Type == ValueModeType.Adjustment).Id;
                var loadValueModeId = valueModes.First(x => x.Type == ValueModeType.Load).Id;

                // Runs once per calendar month. The index is always day 1, so nextdateTime's own
                // month is included.
                while (dateTimeIndex <= nextdateTime)
                {
                    // Day 1 of the month before the one being checked. It is passed to the monthly
                    // calculations as their starting point.
                    var previousMonth =
                        new DateTime(dateTimeIndex.AddMonths(-1).Year, dateTimeIndex.AddMonths(-1).Month, 1);

                    var currentMonth = new DateTime(dateTimeIndex.Year, dateTimeIndex.Month, 1);

                    // Uses the product's loaded MonthlyValues. A null collection is treated the
                    // same as a missing value.
                    var monthlyValue = product.MonthlyValues?.FirstOrDefault(x =>
                        !x.IsDeleted && x.Year == dateTimeIndex.Year && x.Month == dateTimeIndex.Month);

                    // There is no monthly value for the product in certain dateTimeIndex's month
                    if (monthlyValue == null)
                    {
                        // The AppendMissingValueProductCalculation method will find this product in product value report
                        productValueErrors.Add(new ProductValueError(dateTimeIndex, productGroup, product.Id,
                            product.Name));
                        // A missing month ends the checks for this product, so later months are
                        // not reported separately.
                        break;
                    }

                    // The month is not complete, so it's necessary to check all transactions
                    if (monthlyValue.QuantityOut + monthlyValue.Quantity - monthlyValue.QuantityIn !=
                        monthlyValue.MainQuantity)
                    {
                        // The stored quantities must balance. For example, Quantity 10, QuantityIn
                        // 4 and QuantityOut 2 give 2 + 10 - 4 = 8, which must equal MainQuantity.
                        // Any difference reports the month and stops this product.
                        productValueErrors.Add(new ProductValueError(dateTimeIndex, productGroup, product.Id,
                            product.Name));
                        break;
                    }

                    /*Stock value monthly values calculated in Client app are placed in a first day of the month - 
                    means date of a stocktaking is first day of the month*/
                    var productTransactionRows = new List<ProductTransactionRow>();

                    switch (product.Method)
                    {
                        case ValueCalculationMethod.Average:
                            switch (product.AveragePeriod)
                            {
                                case AverageCalculationPeriods.Monthly:
                                    // All rows of the product are loaded, then filtered in memory
                                    // to the checked month. The month is taken from IssueDate's
                                    // date when present, otherwise from DocumentDate.
                                    productTransactionRows = dbContext.ProductTransactionRows
                                        .Where(x => x.ProductId == product.Id).ToList().Where(x =>
                                        {
                                            return x.ProductTransaction.IssueDate.HasValue
                                                ? x.ProductTransaction.IssueDate.Value.Date.Year == currentMonth.Year &&
                                                  x.ProductTransaction.IssueDate.Value.Date.Month == currentMonth.Month
                                                : x.ProductTransaction.DocumentDate.Year == currentMonth.Year &&
                                                  x.ProductTransaction.DocumentDate.Month == currentMonth.Month;
                                        }).ToList();

                                    // Months without transaction rows are not recalculated and are
                                    // never reported here.
                                    if (productTransactionRows.Any())
                                    {
                                        (monthlyValue, var _, var _) = ValuesHelpers.CalculateMonthlyValue(
                                            productTransactionRows, loadValueModeId, adjustmentValueModeId,
                                            previousMonth);

                                        // For average product with monthly period to be complete(to do all calculations) they will not have avg value for first and second month because the data is not enough
                                        if (monthlyValue.ValuePerUnit == null)
                                        {
                                            // The exemption is based on the calendar month number,
                                            // so months 1 and 2 of every year may lack a value per
                                            // unit.
                                            if (currentMonth.Month != 1 && currentMonth.Month != 2)
                                            {
                                                productValueErrors.Add(new ProductValueError(dateTimeIndex,
                                                    productGroup, product.Id, product.Name));
                                            }
                                        }
                                    }

                                    break;
                                case AverageCalculationPeriods.Yearly:
                                    // The transaction of whichever row the query returns first.
                                    // Its DocumentDate year marks the product's first year below.
                                    var firstTransactions = dbContext.ProductTransactionRows
                                        .FirstOrDefault(x => x.ProductId == product.Id)?.ProductTransaction;

                                    List<ProductTransactionRow> prods;
                                    // Stays null in the first year, and in later years when the
                                    // previous December has no rows.
                                    decimal? pom = null; // prev year last month value per unit
                                    // The previous year is the year before the checked month.
                                    int previousYear = currentMonth.Year - 1;

                                    // With no transaction rows at all, the yearly check reports
                                    // nothing for this month.
                                    if (firstTransactions != null)
                                    {
                                        // In the year of the product's first transaction, rows are
                                        // taken from the checked year up to the checked month. In
                                        // later years only the checked month is used.
                                        if (currentMonth.Year == firstTransactions.DocumentDate.Year)
                                        {
                                            // In the first year, prods covers every month of that
                                            // year up to the checked month.
                                            prods = dbContext.ProductTransactionRows
                                                .Where(x => x.ProductId == product.Id).ToList()
                                                .Where(x =>
                                                {
                                                    return x.ProductTransaction.IssueDate.HasValue
                                                        ? x.ProductTransaction.IssueDate.Value.Date.Year ==
                                                          currentMonth.Year &&
                                                          x.ProductTransaction.IssueDate.Value.Date.Month <=
                                                          dateTimeIndex.Month
                                                        : x.ProductTransaction.DocumentDate.Year == currentMonth.Year &&
                                                          x.ProductTransaction.DocumentDate.Month <= dateTimeIndex.Month;
                                                }).ToList();
                                        }
                                        else
                                        {
                                            // In later years, prods covers only the checked month.
                                            prods = dbContext.ProductTransactionRows
                                                .Where(x => x.ProductId == product.Id).ToList()
                                                .Where(x =>
                                                {
                                                    return x.ProductTransaction.IssueDate.HasValue
                                                        ? x.ProductTransaction.IssueDate.Value.Date.Year ==
                                                          currentMonth.Year &&
                                                          x.ProductTransaction.IssueDate.Value.Date.Month ==
                                                          currentMonth.Month
                                                        : x.ProductTransaction.DocumentDate.Year == currentMonth.Year &&
                                                          x.ProductTransaction.DocumentDate.Month == currentMonth.Month;
                                                }).ToList();
                                        }

                                        // prods only decides whether to check. The rows passed to
                                        // the calculation are selected separately below.
                                        if (prods.Any())
                                        {
                                            // The earliest non-deleted monthly value of the
                                            // product by year, then month. It is null when the
                                            // product has none.
                                            var firstMonthlyValueEver = dbContext.MonthlyValues
                                                .Where(x => !x.IsDeleted && x.ProductId == product.Id)
                                                .OrderBy(x => x.Year)
                                                .ThenBy(x => x.Month)
                                                .FirstOrDefault();


                                            // Rows from the start of the checked year up to the
                                            // checked month, limited to months strictly after the
                                            // first monthly value's month. For example, a first
                                            // value in month 2 of the same year excludes rows from
                                            // months 1 and 2.
                                            var rows = dbContext.ProductTransactionRows
                                                .Where(x => x.ProductId == product.Id).ToList().Where(x =>
                                                {
                                                    var transactionDate =
                                                        x.ProductTransaction.IssueDate ??
                                                        x.ProductTransaction.DocumentDate;

                                                    var isWithinYearToCurrentMonth =
                                                        transactionDate.Year == currentMonth.Year &&
                                                        transactionDate.Month <= dateTimeIndex.Month;

                                                    // The year and month are compared with the first
                                                    // monthly value.
                                                    var isAfterFirstMonthlyValue = firstMonthlyValueEver == null ||
                                                        transactionDate.Year > firstMonthlyValueEver.Year ||
                                                        (transactionDate.Year == firstMonthlyValueEver.Year &&
                                                         transactionDate.Month > firstMonthlyValueEver.Month);
                                                        
                                                    // When firstMonthlyValueEver is null, only the
                                                    // year-to-month condition applies.
                                                    return isWithinYearToCurrentMonth && isAfterFirstMonthlyValue;
                                                }).ToList();

                                            // The carried-in value per unit is looked up only in
                                            // years after the first transaction's year.
                                            if (currentMonth.Year != firstTransactions.DocumentDate.Year)
                                            {
                                                var prevYearLastMonthValueRows = dbContext.ProductTransactionRows
                                                    .Where(x => x.ProductId == product.Id).ToList().Where(x =>
                                                    {
                                                        return x.ProductTransaction.IssueDate.HasValue
                                                            ? x.ProductTransaction.IssueDate.Value.Date.Year ==
                                                              previousYear &&
                                                              x.ProductTransaction.IssueDate.Value.Date.Month == 12
                                                            : x.ProductTransaction.DocumentDate.Year == previousYear &&
                                                              x.ProductTransaction.DocumentDate.Month == 12;
                                                    });

                                                if (prevYearLastMonthValueRows.Any())
                                                {
                                                    (MonthlyValue, IEnumerable<ProductTransactionRow>,
                                                        IEnumerable<ProductTransactionRow>) prevYearLastMonthValue;

                                                    // December rows of the previous year are valued on
                                                    // their own, and only the resulting ValuePerUnit is
                                                    // kept.
                                                    prevYearLastMonthValue = ValuesHelpers.CalculateMonthlyValue(
                                                        prevYearLastMonthValueRows.ToList(), loadValueModeId,
                                                        adjustmentValueModeId, previousMonth);

                                                    // This value is passed to the year-to-date
                                                    // calculation below as its pom argument.
                                                    pom = prevYearLastMonthValue.Item1.ValuePerUnit;
                                                }
                                            }

                                            (monthlyValue, var _, var _) = ValuesHelpers.CalculateMonthlyValue(rows,
                                                loadValueModeId, adjustmentValueModeId, previousMonth, true, null,
                                                null, pom, false);

                                            // For average product with yearly period to be complete new month should have avg value
                                            if (monthlyValue.ValuePerUnit == null ||
                                                monthlyValue.ValuePerUnit == 0)
                                            {
                                                // For the yearly period a zero value per unit counts
                                                // as missing, unlike the monthly branch, which
                                                // checks only for null.
                                                productValueErrors.Add(new ProductValueError(dateTimeIndex,
                                                    productGroup, product.Id, product.Name));
                                            }
                                        }
                                    }

                                    break;
                                default:
                                    throw new NotSupportedException(nameof(product.AveragePeriod));
                            }

                            break;
                        case ValueCalculationMethod.Detailed:
                            switch (product.CalculationBase)
                            {
                                case ValueCalculationMethodBases.Daily:
                                    // First throws if no Unload value mode exists.
                                    var unloadValueModeId = valueModes.First(x => x.Type == ValueModeType.Unload).Id;

                                    var firstTransaction = dbContext.ProductTransactionRows
                                        .FirstOrDefault(x => x.ProductId == product.Id)?.ProductTransaction;

                                    // The year examined is the first transaction's DocumentDate
                                    // year. It falls back to the checked month's year only when
                                    // the product has no rows.
                                    var year = dateTimeIndex.Year;
                                    if (firstTransaction != null)
                                    {
                                        year = firstTransaction.DocumentDate.Year;
                                    }

                                    // Keeps transactions whose effective date, IssueDate when
                                    // present or DocumentDate otherwise, falls in that year.
                                    bool headerWhereClause(ERP.Database.ProductTransaction x)
                                    {
                                        return x.IssueDate.HasValue ? x.IssueDate.Value.Date.Year == year :
                                            x.DocumentDate.Year == year;
                                    }

                                    // Every effective date in that year, with repeats. It is used
                                    // only for its minimum.
                                    var allDates = dbContext.ProductTransactionRows
                                        .Where(x => x.ProductId == product.Id)
                                        .AsEnumerable().Where(x => headerWhereClause(x.ProductTransaction))
                                        .Select(x =>
                                        {
                                            return x.ProductTransaction.IssueDate.HasValue
                                                ? x.ProductTransaction.IssueDate.Value.Date
                                                : x.ProductTransaction.DocumentDate;
                                        })
                                        .ToList();

                                    // Distinct, ascending effective dates in that year that also
                                    // fall in the checked month. This list is empty whenever the
                                    // checked month lies outside that year.
                                    var dates = dbContext.ProductTransactionRows
                                        .Where(x => x.ProductId == product.Id)
                                        .AsEnumerable().Where(x =>
                                        {
                                            if (!headerWhereClause(x.ProductTransaction))
                                            {
                                                return false;
                                            }

                                            return x.ProductTransaction.IssueDate.HasValue
                                                ? x.ProductTransaction.IssueDate.Value.Date.Year == currentMonth.Year &&
                                                  x.ProductTransaction.IssueDate.Value.Date.Month == currentMonth.Month
                                                : x.ProductTransaction.DocumentDate.Year == currentMonth.Year &&
                                                  x.ProductTransaction.DocumentDate.Month == currentMonth.Month;
                                        })
                                        .Select(x =>
                                        {
                                            return x.ProductTransaction.IssueDate.HasValue
                                                ? x.ProductTransaction.IssueDate.Value.Date
                                                : x.ProductTransaction.DocumentDate;
                                        })
                                        .AsEnumerable().Distinct()
                                        .OrderBy(x => x).ToList();
                                    // Since dates is a subset of allDates, allDates is never empty
                                    // here, and the fallback to currentMonth is not reached in
                                    // this branch.
                                    if (dates.Any())
                                    {
                                        // At the beginning of every Detailed average value calculation look for the first transaction.
                                        var firstTransactionDate = allDates.Any()
                                            ? allDates.Min()
                                            : currentMonth;

                                        /*First, AverageStockValue will be calculated in respect of the lastDate to start with a first transaction 
                                            after that we check if we need to calculate rest of the next month and rest of the next and so on to correct nextDateTime(nextDateTime can contains past dates)*/
                                        var index = 0;
                                        // Steps from the first transaction date up to today, using
                                        // ValuesHelpers.GetNextMonth for each step.
                                        for (var date = firstTransactionDate; date <= DateTime.Now.Date; date = ValuesHelpers.GetNextMonth(date))
                                        {
                                            var lapsedYears = 0;

                                            List<DateTime> averageStockValueCalculationDates;

                                            if (index == 0)
                                            {
                                                // The window runs from the first transaction date to
                                                // the last day of that month. Example: a first
                                                // transaction on day 10 of a 30-day month gives days
                                                // 10 to 30.
                                                averageStockValueCalculationDates = dates.Where(x =>
                                                    x >= date
                                                    && x.Date <= date.Date
                                                    .AddDays(DateTime.DaysInMonth(date
                                                        .Year, date.Month) -
                                                             date.Day)).Distinct().ToList();
                                            }
                                            else
                                            {
                                                // Later windows use the same end-of-month limit,
                                                // measured from the current step's date.
                                                averageStockValueCalculationDates = dates.Where(x =>
                                                    x.Date >= date &&
                                                    x.Date <= date.AddDays(DateTime.DaysInMonth(date.Year, date.Month) -
                                                                          date.Day)).Distinct().ToList();
                                            }

                                            // Steps whose window contains no transaction date are
                                            // passed over, but they still advance index.
                                            if (averageStockValueCalculationDates.Any())
                                            {
                                                var firstDate = averageStockValueCalculationDates.First();

                                                // All of the product's rows in the examined year. A
                                                // monthly value is computed from them with the
                                                // window's first date.
                                                var rows = dbContext.ProductTransactionRows
                                                    .Where(x => x.ProductId == product.Id)
                                                    .AsEnumerable()
                                                    .Where(x => headerWhereClause(x.ProductTransaction))
                                                    .ToList();

                                                // Calculate monthly value of a first transaction in a year
                                                (monthlyValue, _, _) =
                                                    ValuesHelpers.CalculateMonthlyValue(rows.ToList(), loadValueModeId,
                                                        adjustmentValueModeId, previousMonth, firstDate: firstDate);

                                                // Set when a day is reported, so the outer date loop
                                                // stops after the inner loop ends.
                                                var nextMethod = false;
                                                // Each transaction date in the window is valued on
                                                // its own, in ascending order.
                                                foreach (var datetime in averageStockValueCalculationDates)
                                                {
                                                    // Calculate for current day
                                                    var dayrows = dbContext.ProductTransactionRows
                                                        .Where(x => x.ProductId == product.Id).ToList()
                                                        .Where(x =>
                                                        {
                                                            /*AverageStockValueCalculationDates are only dates that have 
                                                            performed transaction. Entities with an issue date shoult be 
                                                            placed to the proper index, that's why datetime refers on 
                                                            issue dates.*/
                                                            if (!(x.ProductTransaction.IssueDate.HasValue
                                                                    ? x.ProductTransaction.IssueDate.Value.Date == datetime
                                                                    : x.ProductTransaction.DocumentDate == datetime))
                                                            {
                                                                return false;
                                                            }

                                                            return x.ProductTransaction.IssueDate.HasValue
                                                                ? x.ProductTransaction.IssueDate.Value.Date.Year == currentMonth.Year &&
                                                                  x.ProductTransaction.IssueDate.Value.Date.Month == currentMonth.Month
                                                                : x.ProductTransaction.DocumentDate.Year == currentMonth.Year &&
                                                                  x.ProductTransaction.DocumentDate.Month == currentMonth.Month;
                                                        }).ToList();

                                                    /*If current day is the first day  of AverageStockValueCalculationDates(that is also first transaction 
                                                        date in a year) use that MonthlyValue for calculating it's quantity*/
                                                    if (datetime == firstDate)
                                                    {
                                                        // On the window's first day, a load row is added
                                                        // that carries the computed monthly value. Its
                                                        // quantity is counted as in when MainQuantity is
                                                        // positive, as out when negative, and as neither
                                                        // when it is zero.
                                                        dayrows.Add(new ProductTransactionRow()
                                                        {
                                                            ProductId = product.Id,
                                                            Product = product,
                                                            ProductTransaction = new ProductTransaction()
                                                            {
                                                                DocumentDate = firstDate,
                                                                TransactionType = new TransactionType()
                                                                {
                                                                    ValueModeId = loadValueModeId,
                                                                    Type = LogType.OnTimeQuantity,
                                                                },
                                                                IssueDate = firstDate,
                                                            },
                                                            MainQuantity = monthlyValue.MainQuantity,
                                                            QuantityIn = monthlyValue.MainQuantity > 0
                                                                ? monthlyValue.Quantity
                                                                : 0,
                                                            QuantityOut = monthlyValue.MainQuantity < 0
                                                                ? monthlyValue.Quantity
                                                                : 0,
                                                            ValuePerUnit = monthlyValue.ValuePerUnit,
                                                        });
                                                    }

                                                    // The day's rows are valued from that day up to
                                                    // today. The lapsed-year count is returned but not
                                                    // read afterwards.
                                                    StockValueRow averageStockValue;
                                                    (averageStockValue, lapsedYears) =
                                                        ValuesHelpers.CalculateOnTimePeriodStockValue(DateTime.Now.Date,
                                                            datetime, dayrows, loadValueModeId,
                                                            adjustmentValueModeId);

                                                    var value = averageStockValue.Value;
                                                    // Calculate the distance between originally lastDate & chosen current date with transactions to calculate quantity diff
                                                    var currentLastDateDiff = (ValuesHelpers.GetNextMonth(date) - date).Days;
                                                    // The value is reduced by its share of one day of
                                                    // the step. For example, a value of 30 over a 30-day
                                                    // step gives 30 / 30 = 1, leaving 29, which is
                                                    // reported.
                                                    var unitPriceFactor = value / currentLastDateDiff;
                                                    value -= unitPriceFactor;

                                                    // Any non-null, non-zero remainder counts as an
                                                    // error for the checked month.
                                                    if (value != null && value != 0)
                                                    {
                                                        productValueErrors.Add(new ProductValueError(dateTimeIndex,
                                                            productGroup, product.Id, product.Name));
                                                        // Only one error is added per checked month. Further
                                                        // days and steps are not examined.
                                                        nextMethod = true;
                                                        break;
                                                    }
                                                }

                                                // Method breaking
                                                if (nextMethod)
                                                {
                                                    // Leaves the date loop. The while loop still goes on
                                                    // to the next month.
                                                    break;
                                                }
                                            }

                                            index++;
                                        }
                                    }

                                    break;
                                case ValueCalculationMethodBases.OnTime:
                                    // Every month that passes the missing and balance checks above
                                    // is reported for OnTime products.
                                    productValueErrors.Add(new ProductValueError(dateTimeIndex, productGroup,
                                        product.Id, product.Name));
                                    break;
                                default:
                                    // An unknown base throws with the property's name as the
                                    // message.
                                    throw new NotSupportedException(nameof(product.CalculationBase));
                            }

                            break;
                        default:
                            throw new NotSupportedException(nameof(product.Method));
                    }

                    // Moves from day 1 to day 1 of the next month. For example, a 30-day month
                    // gives AddDays(30 - 1 + 1), which is 30 days.
                    dateTimeIndex = dateTimeIndex.AddDays(DateTime.DaysInMonth(dateTimeIndex.Year, dateTimeIndex.Month) -
                                                          dateTimeIndex.Day + 1);
                }
            }

            // Errors are in product order, then month order within each product.
            return productValueErrors;
        }

        /// <summary>
        /// Builds the full month name and year using the current culture, with the first letter of
        /// the month name upper-cased. For example, a culture whose month name is "march" yields
        /// "March" followed by a space and the four-digit year.
        /// </summary>
        public static string FormatDate(DateTime dateTime)
        {
            return $"{char.ToUpper(dateTime.ToString("MMMM")[0])}{dateTime.ToString("MMMM yyyy").Substring(1)}";
        }

        /// <summary>
        /// Returns the same day in the following month. When the date is the last day of its month,
        /// it returns the last day of the following month instead.
        /// </summary>
        public static DateTime GetNextMonth(DateTime date)
        {
            // A day that is not the month's end uses AddMonths, which moves to the next month's
            // last day when that month is shorter. For example, day 30 of a 31-day month before a
            // 28-day month gives day 28.
            if (date.Day != DateTime.DaysInMonth(date.Year, date.Month))
            {
                return date.AddMonths(1);
            }

            // A month end goes to day 1 of the next month, moves one month forward and steps back
            // a day. For example, day 30 of a 30-day month followed by a 31-day month gives day
            // 31, where AddMonths alone would give day 30.
            return date.AddDays(1).AddMonths(1).AddDays(-1);
        }
        #endregion
    }
}
