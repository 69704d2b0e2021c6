/*
 * Answers series questions against the currently selected connection string, opening a short-lived
 * context per call unless one is passed in. Series existence is cached after its first query,
 * iteration hands each non-deleted series to a callback, and compatibility requires a non-deleted
 * customer-series link.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using Infralution.Localization.Wpf;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Domain.Helpers
{
    public static class SeriesHelpers
    {
        /// <summary>
        /// Null until HasSeries first queries the database; nothing in this class clears it
        /// afterwards.
        /// </summary>
        private static bool? _hasSeries = null;
        public static bool HasSeries
        {
            get
            {
                if (_hasSeries == null)
                {
                    using (var dbContext = new ErpDatabaseContainer( DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _hasSeries = dbContext.Series.Any(x => !x.IsDeleted);
                    }

                }
                return _hasSeries.Value;
            }
        }

        public static void IterateSeries(Action<Series> action)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // ToList ends the query before any callback runs, and every callback still runs
                // inside the open context.
                var serieses = dbContext.Series.Where(x => !x.IsDeleted).ToList();
                foreach (var series in serieses)
                {
                    action(series);
                }
            }
        }

        public static bool IsSeriesCompatible(int targetSeriesId, int customerId)
        {
            // The int? cast can never be null, so only a zero id returns false here, without
            // opening a context.
            if (((int?)targetSeriesId).IsNullOrZero() || ((int?)customerId).IsNullOrZero())
            {
                return false;
            }

            using ( var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return IsSeriesCompatible(dbContext, targetSeriesId, customerId);
            }

        }

        public static bool IsSeriesCompatible(ErpDatabaseContainer dbContext, int targetSeriesId, int customerId)
        {
            if (((int?)targetSeriesId).IsNullOrZero() || ((int?)customerId).IsNullOrZero())
            {
                return false;
            }


            // For example, customer 7 and series 3 match only if a non-deleted CustomerSeries row
            // pairs them.
            return dbContext.CustomerSeries.Any(x => !x.IsDeleted && x.CustomerId == customerId && x.SeriesId == targetSeriesId);
        }
    }
}
