using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Domain.Components.NotificationAlert;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static ERP.Domain.DatabaseContextManager;
using Notification.Wpf;

namespace ERP.Core.Components.ProductsValues
{
    public static class ProductsValues
    {
        /// <summary>
        /// Opens a new context on every read, so each call queries the settings again.
        /// </summary>
        public static DateTime LastDate
        {
            get
            {
                using (var dbDatabase = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return GetLastDate(dbDatabase);
                }
            }
        }

        /// <summary>
        /// Any failure, including a missing setting or an unparseable value, is reported and falls
        /// back to today, which makes every date up to today count as blocked.
        /// </summary>
        public static DateTime GetLastDate(ErpDatabaseContainer dbContext)
        {
            try
            {
                var val = dbContext.Settings.First(x => x.Name == "LastProductsValues" && x.SettingCategory.Name == "DepositInformations").Value;
                return Convert.ToDateTime(val);
            }
            catch (Exception)
            {
                NotificationAlertManager.Send(Core.Properties.Resources.Entities_Default_Properties_Error_Label
                    , "Error in LastDate configuration", NotificationType.Error, "");
                return DateTime.Today;
            }
        }

        /// <summary>
        /// Dates on or before the last closed values date are blocked; the boundary day itself is
        /// blocked.
        /// </summary>
        public static bool IsDateBlocked(DateTime date)
        {
            return date <= LastDate;
        }

        /// <summary>
        /// Determines the initial stock value existence for a given product based on a specific date.
        /// </summary>
        /// <param name="product">The product for which to get the stock value existence.</param>
        /// <param name="newFirstDate">The date from which the initial stock value existence is calculated.</param>
        /// <returns>The initial stock value existence for the specified product and date.</returns>
        public static decimal StartingProductStockValueExistence(Product product, DateTime? newFirstDate)
        {
            //if the date is null, this means that there are no initial dates defined
            if (!newFirstDate.HasValue) return decimal.Zero;

            //modify the date to get only the values of the previous month
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            dbContext.Configuration.LazyLoadingEnabled = false;

            // Moves to the last day of the month before the start date, e.g. 15 March 2024 gives
            // 29 February 2024.
            var previousMonth = newFirstDate.HasValue ? newFirstDate.GetValueOrDefault() : DateTime.Today;
            previousMonth = previousMonth.AddMonths(-1);
            previousMonth = new DateTime(previousMonth.Year, previousMonth.Month, DateTime.DaysInMonth(previousMonth.Year, previousMonth.Month));

            // Only the closing value of that one month is used; an earlier month is never
            // searched.
            var monthlyValue = dbContext.MonthlyValues
                .FirstOrDefault(x => x.ProductId == product.Id && x.Month == previousMonth.Month && x.Year == previousMonth.Year && !x.IsDeleted);

            //if there are no monthly values defined it is not possible to calculate initial stock existence
            if (monthlyValue == null) return decimal.Zero;

            var initialStockExistence = monthlyValue.Value.GetValueOrDefault();

            // Takes rows dated strictly after the closing day and strictly before the start date,
            // using the issue date when set and the document date otherwise.
            var rows = dbContext.ProductTransactionRows
                .Include("ProductTransaction.TransactionType")
                .Where(x => !x.IsDeleted && x.ProductId == product.Id)
                .Where(x => ((x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate.Value < newFirstDate) ||
                         (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate < newFirstDate)) &&
                         ((x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate.Value > previousMonth) ||
                         (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate > previousMonth))
                ).AsNoTracking().ToList();

            // Positive adjustments and loads add to the closing value; every other row, including
            // negative adjustments, subtracts.
            foreach (var row in rows)
            {
                //validate if row is adjustment or load
                if (row.ProductTransaction.TransactionType.ValueModeId == DynaTransactionTypeModel.AdjustmentValueModeId && row.MainQuantity > 0 ||
                    row.ProductTransaction.TransactionType.ValueModeId == DynaTransactionTypeModel.LoadValueModeId)
                {
                    initialStockExistence += ProductValueUtilsViewModel.GetRowStockAmount(row);
                }
                else
                {
                    initialStockExistence -= ProductValueUtilsViewModel.GetRowStockAmount(row);
                }
            }

            return initialStockExistence;
        }

        /// <summary>
        /// Calculates partial product stock values within a specified date range.
        /// </summary>
        /// <param name="product">The product for which stock values are calculated.</param>
        /// <param name="newFirstDate">The start date of the date range.</param>
        /// <param name="newLastDate">The end date of the date range.</param>
        /// <param name="loadsOnly">Indicates whether to consider only load rows.</param>
        /// <returns>The partial product stock values within the specified date range.</returns>
        public static decimal PartialProductStockValues(Product product, DateTime? newFirstDate, DateTime? newLastDate, bool loadsOnly)
        {
            // Rows without a value mode are excluded in the query, so they never count either way.
            using var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            //unload unnecessary navigation properties
            dbContext.Configuration.LazyLoadingEnabled = false;

            var rows = dbContext.ProductTransactionRows
                .Include("ProductTransaction.TransactionType")
                .Where(x => !x.IsDeleted && x.ProductId == product.Id &&
                            x.ProductTransaction.TransactionType.ValueModeId != null).AsNoTracking().ToList();

            // Checked after the query, so a missing start date still loads all rows before
            // returning zero.
            if (!newFirstDate.HasValue) return decimal.Zero;

            //filtering the rows according to the dates and the stock mode
            rows = rows.Where(x => ((x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate.Value >= newFirstDate) ||
                              (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate >= newFirstDate)))
                    .ToList();

            if (newLastDate.HasValue)
            {
                rows = rows.Where(x => ((x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate.Value <= newLastDate) ||
                              (x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= newLastDate)))
                         .ToList();
            }

            decimal partialStockValue = default;

            foreach (var row in rows)
            {
                // Uses the same load test as the starting value: loadsOnly sums positive
                // adjustments and loads, otherwise it sums all remaining rows.
                if ((loadsOnly && (row.ProductTransaction.TransactionType.ValueModeId == DynaTransactionTypeModel.AdjustmentValueModeId && row.MainQuantity > 0 || row.ProductTransaction.TransactionType.ValueModeId == DynaTransactionTypeModel.LoadValueModeId)) ||
                    (!loadsOnly && !(row.ProductTransaction.TransactionType.ValueModeId == DynaTransactionTypeModel.AdjustmentValueModeId && row.MainQuantity > 0 || row.ProductTransaction.TransactionType.ValueModeId == DynaTransactionTypeModel.LoadValueModeId)))
                {
                    partialStockValue += ProductValueUtilsViewModel.GetRowStockAmount(row);
                }
            }

            // The sum is returned without sign, so a net negative total reads the same as a
            // positive one.
            return Math.Abs(partialStockValue);
        }
    }
}
