using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Holds the outcome of a whole valuation run.
    /// </summary>
    public class ValuationResult
    {
        /// <summary>
        /// Gets or sets the mode the run was executed in.
        /// </summary>
        public WarehouseValuationMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the month of the inventory closure.
        /// </summary>
        public DateTime InventoryClosure { get; set; }

        /// <summary>
        /// Gets or sets the first month actually valued by the run.
        /// </summary>
        public DateTime FirstValuedMonth { get; set; }

        /// <summary>
        /// Gets or sets the last month actually valued by the run.
        /// </summary>
        public DateTime LastValuedMonth { get; set; }

        /// <summary>
        /// Gets or sets the valuation results, one per article.
        /// </summary>
        public List<ProductValuationResult> Products { get; set; }

        /// <summary>
        /// Gets or sets the warnings raised outside a single article.
        /// </summary>
        public List<ValuationMessage> Warnings { get; set; }

        /// <summary>
        /// Gets or sets the elapsed time of the whole run.
        /// </summary>
        public TimeSpan Elapsed { get; set; }

        public Int32 ProductCount
        {
            get { return this.Products.Count; }
        }

        /// <summary>
        /// Gets the number of articles valued without any error or warning.
        /// </summary>
        public Int32 ValuedProductCount
        {
            // The four counts split articles as: clean, warned only, failed; an article with both
            // errors and warnings counts only as failed.
            get { return this.Products.Count(p => !p.HasErrors && !p.HasWarnings); }
        }

        /// <summary>
        /// Gets the number of articles valued, but with one or more warnings.
        /// </summary>
        public Int32 WarnedProductCount
        {
            get { return this.Products.Count(p => !p.HasErrors && p.HasWarnings); }
        }

        /// <summary>
        /// Gets the number of articles with at least one error.
        /// </summary>
        public Int32 FailedProductCount
        {
            get { return this.Products.Count(p => p.HasErrors); }
        }

        /// <summary>
        /// Gets the number of articles with at least one movement.
        /// </summary>
        public Int32 MovedProductCount
        {
            get { return this.Products.Count(p => p.HasMovements); }
        }

        /// <summary>
        /// Gets the number of articles stocked in some deposit.
        /// </summary>
        public Int32 StockedProductCount
        {
            get { return this.Products.Count(p => p.HasStock); }
        }

        /// <summary>
        /// Gets the number of articles that had any movement or any stock.
        /// </summary>
        public Int32 MovedOrStockedProductCount
        {
            get { return this.Products.Count(p => p.IsMovedOrStocked); }
        }

        /// <summary>
        /// Gets the number of articles with neither movements nor stock.
        /// </summary>
        public Int32 NotMovedNorStockedProductCount
        {
            get { return this.Products.Count(p => !p.IsMovedOrStocked); }
        }

        public Int32 ErrorCount
        {
            get { return this.Products.Sum(p => p.Errors.Count); }
        }

        public Int32 WarningCount
        {
            // Run-level warnings are added to those of the articles, while ErrorCount only has
            // article errors.
            get { return this.Warnings.Count + this.Products.Sum(p => p.Warnings.Count); }
        }

        public Boolean HasErrors
        {
            get { return this.Products.Any(p => p.HasErrors); }
        }

        /// <summary>
        /// Gets every error raised by the run.
        /// </summary>
        public List<ValuationMessage> Errors
        {
            get { return this.Products.SelectMany(p => p.Errors).ToList(); }
        }

        /// <summary>
        /// Gets every message raised by the run.
        /// </summary>
        public List<ValuationMessage> Messages
        {
            // Order is article errors, then article warnings, then run warnings.
            get { return this.Errors.Concat(this.Products.SelectMany(p => p.Warnings)).Concat(this.Warnings).ToList(); }
        }

        public String Summary
        {
            get
            {
                // The time uses hh, so durations of a day or more lose their days.
                return String.Format(
                    "{0}: {1} articoli valorizzati dal {2:MM/yyyy} al {3:MM/yyyy}, {4} in errore, {5} segnalazioni, in {6:hh\\:mm\\:ss}",
                    this.Mode,
                    this.ProductCount,
                    this.FirstValuedMonth,
                    this.LastValuedMonth,
                    this.FailedProductCount,
                    this.WarningCount,
                    this.Elapsed);
            }
        }

        public ValuationResult()
        {
            this.Products = new List<ProductValuationResult>();
            this.Warnings = new List<ValuationMessage>();
        }

        /// <summary>
        /// Run warnings have no article, deposit or date.
        /// </summary>
        public void AddWarning(String message)
        {
            this.Warnings.Add(new ValuationMessage
            {
                Severity = ValuationSeverity.Warning,
                Message = message
            });
        }

        /// <summary>
        /// Number of movements written per round trip by <see cref="Commit"/>.
        /// </summary>
        public static Int32 CommitBatchSize = 500;

        /// <summary>
        /// Writes the values per unit recomputed by the run into the movements.
        ///
        /// Nothing is written when the run recorded any error, so that a run which
        /// did not reach the end cannot leave part of its values in the database.
        /// </summary>
        /// <param name="dbContext">The context used to write the movements.</param>
        /// <returns>The number of movements written.</returns>
        public Int32 Commit(ErpDatabaseContainer dbContext)
        {
            if (dbContext == null)
            {
                throw new ArgumentNullException("dbContext");
            }

            // The exception carries this result, so the caller can still show the errors of the
            // refused run.
            if (this.HasErrors)
            {
                throw new WarehouseValuationException(
                    String.Format(
                        "{0} articles out of {1} ended in error: the values of the run must not be written.",
                        this.FailedProductCount,
                        this.ProductCount),
                    this);
            }

            var valuesPerUnit = new Dictionary<Int32, Decimal>();

            foreach (var product in this.Products)
            {
                foreach (var values in product.ValuePerUnitByMovementId)
                {
                    // A movement valued by two articles keeps the value of the later article in
                    // the list.
                    valuesPerUnit[values.Key] = values.Value;
                }
            }

            // Nothing to write: no transaction is opened and the database is not touched.
            if (valuesPerUnit.Count == 0)
            {
                return 0;
            }

            // The column is picked by mode, e.g. a mode named Average writes AverageValuePerUnit;
            // a mode with no such property fails in Write.
            var valueColumnName = this.ValueColumnName;

            // An ambient transaction belongs to the caller, who decides commit or rollback; the
            // batches join it.
            if (dbContext.Database.CurrentTransaction != null)
            {
                return Write(dbContext, valuesPerUnit, valueColumnName);
            }

            using (DbContextTransaction transaction = dbContext.Database.BeginTransaction())
            {
                try
                {
                    var written = Write(dbContext, valuesPerUnit, valueColumnName);

                    transaction.Commit();

                    return written;
                }
                catch
                {
                    // Any failing batch rolls back the earlier saved batches too, so the movements
                    // are updated all together or not at all.
                    transaction.Rollback();
                    throw;
                }
            }
        }

        public String ValueColumnName
        {
            get { return this.Mode.ToString() + "ValuePerUnit"; }
        }

        /// <summary>
        /// Fetches the movements to update <see cref="CommitBatchSize"/> at a time,
        /// instead of one round trip per movement, and saves once per batch.
        /// </summary>
        private static Int32 Write(ErpDatabaseContainer dbContext, Dictionary<Int32, Decimal> valuesPerUnit, String columnName)
        {
            // Ids whose movement no longer exists are skipped silently and not counted in the
            // result.
            var movementIds = valuesPerUnit.Keys.ToList();

            var written = 0;

            // The setting is restored in finally, so a failed write leaves the caller's context as
            // it found it.
            var previousAutoDetectChanges = dbContext.Configuration.AutoDetectChangesEnabled;

            try
            {
                /*
                 * Only the movements touched here need their changes detected, so the
                 * context is not asked to compare every entity it already holds.
                 */
                dbContext.Configuration.AutoDetectChangesEnabled = false;

                for (var skip = 0; skip < movementIds.Count; skip += CommitBatchSize)
                {
                    var batch = movementIds.Skip(skip).Take(CommitBatchSize).ToList();

                    // Batches keep each IN list to CommitBatchSize ids; 1200 ids with 500 make
                    // three queries of 500, 500 and 200.
                    var movements = dbContext.ProductTransactionRowInventoryMovements.Where(m => batch.Contains(m.Id)).ToList();

                    foreach (var movement in movements)
                    {
                        var property = dbContext.Entry(movement).Property(columnName);

                        property.CurrentValue = valuesPerUnit[movement.Id];
                        // Marking the property modified is required because change detection is
                        // off; without it SaveChanges would write nothing.
                        property.IsModified = true;

                        written++;
                    }

                    // Saved entities stay tracked by the context, so memory grows with the number
                    // of movements written.
                    dbContext.SaveChanges();
                }
            }
            finally
            {
                dbContext.Configuration.AutoDetectChangesEnabled = previousAutoDetectChanges;
            }

            return written;
        }
    }
}
