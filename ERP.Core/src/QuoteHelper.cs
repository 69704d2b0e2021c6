using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core
{
    /// <summary>
    /// Builds quotes and quote rows from saved estimates, and the dates and currency a quote takes.
    /// </summary>
    public static class QuoteHelper
    {
        /// <summary>
        /// A quote holds as long as the exchange rate of its currency it was priced at: the
        /// expiration date is the validity date of the currency's latest rate on or before the
        /// quote date, and the notice the days from the quote date to it. Nulls when the currency
        /// has no such rate.
        /// </summary>
        public static (int? noticeDate, DateTime? expirationDate) CalculateNoticeAndExpirationDates(DateTime date, int? currencyId)
        {
            if (!currencyId.HasValue)
            {
                return (null, null);
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var exchangeRate = dbContext.ExchangeRates
                    .Where(x => !x.IsDeleted && x.CurrencyId == currencyId && DbFunctions.TruncateTime(x.Date) <= DbFunctions.TruncateTime(date))
                    .OrderByDescending(x => x.Date)
                    .FirstOrDefault();
                if (exchangeRate == null || exchangeRate.ValidDate.Date < date.Date)
                {
                    return (null, null);
                }

                return ((exchangeRate.ValidDate.Date - date.Date).Days, exchangeRate.ValidDate.Date);
            }
        }

        /// <summary>
        /// New quotes (not saved) of the estimates given, one per customer and series, each row
        /// priced at its estimate's price.
        /// </summary>
        public static List<Quote> BuildQuotesFromEstimates(ErpDatabaseContainer dbContext, List<int> estimateIds)
        {
            var estimates = dbContext.Estimates.Where(x => estimateIds.Contains(x.Id) && !x.IsDeleted).ToList();
            return estimates
                .GroupBy(x => new { x.CustomerId, x.SeriesId })
                .Select(x => QuoteModel.EstimateToQuote(x.Select(y => new EstimateModel(y)).ToList()).Entity)
                .ToList();
        }

        /// <summary>
        /// The quote row of a saved estimate (its BOM's product, quantity, destination and price);
        /// null when the estimate or its product is missing.
        /// </summary>
        public static QuoteRow BuildQuoteRowFromEstimate(ErpDatabaseContainer dbContext, int estimateId)
        {
            var estimate = dbContext.Estimates.FirstOrDefault(x => x.Id == estimateId && !x.IsDeleted);
            if (estimate == null)
            {
                return null;
            }

            var product = dbContext.Boms.Where(x => x.Id == estimate.BomId).Select(x => x.Product).FirstOrDefault();
            if (product == null)
            {
                return null;
            }

            return new QuoteRow
            {
                EstimateId = estimate.Id,
                ProductId = product.Id,
                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,
                Quantity = estimate.Quantity,
                DestinationId = estimate.DestinationId,
                Discount1 = 0,
                Discount2 = 0,
                Price = new EstimateModel(estimate).GetPrice(dbContext),
                IsClosed = false
            };
        }

        /// <summary>
        /// The currency and exchange rate of a quote of an estimate: the estimate's alternative
        /// currency at its rate, else the default currency at its latest rate (0 without one, as a
        /// quote stores it).
        /// </summary>
        public static Tuple<int?, decimal?> GetQuoteCurrencyFrom(ErpDatabaseContainer dbContext, int? alternativeCurrencyId, decimal? alternativeCurrencyExchangeRateValue)
        {
            var currencyId = alternativeCurrencyId ?? dbContext.Currencies.Where(x => x.IsDefault && !x.IsDeleted).Select(x => (int?)x.Id).FirstOrDefault();
            if (alternativeCurrencyId.HasValue && alternativeCurrencyExchangeRateValue.HasValue)
            {
                return Tuple.Create(currencyId, alternativeCurrencyExchangeRateValue);
            }

            var exchangeRateValue = dbContext.ExchangeRates.Where(x => !x.IsDeleted && x.CurrencyId == currencyId).OrderByDescending(x => x.Date)
                .Select(x => (decimal?)x.ExchangeRateValue).FirstOrDefault() ?? 0;
            return Tuple.Create(currencyId, (decimal?)exchangeRateValue);
        }
    }
}
