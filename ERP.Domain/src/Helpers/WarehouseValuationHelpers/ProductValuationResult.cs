using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ERP.Database;
using Newtonsoft.Json;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Holds the valuation results for a single article.
    /// </summary>
    public class ProductValuationResult
    {
        /// <summary>
        /// Column of the monthly table that holds the month in <c>MMMM yyyy</c> format.
        /// </summary>
        private const String MonthColumn = "Mese";

        /// <summary>
        /// Column of the monthly table that totals the article over all the deposits.
        /// </summary>
        private const String TotalHeader = "Totale";

        /// <summary>
        /// Gets or sets the database id of the article.
        /// </summary>
        public Int32 ProductId { get; set; }

        public String Code { get; set; }

        public String ExternalCode { get; set; }

        public String Description1 { get; set; }

        public String Description2 { get; set; }

        public String Description3 { get; set; }

        /// <summary>
        /// Gets or sets the number of decimal places used by the article quantities.
        /// </summary>
        public Int32 QuantityDecimals { get; set; }

        /// <summary>
        /// Gets or sets the recomputed values of the monthly opening balances.
        /// </summary>
        public List<MonthlyValue> OpeningValues { get; set; }

        /// <summary>
        /// Gets or sets the recomputed monthly values, identified by year, month and deposit.
        /// </summary>
        public List<MonthlyValue> MonthlyValues { get; set; }

        /// <summary>
        /// Gets or sets the value per unit associated with each movement id.
        /// </summary>
        public Dictionary<Int32, Decimal> ValuePerUnitByMovementId { get; set; }

        /// <summary>
        /// Gets or sets the detail of the movements used to recompute the values.
        /// </summary>
        public List<ValuationMovementDetail> Movements { get; set; }

        /// <summary>
        /// Gets or sets the recomputed monthly values of the months before the inventory closure.
        /// </summary>
        public List<MonthlyValue> PreClosureMonthlyValues { get; set; }

        /// <summary>
        /// Gets or sets the errors raised while valuing the article.
        /// </summary>
        public List<ValuationMessage> Errors { get; set; }

        /// <summary>
        /// Gets or sets the warnings raised while valuing the article.
        /// </summary>
        public List<ValuationMessage> Warnings { get; set; }

        /// <summary>
        /// Gets every message raised for the article, errors and warnings.
        /// </summary>
        public List<ValuationMessage> Messages
        {
            // Errors come first and warnings after, each list in the order its messages were
            // added; a new list is built on every read.
            get { return Errors.Concat(Warnings).ToList(); }
        }

        /// <summary>
        /// True as soon as one error has been recorded; a run with any article in error refuses to
        /// write its values.
        /// </summary>
        public Boolean HasErrors
        {
            get { return Errors.Count > 0; }
        }

        public Boolean HasWarnings
        {
            get { return Warnings.Count > 0; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the article has at least one movement.
        /// </summary>
        public Boolean HasMovements { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the article is stocked in some deposit.
        /// </summary>
        public Boolean HasStock { get; set; }

        /// <summary>
        /// Gets a value indicating whether the article had any movement or any stock.
        /// </summary>
        public Boolean IsMovedOrStocked
        {
            get { return HasMovements || HasStock; }
        }

        /// <summary>
        /// Every collection starts empty and never null, so the sums, counts and tables below work
        /// on an article that was never valued.
        /// </summary>
        public ProductValuationResult()
        {
            this.OpeningValues = new List<MonthlyValue>();
            this.MonthlyValues = new List<MonthlyValue>();
            this.PreClosureMonthlyValues = new List<MonthlyValue>();
            this.ValuePerUnitByMovementId = new Dictionary<Int32, Decimal>();
            this.Movements = new List<ValuationMovementDetail>();
            this.Errors = new List<ValuationMessage>();
            this.Warnings = new List<ValuationMessage>();
        }

        /// <summary>
        /// Records an error raised while valuing the article.
        /// </summary>
        /// <param name="depositId">The deposit the error refers to.</param>
        /// <param name="date">The date the error refers to.</param>
        /// <param name="message">The message.</param>
        public void AddError(Int32 depositId, DateTime date, String message)
        {
            this.AddError(new ValuationMessage
            {
                DepositId = depositId,
                Date = date,
                Message = message
            });
        }

        /// <summary>
        /// Records an already built error and links it to this article.
        /// </summary>
        /// <param name="error">The error.</param>
        public void AddError(ValuationMessage error)
        {
            // Severity, owner and id are overwritten whatever the caller set, so an error built
            // elsewhere always counts against this article.
            error.Severity = ValuationSeverity.Error;
            error.Product = this;
            error.ProductId = this.ProductId;

            this.Errors.Add(error);
        }

        /// <summary>
        /// Warnings carry no deposit or date, unlike errors.
        /// </summary>
        public void AddWarning(String message)
        {
            this.Warnings.Add(new ValuationMessage
            {
                Severity = ValuationSeverity.Warning,
                Product = this,
                ProductId = this.ProductId,
                Message = message
            });
        }

        /// <summary>
        /// Formats a quantity with the article's own number of decimal places.
        /// </summary>
        /// <param name="quantity">The quantity.</param>
        /// <returns>The formatted quantity.</returns>
        public String FormatQuantity(Decimal quantity)
        {
            // With QuantityDecimals 3, 1234.5 gives "1,234.500" under an English culture;
            // separators follow the current culture.
            return quantity.ToString("N" + this.QuantityDecimals.ToString());
        }

        /// <summary>
        /// Formats a value with the fixed value decimal places.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The formatted value.</returns>
        public String FormatValue(Decimal value)
        {
            return value.ToString("N" + WarehouseValuationSettings.DefaultValueDecimals.ToString());
        }

        /// <summary>
        /// Gets the total initial quantity of the article.
        /// </summary>
        public Decimal StartingQuantity
        {
            get { return SumQuantity(this.StartingRecords()); }
        }

        /// <summary>
        /// Gets the total initial value of the article.
        /// </summary>
        public Decimal StartingValue
        {
            get { return SumValue(this.StartingRecords()); }
        }

        /// <summary>
        /// Gets the total quantity of the article at the last valued month.
        /// </summary>
        public Decimal EndingQuantity
        {
            get { return SumQuantity(LastMonthRecords(this.MonthlyValues)); }
        }

        /// <summary>
        /// Gets the total value of the article at the last valued month.
        /// </summary>
        public Decimal EndingValue
        {
            get { return SumValue(LastMonthRecords(this.MonthlyValues)); }
        }

        /// <summary>
        /// Builds a table with one row per month, one columns group per deposit, and a totals row.
        /// </summary>
        /// <returns>The table.</returns>
        public DataTable ToMonthlyDetail()
        {
            var table = new DataTable("MonthlyDetail");

            table.Columns.Add(MonthColumn, typeof(String));

            /*
             * A deposit is only a column when the article had some stock in it for that
             * month. The columns are discovered first, then the rows are filled.
             */
            var openMonths = new HashSet<Int32>(this.MonthlyValues.Select(m => MonthIndex(m)));
            // Month index is year * 12 + month, matching MonthIndex, e.g. March 2024 gives 24291;
            // only movements within a valued month keep a deposit visible.
            var movedDeposits = new HashSet<Int32>(this.Movements.Where(d => openMonths.Contains(d.Date.Year * 12 + d.Date.Month)).Select(d => d.DepositId));

            // A deposit with zero quantity and zero value in every month still gets a column when
            // it was moved in a valued month; records without a deposit never get one.
            var records = this.MonthlyValues.Where(m => m.DepositId.HasValue && (QuantityOf(m) != 0M || ValueOf(m) != 0M || movedDeposits.Contains(m.DepositId.Value))).ToList();

            // Columns follow the alphabetical order of the deposit names, taken from each
            // deposit's first record.
            var depositIds = records.GroupBy(m => m.DepositId.Value).OrderBy(g => DepositName(g.First())).Select(g => g.Key).ToList();

            /*
             * Column headers are the deposit names, and nothing of the table's own: a
             * deposit called "Mese" or "Totale" must not fall onto one of the fixed
             * columns, and two deposits must not end up in the same column.
             */
            var columnNameByDepositId = BuildDepositHeaders(depositIds, records);

            // Every header is unique, so adding the columns cannot throw for a duplicate name.
            foreach (var depositId in depositIds)
            {
                table.Columns.Add(columnNameByDepositId[depositId], typeof(String));
            }

            table.Columns.Add(TotalHeader, typeof(String));

            // Months are sorted by index, so January follows the December of the year before.
            foreach (var month in this.MonthlyValues.GroupBy(m => MonthIndex(m)).OrderBy(g => g.Key))
            {
                var monthRecords = month.ToList();

                var row = table.NewRow();

                // The month name follows the current culture.
                row[MonthColumn] = MonthStart(monthRecords[0]).ToString("MMMM yyyy");

                foreach (var depositId in depositIds)
                {
                    var depositRecords = monthRecords.Where(m => m.DepositId == depositId).ToList();

                    // A deposit without a record in this month leaves its cell as DBNull rather
                    // than a zero cell.
                    if (depositRecords.Count == 0)
                    {
                        continue;
                    }

                    row[columnNameByDepositId[depositId]] = FormatCell(depositRecords);
                }

                // The total sums every record of the month, those without a deposit or with no
                // column too, so it can differ from the sum of the shown cells.
                row[TotalHeader] = FormatCell(monthRecords);

                table.Rows.Add(row);
            }

            return table;
        }

        private String FormatCell(List<MonthlyValue> records)
        {
            // Example: 12.5 units worth 340.2 give "12.50 (340.20)" with two decimals each.
            return String.Format("{0} ({1})", this.FormatQuantity(SumQuantity(records)), this.FormatValue(SumValue(records)));
        }

        /// <summary>
        /// Builds the column header of each deposit from its name.
        ///
        /// Two deposits keeping the same name would otherwise be the same table column,
        /// whose rows would hold a mix of their values, so every clash is disambiguated
        /// with the deposit's code, or its id when even the code is no use.
        /// </summary>
        private static Dictionary<Int32, String> BuildDepositHeaders(List<Int32> depositIds, List<MonthlyValue> records)
        {
            var headerByDepositId = new Dictionary<Int32, String>();
            // DataTable column names ignore case, so "totale" would still clash with "Totale"; the
            // fixed headers are reserved up front.
            var usedHeaders = new HashSet<String>(StringComparer.OrdinalIgnoreCase) { MonthColumn, TotalHeader };

            foreach (var depositId in depositIds)
            {
                var record = records.First(m => m.DepositId == depositId);

                var header = ColumnSafe(DepositName(record));

                if (usedHeaders.Contains(header))
                {
                    // A blank code falls back to the id only when it is null; an empty code leaves
                    // the header as the bare name, which the numbering below then resolves.
                    header = ColumnSafe(DepositName(record) + " " + (record.DepositCode ?? depositId.ToString()));
                }

                var candidate = header;

                var suffix = 2;

                // Numbering starts at 2: a third "Main" becomes "Main 2", a fourth "Main 3".
                while (usedHeaders.Contains(candidate))
                {
                    candidate = header + " " + suffix.ToString();
                    suffix++;
                }

                usedHeaders.Add(candidate);
                headerByDepositId[depositId] = candidate;
            }

            return headerByDepositId;
        }

        /// <summary>
        /// Removes the characters a column name must not contain.
        /// </summary>
        private static String ColumnSafe(String header)
        {
            // Trimmed names can come out empty; such a header is still made unique by the
            // numbering above.
            return header.Replace('.', '-').Replace('/', '-').Replace('[', '(').Replace(']', ')').Trim();
        }

        /// <summary>
        /// Gets the records the starting balances are taken from: the last month before
        /// the inventory closure when there is one, otherwise the opening values.
        /// </summary>
        private List<MonthlyValue> StartingRecords()
        {
            // The last month before closure wins over the opening values whenever it exists, even
            // if the opening values are filled too.
            if (this.PreClosureMonthlyValues.Count > 0)
            {
                return LastMonthRecords(this.PreClosureMonthlyValues);
            }

            return this.OpeningValues;
        }

        /// <summary>
        /// Keeps only the records of the latest month of the given records.
        /// </summary>
        private static List<MonthlyValue> LastMonthRecords(List<MonthlyValue> records)
        {
            // An empty list is returned as it is, so its sums are zero.
            if (records.Count == 0)
            {
                return records;
            }

            var lastMonth = records.Max(m => MonthIndex(m));

            return records.Where(m => MonthIndex(m) == lastMonth).ToList();
        }

        /// <summary>
        /// Gets a comparable index of the month of a monthly value.
        /// </summary>
        private static Int32 MonthIndex(MonthlyValue monthlyValue)
        {
            // Missing year or month count as zero, sorting such records before every real month.
            return ((Int32?)monthlyValue.Year ?? 0) * 12 + ((Int32?)monthlyValue.Month ?? 0);
        }

        /// <summary>
        /// Gets the first day of the month of a monthly value.
        /// </summary>
        private static DateTime MonthStart(MonthlyValue monthlyValue)
        {
            // Missing parts default to 1, giving January of year 1 rather than throwing.
            return new DateTime((Int32?)monthlyValue.Year ?? 1, (Int32?)monthlyValue.Month ?? 1, 1);
        }

        private static Decimal QuantityOf(MonthlyValue monthlyValue)
        {
            return monthlyValue.Quantity ?? Decimal.Zero;
        }

        private static Decimal ValueOf(MonthlyValue monthlyValue)
        {
            return monthlyValue.Value ?? Decimal.Zero;
        }

        private static Decimal SumQuantity(List<MonthlyValue> records)
        {
            return records.Sum(m => QuantityOf(m));
        }

        private static Decimal SumValue(List<MonthlyValue> records)
        {
            return records.Sum(m => ValueOf(m));
        }

        private static String DepositName(MonthlyValue monthlyValue)
        {
            // Name falls back to description, then code, then id, and is empty only when all three
            // are missing.
            if (!String.IsNullOrWhiteSpace(monthlyValue.DepositDescription))
            {
                return monthlyValue.DepositDescription;
            }

            if (!String.IsNullOrWhiteSpace(monthlyValue.DepositCode))
            {
                return monthlyValue.DepositCode;
            }

            return monthlyValue.DepositId.HasValue ? monthlyValue.DepositId.Value.ToString() : String.Empty;
        }
    }
}
