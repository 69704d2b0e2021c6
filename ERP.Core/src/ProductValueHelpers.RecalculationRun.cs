/*
 * Recalculates monthly stock values for products touched since the date held in the
 * "LastProductsValues" setting. Do reads that date and selects matching product ids. For each id
 * it clears that product's monthly values after that date's month, then hands the product to the
 * calculation chosen by its group's value method. The callbacks report the total count, the start
 * of each product and each product's outcome.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core
{
    public static partial class ProductValueHelpers
    {
        /// <summary>
        /// firstCallBack fires once with the product count; secondCallBack fires before each
        /// product and thirdCallBack after it; firstValueModeCallBack is only passed on to the
        /// calculations.
        /// </summary>
        public static async Task Do(int? productCategoryId, int? productGroupId, int? paramProductId, Action<int> firstCallBack, Action secondCallBack, Action<bool> thirdCallBack, Action firstValueModeCallBack, CancellationToken cancellationToken)
        {
            DateTime lastDate;

            using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstAsync throws if no matching setting exists, so the run needs this setting
                // to be present.
                var setting = await context.Settings.FirstAsync(x => x.Name == "LastProductsValues" && x.SettingCategory.Name == "DepositInformations", cancellationToken);

                lastDate = Convert.ToDateTime(setting.Value);
            }

            // Integer days divided by a double gives a fractional month count, e.g. 61 days gives
            // 61 / 30.4375 ≈ 2.004.
            var monthsDif = DateTime.Today.Date.Subtract(lastDate).Days / 30.4375;

            List<int> productIds;
            using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // A transaction row counts when its IssueDate is after lastDate, or when IssueDate
                // is null and its DocumentDate is after lastDate; products with any undeleted
                // monthly value are included regardless of dates.
                var products = context.Products
                    .Where(
                        x =>
                            !x.IsDeleted && x.ProductGroup.ValueMethodId != null &&
                            (x.ProductTransactionRows.Any(xx => !xx.IsDeleted && xx.ProductTransaction.TransactionType.ValueModeId != null && (xx.ProductTransaction.IssueDate != null && xx.ProductTransaction.IssueDate > lastDate || xx.ProductTransaction.IssueDate == null && xx.ProductTransaction.DocumentDate > lastDate)) ||
                                 x.MonthlyValues.Any(xx => !xx.IsDeleted)
                            ));

                // Each optional filter is added only when IsNullOrZero is false for its argument,
                // and the added filters combine with AND.
                if (!productCategoryId.IsNullOrZero())
                {
                    products = products.Where(x => x.ProductCategoryId == productCategoryId);
                }

                if (!productGroupId.IsNullOrZero())
                {
                    products = products.Where(x => x.ProductGroupId == productGroupId);
                }

                if (!paramProductId.IsNullOrZero())
                {
                    products = products.Where(x => x.Id == paramProductId);
                }

                // The count is a separate query run before the ids are loaded.
                firstCallBack?.Invoke(products.Count());

                // Only ids are kept, ordered by Code, so products are processed in code order and
                // this context can be disposed before the loop.
                productIds = await products
                    .AsNoTracking()
                    .OrderBy(x => x.Code)
                    .Select(x => x.Id)
                    .ToListAsync(cancellationToken);
            }

            foreach (var productId in productIds)
            {
                await RemoveDeletedMonthlyValues(productId, cancellationToken);

                secondCallBack?.Invoke();

                bool result;
                // A new context for each product stops tracked entities from building up across
                // the loop.
                using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Removes values later than lastDate's month. With lastDate in month 5 of year
                    // Y, months 6 to 12 of Y and every month of later years go, and month 5 stays.
                    // Saving first means the calculation starts from that cleared range.
                    context.MonthlyValues.RemoveRange(context.MonthlyValues.Where(x => !x.IsDeleted && x.ProductId == productId && (x.Year > lastDate.Year || (x.Year == lastDate.Year && x.Month > lastDate.Month))));
                    await context.SaveChangesAsync();

                    var product = await context.Products.Include(x => x.ProductGroup).Where(x => x.Id == productId).AsNoTracking().FirstAsync(cancellationToken);

                    if (product.ProductGroup.ValueMethodId == ProductGroupModel.ValueMethodDailyAverageStockValueId)
                    {
                        result = await DailyAverageStockValueCase(context, product, lastDate, monthsDif, firstValueModeCallBack, cancellationToken);
                    }
                    else if (product.ProductGroup.ValueMethodId == ProductGroupModel.ValueMethodMonthlyWeightedAverageValueId)
                    {
                        result = await MonthlyWeightedAverageValue(context, product, lastDate, monthsDif, firstValueModeCallBack, cancellationToken);

                    }
                    else if (product.ProductGroup.ValueMethodId == ProductGroupModel.ValueMethodYearlyWeightedAverageValueId)
                    {
                        result = await YearlyWeightedAverageValue(context, product, lastDate, monthsDif, firstValueModeCallBack, cancellationToken);
                    }
                    else if (product.ProductGroup.ValueMethodId == ProductGroupModel.ValueMethodOnTimeAverageStockValueId)
                    {
                        result = await OnTimeAverageStockValueCase(context, product, lastDate, monthsDif, firstValueModeCallBack, cancellationToken);
                    }
                    else
                    {
                        // A group whose value method matches none of the four known ids reports
                        // false.
                        result = false;
                    }

                    thirdCallBack?.Invoke(result);
                }
            }
        }
    }
}
