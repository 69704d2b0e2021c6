/*
 * Runs the warehouse valuation for the products matching a group, product or category filter. It
 * loads settings, closing records and movements, works out which months to recalculate, values
 * each product with the valuator for the chosen mode, and gathers figures, warnings and errors
 * into one ValuationResult. The closure date fixes the first open month, and the annual average
 * reopens the year from January, keeping the closed months apart for comparison. Products lacking
 * a closing record for the mode are seeded from other modes' records at the previous year end.
 * Progress goes through a ValuationProgressReporter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Entry point of the warehouse valuation. Recalculates the monthly inventory figures of products
    /// with movements dated from the warehouse closure onwards, with the selected valuation mode.
    /// </summary>
    public static class WarehouseValuationHelper
    {
        /// <summary>Opens a database context with the connection selected by the user and valuates.</summary>
        public static ValuationResult Valuate(WarehouseValuationMode mode, int? productGroupId = null, int? productId = null, int? productCategoryId = null,
            Action<ValuationProgress> progress = null, bool throwOnError = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The context lives only for this call and is disposed once the valuation returns or
            // throws.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return Valuate(dbContext, mode, productGroupId, productId, productCategoryId, progress, throwOnError, cancellationToken);
            }
        }

        /// <summary>Valuates on the given context.</summary>
        public static ValuationResult Valuate(ErpDatabaseContainer dbContext, WarehouseValuationMode mode, int? productGroupId = null, int? productId = null, int? productCategoryId = null,
            Action<ValuationProgress> progress = null, bool throwOnError = true, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            if (dbContext == null)
                throw new ArgumentNullException(nameof(dbContext));

            // A run without any filter is refused; one of the three is enough, and all three are
            // passed together to every query.
            if (productGroupId == null && productId == null && productCategoryId == null)
                throw new ArgumentException("At least one filter between ProductGroupId, ProductId and ProductCategoryId is required.");

            var settings = WarehouseValuationSettings.Load();
            var inventoryClosure = settings.InventoryClosure;

            var reporter = new ValuationProgressReporter(progress, settings.ProgressIntervalMilliseconds);
            reporter.ReportLoading();

            var result = new ValuationResult {Mode = mode, InventoryClosure = inventoryClosure};

            // First day of the month after the closure. Closure 2023-06-30 gives closedThrough
            // 2023-07-01 and year 2023-01-01; the annual mode then starts from 2023-01-01, the
            // other modes from 2023-07-01.
            var closedThrough = FirstDayOfMonth(inventoryClosure).AddMonths(1);
            var year = new DateTime(closedThrough.Year, 1, 1);
            var annualMode = mode == WarehouseValuationMode.WeightedAverageAnnual;
            var firstOpenMonth = annualMode ? year : closedThrough;

            // The annual average is recalculated from January, starting from the records at the end of the previous year.
            var annualYearIsOpen = firstOpenMonth < closedThrough;
            // The year is open only in annual mode with a closure before December: closure
            // 2023-12-31 makes closedThrough and year both 2024-01-01, so nothing is reopened. An
            // open year takes its openings at the previous 31 December, otherwise they are taken
            // at the closure itself.
            var openingsMonth = annualYearIsOpen ? new DateTime(year.Year - 1, 12, 31) : inventoryClosure;
            // Seeding always reads the previous 31 December, whatever the mode.
            var seedMonth = new DateTime(year.Year - 1, 12, 31);

            var allModeOpenings = ValuationDataProvider.GetOpeningValues(dbContext, productGroupId, productId, productCategoryId, openingsMonth, mode);
            // When the year began before closedThrough, movements are loaded from one second
            // before 1 January, so January can be recalculated for the annual mode or for seeded
            // products; otherwise they are loaded from the closure.
            var from = year < closedThrough ? year.AddSeconds(-1) : inventoryClosure;
            var allRows = ValuationDataProvider.GetMovements(dbContext, productGroupId, productId, productCategoryId, from);
            cancellationToken.ThrowIfCancellationRequested();

            var rowsByProduct = new Dictionary<int, List<ValuationMovementRow>>();
            foreach (var row in allRows)
            {
                if (!rowsByProduct.TryGetValue(row.ProductId, out var rows))
                {
                    rows = new List<ValuationMovementRow>();
                    rowsByProduct.Add(row.ProductId, rows);
                }

                rows.Add(row);
            }

            var openingsByProduct = new Dictionary<int, List<InventoryClosureValue>>();
            foreach (var opening in allModeOpenings)
            {
                if (!openingsByProduct.TryGetValue(opening.ProductId, out var openings))
                {
                    openings = new List<InventoryClosureValue>();
                    openingsByProduct.Add(opening.ProductId, openings);
                }

                openings.Add(opening);
            }

            // The products to value are the union of those with movements and those with openings
            // for this mode, so stock without movements is still carried forward.
            var productIds = new List<int>(rowsByProduct.Keys);
            foreach (var productIdWithOpening in openingsByProduct.Keys)
                if (!productIds.Contains(productIdWithOpening))
                    productIds.Add(productIdWithOpening);

            // Products with no closing record for this mode start from the records the modes already in use
            // hold at the end of the previous year.
            var productsWithoutOpenings = new List<int>();
            foreach (var productIdWithMovements in productIds)
                if (!openingsByProduct.ContainsKey(productIdWithMovements))
                    productsWithoutOpenings.Add(productIdWithMovements);

            Dictionary<int, List<InventoryClosureValue>> seededOpenings = null;
            if (productsWithoutOpenings.Count > 0)
            {
                // The seed query covers the whole filter, so products with neither movements nor
                // openings can join the list. Products that do hold openings for this mode ignore
                // their seeded records in the loop.
                var sparedOpenings = SeedOpeningValues(dbContext, productGroupId, productId, productCategoryId, seedMonth, result);
                seededOpenings = new Dictionary<int, List<InventoryClosureValue>>();
                foreach (var opening in sparedOpenings)
                {
                    if (!seededOpenings.TryGetValue(opening.ProductId, out var openings))
                    {
                        openings = new List<InventoryClosureValue>();
                        seededOpenings.Add(opening.ProductId, openings);
                    }

                    openings.Add(opening);
                }

                foreach (var seededProductId in seededOpenings.Keys)
                    if (!productIds.Contains(seededProductId))
                        productIds.Add(seededProductId);
                result.AddWarning($"{productsWithoutOpenings.Count} articles have no closing record for {mode} at {inventoryClosure:yyyy-MM}: they take the records of {seedMonth:yyyy-MM} from the modes already in use, and are recalculated and saved from {year:yyyy-MM} on, warehouse closure or not.");
            }

            // Sorted so products are valued and reported in ascending id order.
            productIds.Sort();

            // Without any opening, real or seeded, the range moves up to the first movement.
            // Closure 2023-06-30 with a first movement on 2023-09-15 moves the first open month,
            // the year and closedThrough to 2023-09-01, which also ends any annual reopening. The
            // openings month and the movement lower bound were already used and are not
            // recomputed.
            if (allModeOpenings.Count == 0 && (seededOpenings == null || seededOpenings.Count == 0) && allRows.Count > 0)
            {
                // No closing record at all: the valuation starts from the month of the first movement.
                var earliest = FirstDayOfMonth(allRows.Min(r => r.FiscalDate));
                if (earliest > firstOpenMonth)
                    firstOpenMonth = earliest;
                if (earliest > year)
                    year = earliest;
                if (firstOpenMonth > closedThrough)
                    closedThrough = firstOpenMonth;
                annualYearIsOpen = firstOpenMonth < closedThrough;
            }

            List<InventoryClosureValue> sparedConsolidatedValues = null;
            if (annualYearIsOpen)
            {
                // The existing records of this mode at the closure are read only to be compared
                // with the reopened months.
                sparedConsolidatedValues = ValuationDataProvider.GetConsolidatedValues(dbContext, productGroupId, productId, productCategoryId, inventoryClosure, mode);
                result.AddWarning($"The annual average is made on the whole exercise, so the months from {firstOpenMonth:yyyy-MM} to {closedThrough.AddMonths(-1):yyyy-MM} are recalculated even if closed. Their records are kept apart and compared with the consolidated ones: only the months from {closedThrough:yyyy-MM} on are produced to be written.");
            }
            else
            {
                // Outside an open annual year, movements inside the closed month are reported, not
                // valued.
                WarnOnStrayMovements(allRows, inventoryClosure, closedThrough, result);
            }

            // Consolidated records are indexed by product; null means no year was reopened and
            // there is nothing to compare.
            var spared = sparedConsolidatedValues != null
                ? sparedConsolidatedValues.GroupBy(o => o.ProductId).ToDictionary(g => g.Key, g => g.ToList())
                : null;

            // The last month is the later of the last movement's month and the current month,
            // never before closedThrough.
            var lastMonth = ResolveLastMonth(allRows, closedThrough);
            result.FirstValuedMonth = closedThrough;
            result.LastValuedMonth = lastMonth;

            var productsById = ValuationDataProvider.GetProducts(dbContext, productIds);
            reporter.Start(productIds.Count);

            foreach (var id in productIds)
            {
                cancellationToken.ThrowIfCancellationRequested();

                // A product known only from an opening or a seed gets an empty movement list.
                if (!rowsByProduct.TryGetValue(id, out var rows))
                    rows = new List<ValuationMovementRow>();

                // A product is seeded exactly when it has no opening for this mode; it may still
                // lack a seed record, and then it starts from an empty list.
                var seeded = !openingsByProduct.ContainsKey(id);

                List<InventoryClosureValue> openings = null;
                if (seeded)
                {
                    if (seededOpenings == null || !seededOpenings.TryGetValue(id, out openings))
                        openings = new List<InventoryClosureValue>();
                }
                else
                {
                    openingsByProduct.TryGetValue(id, out openings);
                }

                // A product without closing record is recalculated from January, the others from the first open month.
                var productFirstMonth = seeded ? year : firstOpenMonth;
                // Seeded products compute and produce from January; the others compute from the
                // first open month and produce from closedThrough.
                var firstValuedMonth = seeded ? year : closedThrough;

                // Seeded products have no consolidated records to compare with.
                List<InventoryClosureValue> previous = null;
                // previous stays null for a seeded product or when no year was reopened, and
                // becomes an empty list when the year is reopened but the product has no
                // consolidated record.
                if (!seeded && spared != null && !spared.TryGetValue(id, out previous))
                    previous = new List<InventoryClosureValue>();

                var ctx = new ProductValuationContext(id, rows, openings, previous, productFirstMonth, firstValuedMonth, lastMonth, settings, mode, seeded);

                DescribeProduct(ctx.Result, productsById);
                Valuate(ctx, mode);
                ctx.SummarizeActivity();

                // A product is kept only if it produced monthly figures, per-movement values or
                // errors; it is counted in the progress either way.
                if (ctx.Result.MonthlyValues.Count > 0 || ctx.Result.ValuePerUnitByMovementId.Count > 0 || ctx.Result.HasErrors)
                    result.Products.Add(ctx.Result);

                reporter.ReportProduct(id);
            }

            // Deposit codes and descriptions are filled in once, for the kept products only.
            DescribeDeposits(dbContext, result);

            result.Elapsed = reporter.Elapsed;
            reporter.ReportCompleted();

            // With throwOnError the whole result travels inside the exception; otherwise the
            // caller has to check HasErrors.
            if (throwOnError && result.HasErrors)
                throw new WarehouseValuationException($"{result.FailedProductCount} articles out of {result.ProductCount} ended in error, {result.ErrorCount} errors in total. First one: {result.Errors[0]}", result);

            return result;
        }

        /// <summary>
        /// Takes, for every product and deposit, the record of the lowest valuation mode held at the given
        /// month, and warns when the modes hold different figures.
        /// </summary>
        static List<InventoryClosureValue> SeedOpeningValues(ErpDatabaseContainer dbContext, int? productGroupId, int? productId, int? productCategoryId, DateTime openingsMonth, ValuationResult result)
        {
            var records = ValuationDataProvider.GetAnyModeValues(dbContext, productGroupId, productId, productCategoryId, openingsMonth);
            var openings = new List<InventoryClosureValue>();
            var disagreements = 0;
            // One group per product and deposit pair, joined into a string key.
            foreach (var group in records.GroupBy(c => c.ProductId + "|" + c.DepositId))
            {
                // Lowest mode first; a record without a mode sorts as the default value.
                var orderedRecords = group.OrderBy(c => c.ValuationMode.GetValueOrDefault()).ToList();

                // A pair counts once as a disagreement if any record differs from the lowest in
                // quantity or value; the lowest record is used all the same.
                if (orderedRecords.Count > 1 && orderedRecords.Exists(c => c.Quantity != orderedRecords[0].Quantity || c.Value != orderedRecords[0].Value))
                    disagreements++;

                openings.Add(orderedRecords[0]);
            }

            if (disagreements > 0)
                result.AddWarning($"{disagreements} stocks of {openingsMonth:yyyy-MM} are held with different figures by the modes already in use: the lowest mode is the one the new mode starts from.");

            return openings;
        }

        static void DescribeProduct(ProductValuationResult product, Dictionary<int, global::ERP.Database.Product> productsById)
        {
            // A product whose entity was not loaded keeps its result without descriptions.
            if (!productsById.TryGetValue(product.ProductId, out var entity))
                return;

            product.Code = entity.Code;
            product.ExternalCode = entity.ExternalCode;
            product.Description1 = entity.Description1;
            product.Description2 = entity.Description2;
            product.Description3 = entity.Description3;
            // Quantities of a product are rounded to the decimals of its product group.
            product.QuantityDecimals = entity.ProductGroup.DecimalsNumber;
        }

        static void DescribeDeposits(ErpDatabaseContainer dbContext, ValuationResult result)
        {
            if (result.Products.Count == 0)
                return;

            // Deposit ids from the openings, monthly figures and pre-closure figures of every kept
            // product are collected without duplicates, so the deposits are read in one query.
            var depositIds = new List<int>();
            foreach (var product in result.Products)
            {
                AddDepositIds(depositIds, product.OpeningValues);
                AddDepositIds(depositIds, product.MonthlyValues);
                AddDepositIds(depositIds, product.PreClosureMonthlyValues);
            }

            if (depositIds.Count == 0)
                return;

            var depositsById = ValuationDataProvider.GetDeposits(dbContext, depositIds);
            foreach (var product in result.Products)
            {
                DescribeDeposits(product.OpeningValues, depositsById);
                DescribeDeposits(product.MonthlyValues, depositsById);
                DescribeDeposits(product.PreClosureMonthlyValues, depositsById);
            }
        }

        static void AddDepositIds(List<int> depositIds, IEnumerable<MonthlyValue> values)
        {
            foreach (var value in values)
                if (value.DepositId != null && !depositIds.Contains(value.DepositId.Value))
                    depositIds.Add(value.DepositId.Value);
        }

        static void DescribeDeposits(IEnumerable<MonthlyValue> values, Dictionary<int, Deposit> depositsById)
        {
            // Values whose deposit is missing or was not found keep their code and description
            // unset.
            foreach (var value in values)
                if (value.DepositId != null && depositsById.TryGetValue(value.DepositId.Value, out var deposit))
                {
                    value.DepositCode = deposit.Code;
                    value.DepositDescription = deposit.Description;
                }
        }

        static void Valuate(ProductValuationContext ctx, WarehouseValuationMode mode)
        {
            // The three average modes share one valuator and the two price modes another. Any
            // other mode throws here, on the first product, after all data has been loaded.
            switch (mode)
            {
                case WarehouseValuationMode.WeightedAverageMonthly:
                case WarehouseValuationMode.DailyLoadAverage:
                case WarehouseValuationMode.WeightedAverageAnnual:
                    WeightedAverageValuator.Run(ctx, mode);
                    break;
                case WarehouseValuationMode.LastPurchase:
                case WarehouseValuationMode.AveragePurchase:
                    PriceBasedValuator.Run(ctx, mode);
                    break;
                default:
                    throw new NotSupportedException($"Unsupported valuation mode: {mode}");
            }
        }

        /// <summary>
        /// Warns about movements dated after the warehouse closure but still inside the closed month:
        /// the closing record of that month already includes them.
        /// </summary>
        static void WarnOnStrayMovements(List<ValuationMovementRow> rows, DateTime closure, DateTime firstOpenMonth, ValuationResult result)
        {
            // A movement counts if it falls after the closure instant but on a day before the
            // first open month: with closure 2023-06-28, a movement on 2023-06-29 counts and one
            // on 2023-07-01 does not.
            var stray = rows.FindAll(r => r.FiscalDate > closure && r.FiscalDate.Date < firstOpenMonth).Count;
            if (stray > 0)
                result.AddWarning($"{stray} movements are dated after the warehouse closure of {closure:yyyy-MM-dd} but still inside the closed month: they are ignored because the closing record of that month already includes them.");
        }

        static DateTime ResolveLastMonth(List<ValuationMovementRow> rows, DateTime firstMonth)
        {
            // With no movements, the first month stands in for the last movement date.
            var lastMovementMonth = rows.Count > 0 ? rows.Max(r => r.FiscalDate.Date) : firstMonth;
            // The later of the last movement date and today is taken, then cut to its month: last
            // movement 2024-05-20 and today 2024-03-10 give 2024-05-01.
            var today = FirstDayOfMonth(lastMovementMonth > DateTime.Today ? lastMovementMonth : DateTime.Today);
            return today < firstMonth ? firstMonth : today;
        }

        static DateTime FirstDayOfMonth(DateTime date)
        {
            return new DateTime(date.Year, date.Month, 1);
        }
    }
}
